/*
 * Draft form of a bill. When formatted, it builds its XML through BillFactStockInLibXml and copies
 * every resulting XML section, plus the voucher code, type, cancel type and date, into
 * FBillProcessParam with Draft set to 1. The constructor must set FBillXml, since FormatXml reads
 * it.
 */
using ClientCommonLibrary.Bills.Common;
using CommonClient.Bills.BillsXml.StockManage;
namespace CommonClient.Bills.BillsDraft.StockManage
{
	public class BillFactStockInLibDraft : BillBaseDraft
	{
		
		public BillFactStockInLibDraft(int AVchType, BillData ABillData) : base(AVchType,ABillData)
		{
		    // The XML builder is keyed on the same voucher type that was passed to the base
		    // constructor.
		    FBillXml = new BillFactStockInLibXml(AVchType);
        }

		protected override void FormatXml()
		{
			base.FormatXml();
            // TimeStamp is reset to 0 before formatting; whatever value it holds after
            // FormatAllXml is what gets copied into the parameters below.
            FBillXml.TimeStamp = 0;
            // Serial number info is loaded for the in-bound serial type of this voucher type and
            // handed to FormatAllXml along with the process type and bill data.
            FBillXml.FormatAllXml(FBillProcessType, FBillData, LoadBillSerialInfo(BillFunction.GetVchtypeSerialNoInBound(FVchType), -1));
            FBillProcessParam.VchCode = FVchCode;
            FBillProcessParam.VchType = FVchType;
            FBillProcessParam.Draft = 1;
            FBillProcessParam.CancelType = FBillData.canceltype;
            // The date is sent as text in yyyy-MM-dd form, so a bill dated March 2 of year Y
            // becomes Y-03-02.
            FBillProcessParam.Date = FBillData.billdate.ToString("yyyy-MM-dd");
			FBillProcessParam.RefreshBillNumber = false; 
			FBillProcessParam.TimeStamp = FBillXml.TimeStamp;
			FBillProcessParam.TotalZero = FBillXml.TotalZero;
			FBillProcessParam.TitleXml = FBillXml.TitleXml;
			FBillProcessParam.DetailXml = FBillXml.DetailXml;
			FBillProcessParam.SerialNoDetailXml = FBillXml.SerialNoXml;
			FBillProcessParam.JsXml = FBillXml.JsXml;
			FBillProcessParam.ArCancelXml = FBillXml.ArCancelXml;
			FBillProcessParam.ApCancelXml = FBillXml.ApCancelXml;
			FBillProcessParam.FeeAllotXml = FBillXml.FeeAllotXml;
			FBillProcessParam.ExpenseAllotXml = FBillXml.ExpenseAllotXml;
			FBillProcessParam.ToQtyXml = FBillXml.ToQtyXml;
			FBillProcessParam.OutQtyXml = FBillXml.OutQtyXml;
			FBillProcessParam.StocksXml = FBillXml.StockXml;
			FBillProcessParam.CommissionXml = FBillXml.CommissionXml;
		}


	}
}
