/*
 * Prepares a price-change bill for saving as a draft. The constructor attaches the price-change
 * XML builder for the voucher type. After the base formatting, FormatXml renders all XML sections
 * from FBillData and the serial-number info, then copies them with the header values into
 * FBillProcessParam. The XML fields of the parameters hold the right content only once
 * FormatAllXml has run.
 */
using System.IO.IsolatedStorage;
using CommonClient.Bills.BillsXml.StockManage;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;

namespace CommonClient.Bills.BillsDraft.StockManage
{
    /// <summary>
    /// 调价单草稿
    /// </summary>
	public class BillChangePriceDraft : BillBaseDraft
	{
		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="AVchType">单据类型</param>
		/// <param name="ABillData">单据数据</param>
		public BillChangePriceDraft(int AVchType, BillData ABillData)
			: base(AVchType, ABillData)
		{
			FBillXml = new BillChangePriceXml(AVchType);
		}

		/// <summary>
		/// 格式化XML
		/// </summary>
		protected override void FormatXml()
		{
			base.FormatXml();

			FBillXml.TimeStamp = 0;
			FBillXml.FormatAllXml(FBillProcessType, FBillData, LoadBillSerialInfo(BillFunction.GetVchtypeSerialNoInBound(FVchType), -1));

			FBillProcessParam.VchCode = FVchCode;
			FBillProcessParam.VchType = FVchType;
			// Marked as a draft, and the bill number is not refreshed on this save.
			FBillProcessParam.Draft = 1;
			FBillProcessParam.CancelType = FBillData.canceltype;
			FBillProcessParam.Date = FBillData.billdate.ToString("yyyy-MM-dd");
			FBillProcessParam.RefreshBillNumber = false;
			// Read after formatting, so it is 0 unless FormatAllXml changed the value reset just
			// above.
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
