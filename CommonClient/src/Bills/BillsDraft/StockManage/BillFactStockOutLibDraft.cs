/*
 * Prepares a bill from the actual stock-out configuration for saving as a draft. The constructor
 * attaches the matching XML builder for the voucher type. FormatXml runs the base formatting,
 * zeroes the builder's TimeStamp, renders all XML sections from FBillData and the serial-number
 * info, and then copies the header values and each section into FBillProcessParam. A copy moved
 * above FormatAllXml would send whatever the builder held before formatting.
 */
using System.IO.IsolatedStorage;
using CommonClient.Bills.BillsXml.StockManage;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;

namespace CommonClient.Bills.BillsDraft.StockManage
{
    /// <summary>
    /// 选择实际出库配置单草稿
    /// </summary>
    public class BillFactStockOutLibDraft : BillBaseDraft
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="AVchType">单据类型</param>
        /// <param name="ABillData">单据数据</param>
        public BillFactStockOutLibDraft(int AVchType, BillData ABillData)
            : base(AVchType, ABillData)
        {
            FBillXml = new BillFactStockOutLibXml(AVchType);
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
            FBillProcessParam.Draft = 1;
            // CancelType comes straight from the bill data rather than from the builder.
            FBillProcessParam.CancelType = FBillData.canceltype;
            FBillProcessParam.Date = FBillData.billdate.ToString("yyyy-MM-dd");
            FBillProcessParam.RefreshBillNumber = false;
            // TimeStamp is read back after formatting, so it is 0 unless FormatAllXml changed it.
            FBillProcessParam.TimeStamp = FBillXml.TimeStamp;
            FBillProcessParam.TotalZero = FBillXml.TotalZero;
            FBillProcessParam.TitleXml = FBillXml.TitleXml;
            FBillProcessParam.DetailXml = FBillXml.DetailXml;
            // SerialNoDetailXml takes the builder's SerialNoXml, which is built from the serial
            // info passed to FormatAllXml.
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
