/*
 * Turns a bill's data into the XML sections and process parameters used to save it as a draft. The
 * constructor binds a BillIniGoodsStockXml builder to the voucher type. FormatXml runs the base
 * formatting, has that builder produce every section, then copies each section and the bill's
 * header values into FBillProcessParam.
 */
using Carpa.Collections;

using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;

using CommonClient.Bills.BillsXml.StockManage;

namespace CommonClient.Bills.BillsDraft.StockManage
{
    public class BillIniGoodsStockDraft : BillBaseDraft
    {
        public BillIniGoodsStockDraft(int AVchType, BillData ABillData)
            : base(AVchType, ABillData)
        {
            // Created here so that every later FormatXml call on this draft uses a builder for the
            // same voucher type.
            FBillXml = new BillIniGoodsStockXml(AVchType);
        }

        protected override void FormatXml()
        {
            base.FormatXml();
            // Zeroed before formatting, so the TimeStamp copied below is whatever FormatAllXml
            // sets, or zero, and never a value left from an earlier call.
            FBillXml.TimeStamp = 0;
            FBillXml.FormatAllXml(FBillProcessType, FBillData, LoadBillSerialInfo(BillFunction.GetVchtypeSerialNoInBound(FVchType), -1));
            FBillProcessParam.VchCode = FVchCode;
            FBillProcessParam.VchType = FVchType;
            // Sets the save as a draft with bill-number refresh turned off, and takes the date as
            // yyyy-MM-dd text.
            FBillProcessParam.Draft = 1;
            FBillProcessParam.CancelType = FBillData.canceltype;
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
