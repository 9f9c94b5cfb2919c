/*
 * Formats a split expense-allocation bill for saving as a draft. The constructor stores a
 * BillSplitExpenseAllotXml formatter for the voucher type. FormatXml calls the base formatting,
 * zeroes the formatter timestamp and builds all XML sections together with serial-number info. It
 * then copies the voucher code and type, the cancel type, the date and every section into
 * FBillProcessParam. All copies depend on FormatAllXml having run first.
 */
using CommonClient.Bills.BillsXml.StockManage;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;

namespace CommonClient.Bills.BillsDraft.StockManage
{
    public class BillSplitExpenseAllotDraft : BillBaseDraft
    {
       public BillSplitExpenseAllotDraft(int AVchType, BillData ABillData)
           : base(AVchType, ABillData)
       {
           FBillXml = new BillSplitExpenseAllotXml(AVchType);
       }

       protected override void FormatXml()
       {
           base.FormatXml();
           // Zeroed before formatting; the value actually sent is read back from the formatter
           // once formatting is done.
           FBillXml.TimeStamp = 0;
           FBillXml.FormatAllXml(FBillProcessType, FBillData, LoadBillSerialInfo(BillFunction.GetVchtypeSerialNoInBound(FVchType), -1));

           FBillProcessParam.VchCode = FVchCode;
           FBillProcessParam.VchType = FVchType;
           FBillProcessParam.Draft = 1;
           FBillProcessParam.CancelType = FBillData.canceltype;
           FBillProcessParam.Date = FBillData.billdate.ToString("yyyy-MM-dd");
           // The number is not refreshed, and Draft is fixed at 1 just above.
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
