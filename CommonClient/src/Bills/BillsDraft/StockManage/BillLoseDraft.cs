/*
 * Fills the parameters for posting a bill as a draft. The constructor gives the base draft a
 * BillLoseXml builder for the voucher type. FormatXml runs the base formatting and zeroes the
 * builder's timestamp. The builder then renders every XML section from FBillData and the loaded
 * serial info. After that the bill's code, type, cancel type, date and each rendered section are
 * copied into FBillProcessParam.
 */
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using CommonClient.Bills.BillsManage.StockManage;
using CommonClient.Bills.BillsXml.StockManage;
using CommonServer.Bills.BillsManage.StockManage;
using CommonServer.Bills.BillsManage.StockManage.Proxy;
using ClientCommonLibrary;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;

namespace CommonClient.Bills.BillsDraft.StockManage
{
    public class BillLoseDraft : BillBaseDraft
    {
        public BillLoseDraft(int AVchType, BillData ABillData)
            : base(AVchType, ABillData)
        {
            // FBillXml is assigned after the base constructor, so FormatXml uses this bill type's
            // builder.
            FBillXml = new BillLoseXml(AVchType);
        }

        protected override void FormatXml()
        {
            base.FormatXml();

            FBillXml.TimeStamp = 0; //修改草稿没有时间戳

            // The copies below depend on this call running first, since TotalZero and every XML
            // string are read from FBillXml afterwards.
            FBillXml.FormatAllXml(FBillProcessType, FBillData, LoadBillSerialInfo(BillFunction.GetVchtypeSerialNoInBound(FVchType), -1));

            FBillProcessParam.VchCode = FVchCode;
            FBillProcessParam.VchType = FVchType;
            FBillProcessParam.Draft = 1; //草稿过账
            FBillProcessParam.CancelType = FBillData.canceltype;
            FBillProcessParam.Date = FBillData.billdate.ToString("yyyy-MM-dd");
            FBillProcessParam.RefreshBillNumber = false;
            // The timestamp passed on is the builder's value after FormatAllXml, which starts at
            // the zero set above.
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
