/*
 * Prepares a purchase order draft for saving: the constructor replaces the XML builder with a
 * BillBuyOrderXml, and FormatXml runs the base formatting, builds every XML section from the bill
 * data and inbound serial numbers, then copies the header fields and each section into
 * FBillProcessParam with Draft set to 1.
 */
using ClientCommonLibrary.Bills.Common;
using CommonClient.Bills.BillsXml.BuyManage;

namespace CommonClient.Bills.BillsDraft.BuyManage
{
    public class BillBuyOrderDraft : BillBaseDraft
    {
        public BillBuyOrderDraft(int AVchType, BillData ABillData)
            : base(AVchType, ABillData)
        {
            FBillXml = new BillBuyOrderXml(AVchType);
        }

        protected override void FormatXml()
        {
            base.FormatXml();
            // Reset before formatting, so the timestamp copied into the process parameters below
            // is whatever FormatAllXml leaves, not a stale value.
            FBillXml.TimeStamp = 0;
            FBillXml.FormatAllXml(FBillProcessType, FBillData, LoadBillSerialInfo(BillFunction.GetVchtypeSerialNoInBound(FVchType),-1));

            FBillProcessParam.VchCode = FVchCode;
            FBillProcessParam.VchType = FVchType;
            FBillProcessParam.Draft = 1;
            FBillProcessParam.CancelType = FBillData.canceltype;
            // The bill date is sent as a yyyy-MM-dd string, not as a DateTime.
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
