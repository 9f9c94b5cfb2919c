/*
 * Builds the parameter set for posting a bill as a draft. The constructor gives the base draft a
 * BillExpenseWipeOutXml builder for the voucher type. FormatXml runs the base formatting, zeroes
 * the builder's timestamp and has the builder render every XML section from the bill data and the
 * loaded serial info. It then copies the bill's code, type, cancel type, date and each rendered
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
    public class BillExpenseWipeOutDraft : BillBaseDraft
    {
        public BillExpenseWipeOutDraft(int AVchType, BillData ABillData)
            : base(AVchType, ABillData)
        {
            // FBillXml is set after the base constructor has run, so FormatXml works with this
            // bill type's builder.
            FBillXml = new BillExpenseWipeOutXml(AVchType);
        }

        protected override void FormatXml()
        {
            base.FormatXml();

            FBillXml.TimeStamp = 0; //修改草稿没有时间戳

            // FormatAllXml has to run before the copies below, because TotalZero and every XML
            // string are read back from FBillXml afterwards.
            FBillXml.FormatAllXml(FBillProcessType, FBillData, LoadBillSerialInfo(BillFunction.GetVchtypeSerialNoInBound(FVchType), -1));

            FBillProcessParam.VchCode = FVchCode;
            FBillProcessParam.VchType = FVchType;
            FBillProcessParam.Draft = 1; //草稿过账
            FBillProcessParam.CancelType = FBillData.canceltype;
            FBillProcessParam.Date = FBillData.billdate.ToString("yyyy-MM-dd");
            FBillProcessParam.RefreshBillNumber = false;
            // The timestamp passed on is whatever FBillXml holds after FormatAllXml, which starts
            // from the zero set above.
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
