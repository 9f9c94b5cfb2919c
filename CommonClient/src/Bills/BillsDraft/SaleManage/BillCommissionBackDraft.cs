/*
 * Builds the request used to save a sales commission-back bill as a draft. Its constructor
 * attaches the matching XML builder. FormatXml runs the base step, resets the timestamp, and has
 * the builder produce all XML sections from the bill data and the serial-number info for this bill
 * type. Then it fills FBillProcessParam with the bill code, type, cancel type, date, the draft
 * flag 1 and every generated section.
 */
using ClientCommonLibrary.Bills.Common;
using CommonClient.Bills.BillsXml.SaleManage;

namespace CommonClient.Bills.BillsDraft.SaleManage
{
    /// <summary>
    /// 销售返点 磁性草稿类
    /// </summary>
    public class BillCommissionBackDraft : BillBaseDraft
    {
        #region 构造函数

        //不依赖外壳的构造方法
        public BillCommissionBackDraft(int AVchType, BillData ABillData )
            : base(AVchType, ABillData)
        {
            // Must be set here because FormatXml calls into it with no null check.
            FBillXml = new BillCommissionBackXml(AVchType);
        }
        #endregion

        #region 覆盖方法

        protected override void FormatXml()
        {
            base.FormatXml();

            // Cleared first so the timestamp passed on below comes from this formatting run.
            FBillXml.TimeStamp = 0; 
            FBillXml.FormatAllXml(FBillProcessType, FBillData, LoadBillSerialInfo(BillFunction.GetVchtypeSerialNoInBound(FVchType), -1)); 
            
            FBillProcessParam.VchCode = FVchCode;
            FBillProcessParam.VchType = FVchType;
            // Draft 1 with RefreshBillNumber false saves the bill as a draft and keeps its current
            // number.
            FBillProcessParam.Draft = 1;
            FBillProcessParam.CancelType = FBillData.canceltype;
            // Formatted as year-month-day text, for example "2020-03-05".
            FBillProcessParam.Date = FBillData.billdate.ToString("yyyy-MM-dd");
            FBillProcessParam.RefreshBillNumber = false;
            
            // Copied after FormatAllXml, so the values match the XML just generated.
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
            FBillProcessParam.OutQtyXml= FBillXml.OutQtyXml;
            FBillProcessParam.StocksXml= FBillXml.StockXml;
            FBillProcessParam.CommissionXml = FBillXml.CommissionXml;
        }

        #endregion
    }
}
