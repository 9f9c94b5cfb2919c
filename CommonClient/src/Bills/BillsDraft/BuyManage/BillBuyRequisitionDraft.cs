/*
 * Builds the parameter set for saving a purchase requisition as a draft. The constructor swaps in
 * the requisition-specific XML builder. FormatXml runs the base formatting first, then has that
 * builder produce all XML sections from the bill data and serial information. It copies each
 * section and the bill header values into FBillProcessParam, with the draft flag set.
 */
namespace CommonClient.Bills.BillsDraft.BuyManage
{
    public class BillBuyRequisitionDraft : BillBaseDraft
    {
        public BillBuyRequisitionDraft(int AVchType, ClientCommonLibrary.Bills.Common.BillData ABillData)
            : base(AVchType, ABillData)
        {
            // Runs after the base constructor, replacing whatever builder it set, so later
            // FormatXml calls use the requisition XML layout for this voucher type.
            this.FBillXml = new CommonClient.Bills.BillsXml.BuyManage.BillBuyRequisitionXml(AVchType);
        }

        /// <summary>
        /// 格式化xml数据
        /// </summary>
        protected override void FormatXml()
        {
            // Base formatting runs first, so any values it sets on FBillProcessParam are
            // overwritten by the assignments below.
            base.FormatXml();
            //格式化Xml
            this.FBillXml.TimeStamp = 0;
            // Serial info is loaded with the voucher type's inbound serial setting, so the serial
            // XML matches the bill's direction.
            this.FBillXml.FormatAllXml(FBillProcessType, this.FBillData, this.LoadBillSerialInfo(ClientCommonLibrary.Bills.Common.BillFunction.GetVchtypeSerialNoInBound(this.FVchType), -1));

            this.FBillProcessParam.VchCode = this.FVchCode;
            this.FBillProcessParam.VchType = this.FVchType;
            // Marks the processing request as a draft save.
            this.FBillProcessParam.Draft = 1;
            this.FBillProcessParam.CancelType = this.FBillData.canceltype;
            // The bill date is sent as a fixed "yyyy-MM-dd" string, not a DateTime.
            this.FBillProcessParam.Date = this.FBillData.billdate.ToString("yyyy-MM-dd");
            // The bill number is kept as is when the draft is saved.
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
