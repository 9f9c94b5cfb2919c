/*
 * Prepares an in-library stock bill for a draft save. The constructor installs the matching XML
 * builder for the voucher type. FormatXml runs the base formatting, lets that builder produce
 * every XML section, and then copies the sections and header values into FBillProcessParam.
 * FormatXml relies on the FBillXml set in the constructor.
 */
namespace CommonClient.Bills.BillsDraft.StockManage
{
    public class BillInLibDraft : BillBaseDraft
    {
        #region 构造函数
        public BillInLibDraft(int AVchType, ClientCommonLibrary.Bills.Common.BillData ABillData)
            : base(AVchType, ABillData)
        {
            // Assigned after the base constructor has finished, so FormatXml formats with this
            // builder.
            FBillXml = new CommonClient.Bills.BillsXml.StockManage.BillInLibXml(AVchType);
        }
        #endregion

        #region 重载的方法
        #region protected override void FormatXml()
        protected override void FormatXml()
        {
            base.FormatXml();

            // Reset to 0 before FormatAllXml, so the TimeStamp copied below reflects only what
            // formatting sets.
            FBillXml.TimeStamp = 0;
            // Serial-number info for the voucher type's inbound serial setting is loaded with -1
            // as the second argument and passed to the builder.
            FBillXml.FormatAllXml(FBillProcessType, FBillData, LoadBillSerialInfo(ClientCommonLibrary.Bills.Common.BillFunction.GetVchtypeSerialNoInBound(FVchType), -1));

            FBillProcessParam.VchCode = this.FVchCode;
            FBillProcessParam.VchType = this.FVchType;
            // Draft stays 1 and RefreshBillNumber stays false for every bill formatted here.
            FBillProcessParam.Draft = 1;
            FBillProcessParam.CancelType = base.FBillData.canceltype;
            // billdate is passed as a yyyy-MM-dd string.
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
