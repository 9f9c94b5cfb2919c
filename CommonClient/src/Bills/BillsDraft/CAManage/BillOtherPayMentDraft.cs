/*
 * Prepares a payment bill for saving as a draft. The constructor attaches the payment-bill XML
 * builder for the given voucher type. FormatXml runs the base formatting, renders every XML
 * section from FBillData and the serial-number info, and copies the header values and those
 * sections into FBillProcessParam. FormatAllXml has to run before the copies, because every XML
 * field of the parameters is read from the builder afterwards.
 */
using System.IO.IsolatedStorage;
using CommonClient.Bills.BillsXml.CAManage;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;

namespace CommonClient.Bills.BillsDraft.CAManage
{
    /// <summary>
    /// 付款单草稿
    /// </summary>
    public class BillOtherPayMentDraft : BillBaseDraft
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="AVchType">单据类型</param>
        /// <param name="ABillData">单据数据</param>
        public BillOtherPayMentDraft(int AVchType, BillData ABillData)
            : base(AVchType, ABillData)
        {
            FBillXml = new BillOtherPayMentXml(AVchType);
        }

        /// <summary>
        /// 格式化XML
        /// </summary>
        protected override void FormatXml()
        {
            base.FormatXml();

            // TimeStamp is zeroed before formatting and copied back after it, so the parameters
            // carry whatever value the formatter leaves, or 0 if it sets none.
            FBillXml.TimeStamp = 0;
            FBillXml.FormatAllXml(FBillProcessType, FBillData, LoadBillSerialInfo(BillFunction.GetVchtypeSerialNoInBound(FVchType), -1));

            FBillProcessParam.VchCode = FVchCode;
            FBillProcessParam.VchType = FVchType;
            // Each call marks the bill as a draft and keeps RefreshBillNumber off.
            FBillProcessParam.Draft = 1;
            FBillProcessParam.CancelType = FBillData.canceltype;
            // The bill date is sent as text with a four-digit year, then two-digit month and day,
            // joined by hyphens.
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
