/*
 * Prepares an opening stock-in bill for saving as a draft. The constructor attaches an XML builder
 * for the voucher type. FormatXml runs the base formatting and rebuilds every XML section from
 * FBillData, including the serial-number details. It then copies those sections and the header
 * values (code, type, cancel state, date, timestamp, zero-total flag) onto FBillProcessParam. The
 * builder is always formatted before any of its properties are read.
 */
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using CommonClient.Bills.BillsXml.StockManage;
using Carpa.Collections;

namespace CommonClient.Bills.BillsDraft.StockManage
{
    //期初入库单草稿处理
    public class BillIniFactStockDraft : BillBaseDraft
    {
        public BillIniFactStockDraft(int AVchType, BillData ABillData)
            : base(AVchType, ABillData)
        {
            FBillXml = new BillIniFactStockXml(AVchType);
        }

        protected override void FormatXml()
        {
            base.FormatXml();
            // Cleared before FormatAllXml; the TimeStamp copied onto the parameters further down
            // is read after that call, so it stays 0 unless FormatAllXml sets a value.
            FBillXml.TimeStamp = 0;
            // Serial-number rows are loaded using the inbound serial setting of this voucher type
            // and handed to the builder together with the process type and bill data.
            FBillXml.FormatAllXml(FBillProcessType, FBillData, LoadBillSerialInfo(BillFunction.GetVchtypeSerialNoInBound(FVchType), -1));
            FBillProcessParam.VchCode = FVchCode;
            FBillProcessParam.VchType = FVchType;
            // Draft is fixed at 1 and RefreshBillNumber at false, so this path always submits a
            // draft with bill-number refresh turned off.
            FBillProcessParam.Draft = 1;
            FBillProcessParam.CancelType = FBillData.canceltype; //0: 未作废 
            // The date goes to the server as text with a four-digit year and two-digit month and
            // day, separated by hyphens.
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
