/*
 * Turns a gathering bill into the parameters for a draft save. The constructor picks a
 * BillGatheringXml formatter for the voucher type. FormatXml calls the base step and then formats
 * all XML sections from the bill data plus the inbound serial-number setting for this voucher
 * type. Finally it copies the header fields and each generated section into FBillProcessParam.
 * Draft is fixed at 1 and bill-number refresh is turned off, whatever the loaded data holds.
 */
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using CommonClient.Bills.BillsXml.CAManage;

namespace CommonClient.Bills.BillsDraft.CAManage
{
     /// <summary>
    /// 收款单草稿
    /// </summary>
    public class BillGatheringDraft : BillBaseDraft
    {
        public BillGatheringDraft(int AVchType, BillData ABillData)
                : base(AVchType, ABillData)
        {
            FBillXml = new BillGatheringXml(AVchType);
        }

        protected override void FormatXml()
        {
            base.FormatXml();
            // Reset before FormatAllXml so the formatter starts from a zero timestamp; the result
            // is copied into the parameters after formatting.
            FBillXml.TimeStamp = 0;
            FBillXml.FormatAllXml(FBillProcessType, FBillData, LoadBillSerialInfo(BillFunction.GetVchtypeSerialNoInBound(FVchType), -1));

            FBillProcessParam.VchCode = FVchCode;
            FBillProcessParam.VchType = FVchType;
            FBillProcessParam.Draft = 1;
            FBillProcessParam.CancelType = FBillData.canceltype;
            // Formatted as year-month-day with a four-digit year and zero-padded month and day.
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
