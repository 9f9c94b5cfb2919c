/*
 * Saves a purchase invoice as a draft. The constructor installs a BillPurchaseInvoiceXml builder,
 * and the overridden FormatXml, which the base Process calls, has it build every XML section from
 * the bill data and serial rows. FormatXml then copies those sections and the header values into
 * the shared save parameters, marked as a draft.
 */
using ClientCommonLibrary.Bills.Common;
using CommonClient.Bills.BillsXml.BuyManage;
namespace CommonClient.Bills.BillsDraft.BuyManage
{
    public class BillBuyInvoiceDraft : BillBaseDraft
    {
        public BillBuyInvoiceDraft(int AVchType, BillData ABillData)
            : base(AVchType, ABillData)
        {

            // The base class never sets FBillXml, so this assignment must happen before Process
            // runs FormatXml.
            FBillXml = new BillBuyInvoiceXml(AVchType);

        }

        //单据要素
        protected override void FormatXml()
        {
            base.FormatXml();
            // The timestamp is reset before the XML is built and is then read back into the
            // parameters below.
            FBillXml.TimeStamp = 0;
            // The inbound flag for this voucher type is passed as ASameSymbol, and -1 leaves the
            // in/out sign to that flag and each detail's quantity sign.
            FBillXml.FormatAllXml(FBillProcessType, FBillData, LoadBillSerialInfo(BillFunction.GetVchtypeSerialNoInBound(FVchType),-1));

            #region 构造保存参数

            FBillProcessParam.VchCode = FVchCode;
            FBillProcessParam.VchType = FVchType;
            // A value of 1 marks this save as a draft rather than a final bill.
            FBillProcessParam.Draft = 1;
            FBillProcessParam.CancelType = FBillData.canceltype;//事务类型
            // The bill date is sent as text, for example 2 March of a year becomes that year
            // followed by -03-02.
            FBillProcessParam.Date = FBillData.billdate.ToString("yyyy-MM-dd");
            // The bill number is sent with refreshing turned off.
            FBillProcessParam.RefreshBillNumber = false;

            #region Xml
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
            #endregion
            #endregion
        }

        
    }
}
