/*
 * Prepares a commission-price bill for saving as a draft. The constructor installs a
 * BillCommissionPriceXml builder. After the base formatting, the FormatXml override has that
 * builder produce every XML fragment and copies them, with the bill's key fields, into
 * FBillProcessParam. Draft is always set to 1, and the bill number is never regenerated.
 */
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using CommonClient.Bills.BillsXml.SaleManage;

namespace CommonClient.Bills.BillsDraft.SaleManage
{
    /// <summary>
    /// 提成价单据草稿处理类
    /// </summary>
    public class BillCommissionPriceDraft:BillBaseDraft
    {
        public BillCommissionPriceDraft(int AVchType, BillData ABillData)
            : base(AVchType, ABillData)
        {
            // FormatXml below relies on this builder being in place.
            this.FBillXml = new BillCommissionPriceXml(AVchType);
        }
        
        #region 保存或审核方法
        /// <summary>
        /// 格式化Xml
        /// </summary>
        protected override void FormatXml()
        {
            base.FormatXml();
            // Cleared before FormatAllXml runs; the process parameters later copy whatever
            // timestamp the builder holds after formatting.
            FBillXml.TimeStamp = 0;
            FBillXml.FormatAllXml(FBillProcessType, FBillData, LoadBillSerialInfo(BillFunction.GetVchtypeSerialNoInBound(FVchType),-1));
            FBillProcessParam.VchCode = FVchCode;
            FBillProcessParam.VchType = FVchType;
            FBillProcessParam.Draft = 1;
            FBillProcessParam.CancelType = FBillData.canceltype;
            // Sent as text in year-month-day form, with the month and day zero-padded.
            FBillProcessParam.Date = FBillData.billdate.ToString("yyyy-MM-dd");
            FBillProcessParam.RefreshBillNumber = false;//草稿都不用重载单据自动生成的单据编号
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
    }
}
