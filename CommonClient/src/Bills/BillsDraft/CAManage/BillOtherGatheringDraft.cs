/*
 * Builds the request used to save an "other gathering" bill as a draft. The constructor attaches
 * the bill's XML builder. FormatXml first runs the base step and resets the timestamp to 0. It
 * then has the builder generate every XML section from the bill data and serial-number info, and
 * copies the bill's identity, date and those sections into FBillProcessParam with Draft set to 1.
 */
using ClientCommonLibrary.Bills.Common;
using CommonClient.Bills.BillsXml.CAManage;

namespace CommonClient.Bills.BillsDraft.CAManage
{
    /// <summary>
    /// 其他收款 磁性草稿类
    /// </summary>
    public class BillOtherGatheringDraft : BillBaseDraft
    {
        #region 构造函数

        //不依赖外壳的构造方法
        public BillOtherGatheringDraft(int AVchType, BillData ABillData )
            : base(AVchType, ABillData)
        {
            // FormatXml uses this builder, so it must be assigned at construction.
            FBillXml = new BillOtherGatheringXml(AVchType);
        }
        #endregion

        #region 覆盖方法

        protected override void FormatXml()
        {
            base.FormatXml();

            // Reset before FormatAllXml, so the timestamp copied below is the one the builder
            // produced.
            FBillXml.TimeStamp = 0; 
            FBillXml.FormatAllXml(FBillProcessType, FBillData, LoadBillSerialInfo(BillFunction.GetVchtypeSerialNoInBound(FVchType), -1)); 
            
            FBillProcessParam.VchCode = FVchCode;
            FBillProcessParam.VchType = FVchType;
            // Marks the request as a draft save; the bill number is not refreshed.
            FBillProcessParam.Draft = 1;
            FBillProcessParam.CancelType = FBillData.canceltype;
            // The date is sent as text in year-month-day form, for example "2020-03-05".
            FBillProcessParam.Date = FBillData.billdate.ToString("yyyy-MM-dd");
            FBillProcessParam.RefreshBillNumber = false;
            
            // These values are read only after FormatAllXml, so they reflect that call's output.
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
