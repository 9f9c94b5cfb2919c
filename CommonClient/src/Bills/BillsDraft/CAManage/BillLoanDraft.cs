/*
 * Prepares a loan bill for a draft save. The constructor installs the loan XML builder for the
 * voucher type. FormatXml runs the base formatting, has that builder produce all XML sections, and
 * then copies those sections and the header values into FBillProcessParam. FormatXml depends on
 * the FBillXml set in the constructor.
 */
namespace CommonClient.Bills.BillsDraft.CAManage
{
    public class BillLoanDraft : BillBaseDraft
    {
        #region 构造函数
        public BillLoanDraft(int AVchType, ClientCommonLibrary.Bills.Common.BillData ABillData)
            : base(AVchType, ABillData)
        {
            // Set after the base constructor has run, so FormatXml formats with this builder.
            FBillXml = new CommonClient.Bills.BillsXml.CAManage.BillLoanXml(AVchType);
        }
        #endregion

        #region 重载的方法
        #region protected override void FormatXml()
        protected override void FormatXml()
        {
            base.FormatXml();

            // Zeroed before FormatAllXml, so the TimeStamp copied below is what formatting sets,
            // or 0.
            FBillXml.TimeStamp = 0;
            // Serial-number info comes from the voucher type's inbound serial setting, loaded with
            // -1 as the second argument.
            FBillXml.FormatAllXml(FBillProcessType, FBillData, LoadBillSerialInfo(ClientCommonLibrary.Bills.Common.BillFunction.GetVchtypeSerialNoInBound(FVchType), -1));

            FBillProcessParam.VchCode = this.FVchCode;
            FBillProcessParam.VchType = this.FVchType;
            // Draft is fixed at 1 and RefreshBillNumber at false for this class.
            FBillProcessParam.Draft = 1;
            FBillProcessParam.CancelType = base.FBillData.canceltype;
            // billdate is sent formatted as yyyy-MM-dd.
            FBillProcessParam.Date = base.FBillData.billdate.ToString("yyyy-MM-dd");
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
        #endregion
        #endregion
    }
}
