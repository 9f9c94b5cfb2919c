/*
 * Creates draft-save parameters for an out-library bill. The constructor gives FBillXml a
 * BillOutLibXml builder. FormatXml runs the base formatting and then has the builder format every
 * section from the bill data and serial info. After that it transfers header values and each XML
 * string to FBillProcessParam.
 */
using Carpa.Collections;
using ClientCommonLibrary.Bills.Common;
using CommonClient.Bills.BillsXml.StockManage;

namespace CommonClient.Bills.BillsDraft.StockManage
{
    public class BillOutLibDraft : BillBaseDraft
    {
        public BillOutLibDraft(int AVchType, BillData ABillData)
            : base(AVchType, ABillData)
        {
            FBillXml = new BillOutLibXml(AVchType);
        }

        protected override void FormatXml()
        {
            base.FormatXml();
            FBillXml.TimeStamp = 0;
            // The serial info passed in is loaded using BillFunction's inbound flag for this
            // voucher type together with -1.
            FBillXml.FormatAllXml(FBillProcessType, FBillData, LoadBillSerialInfo(
                BillFunction.GetVchtypeSerialNoInBound(FVchType), -1));
            //组合参数
            FBillProcessParam.VchCode = FVchCode;
            FBillProcessParam.VchType = FVchType;
            // Draft is always 1 here, and the bill number is not refreshed.
            FBillProcessParam.Draft = 1;
            FBillProcessParam.CancelType = FBillData.canceltype;
            FBillProcessParam.Date = FBillData.billdate.ToString("yyyy-MM-dd");
            FBillProcessParam.RefreshBillNumber = false;
            //单据数据XML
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
            // StocksXml on the parameter object is filled from the builder's StockXml.
            FBillProcessParam.StocksXml = FBillXml.StockXml;
            FBillProcessParam.CommissionXml = FBillXml.CommissionXml;
            //附加参数在具体业务对象中设置
        }
    }
}
