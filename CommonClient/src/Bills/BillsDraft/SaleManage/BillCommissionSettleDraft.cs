/*
 * Prepares the draft-save parameters for a commission settlement bill. The constructor installs a
 * BillCommissionSettleXml builder that FormatXml depends on. FormatXml first runs the base step
 * and then lets the builder generate every XML section. Finally it fills FBillProcessParam from
 * the voucher fields and the builder's output.
 */
using Carpa.Collections;
using ClientCommonLibrary.Bills.Common;
using CommonClient.Bills.BillsXml.SaleManage;

namespace CommonClient.Bills.BillsDraft.SaleManage
{
    public class BillCommissionSettleDraft : BillBaseDraft
    {
        public BillCommissionSettleDraft(int AVchType, BillData ABillData)
            : base(AVchType, ABillData)
        {
            // FormatXml uses FBillXml without checking it, so it must be assigned here before any
            // formatting.
            FBillXml = new BillCommissionSettleXml(AVchType);
        }

        protected override void FormatXml()
        {
            base.FormatXml();
            FBillXml.TimeStamp = 0;
            // Serial-number info loaded with this voucher type's inbound flag and -1 goes to the
            // builder with the process type and bill data.
            FBillXml.FormatAllXml(FBillProcessType, FBillData, LoadBillSerialInfo(
                BillFunction.GetVchtypeSerialNoInBound(FVchType), -1));
            //组合参数
            FBillProcessParam.VchCode = FVchCode;
            FBillProcessParam.VchType = FVchType;
            // Draft is fixed at 1 and RefreshBillNumber at false for every request built here.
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
            FBillProcessParam.StocksXml = FBillXml.StockXml;
            FBillProcessParam.CommissionXml = FBillXml.CommissionXml;
            //附加参数在具体业务对象中设置
        }
    }
}
