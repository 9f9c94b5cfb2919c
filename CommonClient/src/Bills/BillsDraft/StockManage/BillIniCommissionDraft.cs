/*
 * Turns an initial commission bill into draft-save parameters. A BillIniCommissionXml builder is
 * created in the constructor. FormatXml calls the base step, then resets the timestamp and asks
 * the builder to format all sections. It then copies voucher code, type, cancel type, date and the
 * builder's XML strings into FBillProcessParam.
 */
using Carpa.Collections;
using ClientCommonLibrary.Bills.Common;
using CommonClient.Bills.BillsXml.StockManage;

namespace CommonClient.Bills.BillsDraft.StockManage
{
    public class BillIniCommissionDraft : BillBaseDraft
    {
        public BillIniCommissionDraft(int AVchType, BillData ABillData)
            : base(AVchType, ABillData)
        {
            FBillXml = new BillIniCommissionXml(AVchType);
        }

        protected override void FormatXml()
        {
            base.FormatXml();
            // Zeroing TimeStamp first means the copied timestamp is 0 unless FormatAllXml changes
            // it.
            FBillXml.TimeStamp = 0;
            FBillXml.FormatAllXml(FBillProcessType, FBillData, LoadBillSerialInfo(
                BillFunction.GetVchtypeSerialNoInBound(FVchType), -1));
            //组合参数
            FBillProcessParam.VchCode = FVchCode;
            FBillProcessParam.VchType = FVchType;
            FBillProcessParam.Draft = 1;
            FBillProcessParam.CancelType = FBillData.canceltype;
            // The bill date is sent as text in year-month-day form with zero-padded month and day.
            FBillProcessParam.Date = FBillData.billdate.ToString("yyyy-MM-dd");
            FBillProcessParam.RefreshBillNumber = false;
            //单据数据XML
            FBillProcessParam.TimeStamp = FBillXml.TimeStamp;
            // These reads must stay after FormatAllXml, because moving them earlier would copy
            // values from before formatting.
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
            //附加参数在具体业务对象中设置
        }
    }
}
