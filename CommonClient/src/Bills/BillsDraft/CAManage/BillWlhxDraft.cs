/*
 * Builds the save request for a bill of this voucher type as a draft. The constructor attaches a
 * BillWlhxXml builder. FormatXml runs the base formatting, has the builder produce every XML
 * section from the bill data, and then copies the header values and each section into
 * FBillProcessParam.
 */
using Carpa.Collections;
using ClientCommonLibrary.Bills.Common;
using CommonClient.Bills.BillsXml.CAManage;

namespace CommonClient.Bills.BillsDraft.CAManage
{
    public class BillWlhxDraft : BillBaseDraft
    {
        public BillWlhxDraft(int AVchType, BillData ABillData)
            : base(AVchType, ABillData)
        {
            FBillXml = new BillWlhxXml(AVchType);
        }

        protected override void FormatXml()
        {
            base.FormatXml();
            // TimeStamp is reset before FormatAllXml, so the value copied into the parameters is 0
            // unless formatting sets it.
            FBillXml.TimeStamp = 0;
            FBillXml.FormatAllXml(FBillProcessType, FBillData, LoadBillSerialInfo(
                BillFunction.GetVchtypeSerialNoInBound(FVchType), -1));
            //组合参数
            FBillProcessParam.VchCode = FVchCode;
            FBillProcessParam.VchType = FVchType;
            FBillProcessParam.Draft = 1;
            FBillProcessParam.CancelType = FBillData.canceltype;
            // Gives a four-digit year and a two-digit month and day, joined by hyphens.
            FBillProcessParam.Date = FBillData.billdate.ToString("yyyy-MM-dd");
            FBillProcessParam.RefreshBillNumber = false;
            //单据数据XML
            FBillProcessParam.TimeStamp = FBillXml.TimeStamp;
            // These sections are read only after FormatAllXml has run, so they carry what that
            // call produced.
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
