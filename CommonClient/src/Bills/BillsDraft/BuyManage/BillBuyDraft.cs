/*
 * Prepares a purchase bill to be saved as a draft. It uses a BillBuyXml builder to render every
 * XML fragment of the bill, then copies those fragments and the header values into
 * FBillProcessParam. The constructor sets up the builder, so FormatXml always works on a builder
 * for the same voucher type as the draft.
 */
using ClientCommonLibrary.Bills.Common;
using CommonClient.Bills.BillsXml.BuyManage;

namespace CommonClient.Bills.BillsDraft.BuyManage
{
    public class BillBuyDraft : BillBaseDraft
    {
        public BillBuyDraft(int AVchType, BillData ABillData)
            : base(AVchType,ABillData)
        {
            FBillXml = new BillBuyXml(AVchType);
        }

        protected override void FormatXml()
        {
            base.FormatXml();

            // The timestamp is cleared before FormatAllXml, so the TimeStamp copied further down
            // is whatever that call leaves, not a value from an earlier run.
            FBillXml.TimeStamp = 0;
            // Every fragment read below is filled by this call, so it must run before the copies.
            // Serial-number data is loaded from the voucher type's inbound serial setting, with -1
            // as the second argument.
            FBillXml.FormatAllXml(FBillProcessType, FBillData, LoadBillSerialInfo(BillFunction.GetVchtypeSerialNoInBound(FVchType), -1));

            FBillProcessParam.VchCode = this.FVchCode;
            FBillProcessParam.VchType = this.FVchType;
            FBillProcessParam.Draft = 1;
            FBillProcessParam.CancelType = this.FBillData.canceltype;           
            FBillProcessParam.Date = this.FBillData.billdate.ToString("yyyy-MM-dd");
            FBillProcessParam.RefreshBillNumber = false;
            FBillProcessParam.TimeStamp = this.FBillXml.TimeStamp;
            FBillProcessParam.TotalZero = this.FBillXml.TotalZero;
            FBillProcessParam.TitleXml = this.FBillXml.TitleXml;
            FBillProcessParam.DetailXml = this.FBillXml.DetailXml;
            FBillProcessParam.SerialNoDetailXml = this.FBillXml.SerialNoXml;
            FBillProcessParam.JsXml = this.FBillXml.JsXml;
            FBillProcessParam.ArCancelXml = this.FBillXml.ArCancelXml;
            FBillProcessParam.ApCancelXml = this.FBillXml.ApCancelXml;
            FBillProcessParam.FeeAllotXml = this.FBillXml.FeeAllotXml;
            FBillProcessParam.ExpenseAllotXml = this.FBillXml.ExpenseAllotXml;
            FBillProcessParam.ToQtyXml = this.FBillXml.ToQtyXml;
            FBillProcessParam.OutQtyXml = this.FBillXml.OutQtyXml;
            FBillProcessParam.StocksXml = this.FBillXml.StockXml;
            FBillProcessParam.CommissionXml = this.FBillXml.CommissionXml;
        }
    }
}
