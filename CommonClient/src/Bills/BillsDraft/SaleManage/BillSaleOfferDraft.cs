/*
 * Builds the save parameters for a sale offer draft. The constructor installs a BillSaleOfferXml
 * for the voucher type. FormatXml runs the base formatting, then has that builder produce every
 * XML section from the process type, bill data and serial-number info. It then copies the draft
 * flags and each generated fragment into FBillProcessParam.
 */
using ClientCommonLibrary.Bills.Common;
using CommonClient.Bills.BillsXml.SaleManage;
namespace CommonClient.Bills.BillsDraft.SaleManage {
    public class BillSaleOfferDraft : BillBaseDraft {
        public BillSaleOfferDraft(int AVchType, BillData ABillData) : base(AVchType, ABillData) {
            FBillXml = new BillSaleOfferXml(AVchType);
        }
        protected override void FormatXml() {
            base.FormatXml();
            // Reset before FormatAllXml, so the TimeStamp copied below is whatever that call
            // leaves.
            FBillXml.TimeStamp = 0;
            FBillXml.FormatAllXml(FBillProcessType, FBillData, LoadBillSerialInfo(BillFunction.GetVchtypeSerialNoInBound((FVchType)), -1));
            FBillProcessParam.VchCode = FVchCode;
            FBillProcessParam.VchType = FVchType;
            // Marks the bill as a draft.
            FBillProcessParam.Draft = 1;
            FBillProcessParam.CancelType = FBillData.canceltype;
            // Dash-separated year, month and day.
            FBillProcessParam.Date = FBillData.billdate.ToString("yyyy-MM-dd");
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
    }
}
