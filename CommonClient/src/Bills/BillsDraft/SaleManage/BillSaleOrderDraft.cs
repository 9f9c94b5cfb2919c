/*
 * Builds draft-save parameters for a sale order. The constructor sets a BillSaleOrderXml formatter
 * for the voucher type. FormatXml runs the base formatting first and then lets the formatter
 * produce every XML section. It then fills FBillProcessParam from the instance fields, the bill
 * data and those sections. The sections are read only after FormatAllXml has run, so the two steps
 * must stay in this order.
 */
using ClientCommonLibrary.Bills.Common;
using CommonClient.Bills.BillsXml.SaleManage;
using ClientCommonLibrary.Common;

namespace CommonClient.Bills.BillsDraft.SaleManage
{
    public class BillSaleOrderDraft : BillBaseDraft
    {
        public BillSaleOrderDraft(int AVchType, BillData ABillData)
            : base(AVchType, ABillData)
        {
            FBillXml = new BillSaleOrderXml(AVchType);
        }

        protected override void FormatXml()
        {
            base.FormatXml();
            FBillXml.TimeStamp = 0;
            // Serial-number info is loaded from the voucher type's inbound serial-number setting,
            // with -1 as the second argument, and handed to the formatter together with the bill
            // data.
            FBillXml.FormatAllXml(FBillProcessType, FBillData, LoadBillSerialInfo(BillFunction.GetVchtypeSerialNoInBound(FVchType), -1));

            FBillProcessParam.VchCode = FVchCode;
            FBillProcessParam.VchType = FVchType;
            FBillProcessParam.Draft = 1;
            FBillProcessParam.CancelType = FBillData.canceltype;
            FBillProcessParam.Date = FBillData.billdate.ToString("yyyy-MM-dd");
            FBillProcessParam.RefreshBillNumber = false;

            // The timestamp passed on is the formatter's value after formatting, not necessarily
            // the zero set above.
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
