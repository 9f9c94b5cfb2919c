/*
 * Turns a bill held as a draft into the parameters used to post it. The constructor attaches a
 * BillPayMentXml builder for the voucher type. FormatXml first runs the base formatting and clears
 * the builder's timestamp. It then lets the builder render all XML sections from FBillData and the
 * loaded serial info, and copies the identifiers, cancel type, formatted date and each rendered
 * section into FBillProcessParam.
 */
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using CommonClient.Bills.BillsManage.CAManage;
using CommonClient.Bills.BillsXml.CAManage;
using CommonServer.Bills.BillsManage.CAManage;
using CommonServer.Bills.BillsManage.CAManage.Proxy;
using ClientCommonLibrary;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;

namespace CommonClient.Bills.BillsDraft.CAManage
{
    public class BillPayMentDraft : BillBaseDraft
    {
        public BillPayMentDraft(int AVchType, BillData ABillData)
            : base(AVchType, ABillData)
        {
            // Assigning FBillXml here, after the base constructor, means the FormatXml override
            // below uses this type's builder.
            FBillXml = new BillPayMentXml(AVchType);
        }

        protected override void FormatXml()
        {
            base.FormatXml();

            FBillXml.TimeStamp = 0; //修改草稿没有时间戳

            // This call comes before the property copies, which all read TotalZero and the XML
            // strings from FBillXml once it has filled them.
            FBillXml.FormatAllXml(FBillProcessType, FBillData, LoadBillSerialInfo(BillFunction.GetVchtypeSerialNoInBound(FVchType), -1));

            FBillProcessParam.VchCode = FVchCode;
            FBillProcessParam.VchType = FVchType;
            FBillProcessParam.Draft = 1; //草稿过账
            FBillProcessParam.CancelType = FBillData.canceltype;
            FBillProcessParam.Date = FBillData.billdate.ToString("yyyy-MM-dd");
            FBillProcessParam.RefreshBillNumber = false;
            // The value copied is the builder's timestamp after FormatAllXml, which begins at the
            // zero set above.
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
