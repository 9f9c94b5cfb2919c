/*
 * Prepares an assembly/disassembly bill for a draft save. The constructor attaches a
 * BillBuildSplitXml formatter for the voucher type. FormatXml first runs the base step, then
 * resets the formatter timestamp and formats all XML sections from the bill data and serial-number
 * info. Last, it moves header values and each section into FBillProcessParam. Because the sections
 * are read after formatting, moving FormatAllXml below the copies would send stale or empty XML.
 */
using CommonClient.Bills.BillsXml.StockManage;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;

namespace CommonClient.Bills.BillsDraft.StockManage
{
    /// <summary>
    /// 组装拆卸单草稿
    /// </summary>
    public class BillBuildSplitDraft : BillBaseDraft
    {
        public BillBuildSplitDraft(int AVchType, BillData ABillData) : base(AVchType, ABillData)
        { 
            FBillXml = new BillBuildSplitXml(AVchType);
        }
        protected override void FormatXml()
        {
            base.FormatXml();
            FBillXml.TimeStamp = 0;
            FBillXml.FormatAllXml(FBillProcessType, FBillData, LoadBillSerialInfo(BillFunction.GetVchtypeSerialNoInBound(FVchType), -1));

            FBillProcessParam.VchCode = FVchCode;
            FBillProcessParam.VchType = FVchType;
            // Draft is always 1 here and RefreshBillNumber always false, independent of the bill
            // data.
            FBillProcessParam.Draft = 1;
            FBillProcessParam.CancelType = FBillData.canceltype;
            // The bill date travels as hyphen-separated text with a four-digit year and two-digit
            // month and day.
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
