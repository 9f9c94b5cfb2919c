/*
 * Fills the process parameters for saving a buy-fee bill as a draft. Base formatting runs first.
 * The fee-list XML builder then renders every XML section, and each section is copied into the
 * process parameter object along with the bill's header values. FormatAllXml must run before the
 * copies, because the TimeStamp, TotalZero and XML strings copied below are read from the builder
 * after it has run.
 */
namespace CommonClient.Bills.BillsDraft.BuyManage
{
    using ClientCommonLibrary.Bills.Common;
    using CommonClient.Bills.BillsXml.BuyManage;

    public class BillBuyFeeListDraft : BillBaseDraft
    {
        public BillBuyFeeListDraft(int AVchType, BillData ABillData) : base(AVchType, ABillData)
        {
            // Each draft owns its own fee-list XML builder, created for the same voucher type.
            this.FBillXml = new BillBuyFeeListXml(AVchType);
        }

        protected override void FormatXml()
        {
            base.FormatXml();
            // The builder's time stamp is cleared before formatting, so the TimeStamp copied below
            // is zero unless FormatAllXml sets it.
            this.FBillXml.TimeStamp = 0;
            // The serial info is loaded for this voucher type's inbound serial number, with -1 as
            // the second argument, and is passed into formatting with the process type and bill
            // data.
            this.FBillXml.FormatAllXml(this.FBillProcessType, this.FBillData, this.LoadBillSerialInfo(BillFunction.GetVchtypeSerialNoInBound(this.FVchType), -1));
            this.FBillProcessParam.VchCode = this.FVchCode;
            this.FBillProcessParam.VchType = this.FVchType;
            // The draft flag is set to 1 and RefreshBillNumber to false on this draft path.
            this.FBillProcessParam.Draft = 1;
            this.FBillProcessParam.CancelType = this.FBillData.canceltype;
            // The bill date is sent as text in yyyy-MM-dd form.
            this.FBillProcessParam.Date = this.FBillData.billdate.ToString("yyyy-MM-dd");
            this.FBillProcessParam.RefreshBillNumber = false;
            this.FBillProcessParam.TimeStamp = this.FBillXml.TimeStamp;
            this.FBillProcessParam.TotalZero = this.FBillXml.TotalZero;
            this.FBillProcessParam.TitleXml = this.FBillXml.TitleXml;
            this.FBillProcessParam.DetailXml = this.FBillXml.DetailXml;
            this.FBillProcessParam.SerialNoDetailXml = this.FBillXml.SerialNoXml;
            this.FBillProcessParam.JsXml = this.FBillXml.JsXml;
            this.FBillProcessParam.ArCancelXml = this.FBillXml.ArCancelXml;
            this.FBillProcessParam.ApCancelXml = this.FBillXml.ApCancelXml;
            this.FBillProcessParam.FeeAllotXml = this.FBillXml.FeeAllotXml;
            this.FBillProcessParam.ExpenseAllotXml = this.FBillXml.ExpenseAllotXml;
            this.FBillProcessParam.ToQtyXml = this.FBillXml.ToQtyXml;
            this.FBillProcessParam.OutQtyXml = this.FBillXml.OutQtyXml;
            this.FBillProcessParam.StocksXml = this.FBillXml.StockXml;
            this.FBillProcessParam.CommissionXml = this.FBillXml.CommissionXml;
        }
    }
}
