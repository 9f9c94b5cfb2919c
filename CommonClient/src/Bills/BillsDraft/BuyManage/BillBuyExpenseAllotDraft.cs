/*
 * Prepares a draft save of a bill. After the base formatting, it zeroes the XML builder's
 * timestamp and has the builder format every section from the bill data and the inbound
 * serial-number info. It then copies the bill's identity, date and each generated XML fragment
 * into FBillProcessParam. The copies must come after FormatAllXml, since they read what that call
 * produced.
 */
using CommonClient.Bills.BillsXml.BuyManage;
using ClientCommonLibrary.Bills.Common;

namespace CommonClient.Bills.BillsDraft.BuyManage
{
    public class BillBuyExpenseAllotDraft : BillBaseDraft
    {
        public BillBuyExpenseAllotDraft(int AVchType, BillData ABillData)
            : base(AVchType, ABillData)
        {
            // Each instance gets its own XML builder for the given voucher type, and FormatXml
            // uses it.
            FBillXml = new BillBuyExpenseAllotXml(AVchType);
        }

        protected override void FormatXml()
        {
            base.FormatXml();

            FBillXml.TimeStamp = 0;
            FBillXml.FormatAllXml(FBillProcessType, FBillData, LoadBillSerialInfo(BillFunction.GetVchtypeSerialNoInBound(FVchType), -1));

            FBillProcessParam.VchCode = FVchCode;
            FBillProcessParam.VchType = FVchType;
            // Draft is fixed to 1 here, whatever FBillData.draft holds.
            FBillProcessParam.Draft = 1;
            FBillProcessParam.CancelType = FBillData.canceltype;
            FBillProcessParam.Date = FBillData.billdate.ToString("yyyy-MM-dd");
            FBillProcessParam.RefreshBillNumber = false;
            // This is read after FormatAllXml, so it is the value that call left, which need not
            // be the 0 set above.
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
