/*
 * Prepares a buy-back bill for a draft save. The constructor installs the buy-back XML builder for
 * the voucher type. FormatXml runs the base formatting, has that builder produce every XML
 * section, and then copies the sections and header values into FBillProcessParam. FormatXml
 * depends on the FBillXml set in the constructor.
 */
namespace CommonClient.Bills.BillsDraft.BuyManage
{
    public class BillBuyBackDraft : BillBaseDraft
    {
        #region 构造函数
        public BillBuyBackDraft(int AVchType, ClientCommonLibrary.Bills.Common.BillData ABillData)
            : base(AVchType, ABillData)
        {
            // FBillXml is set after the base constructor has run, so FormatXml uses this builder.
            FBillXml = new CommonClient.Bills.BillsXml.BuyManage.BillBuyBackXml(AVchType);
        }
        #endregion

        #region 重载的方法
        #region protected override void FormatXml()
        protected override void FormatXml()
        {
            base.FormatXml();

            // TimeStamp is zeroed before FormatAllXml, so the value copied below is whatever
            // formatting sets, or 0.
            FBillXml.TimeStamp = 0;
            // Serial-number info is loaded from the voucher type's inbound serial setting, with -1
            // as the second argument, and passed in with the bill data.
            FBillXml.FormatAllXml(FBillProcessType, FBillData, LoadBillSerialInfo(ClientCommonLibrary.Bills.Common.BillFunction.GetVchtypeSerialNoInBound(FVchType), -1));
            FBillProcessParam.VchCode = this.FVchCode;
            FBillProcessParam.VchType = this.FVchType;
            // Draft is always 1 and RefreshBillNumber always false in this class.
            FBillProcessParam.Draft = 1;
            FBillProcessParam.CancelType = base.FBillData.canceltype;
            // billdate is sent as a yyyy-MM-dd string.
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
