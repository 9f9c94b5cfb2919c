using System;
using ClientCommonLibrary.Bills.Common;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using CommonClient.Bills.BillCheck;

namespace IndustryTradeClient.SaleManage.Bills.BillCheck
{
  /// <summary>
  /// Checks the detail rows of a price-adjustment bill. Each error is added to the batch message,
  /// so every row is checked rather than stopping at the first error.
  /// </summary>
  public class BillCommissionPriceChecker : BillBaseChecker
  {
    XWGrid grid = new XWGrid();
    BillCommissionPriceForm form = new BillCommissionPriceForm();

    public BillCommissionPriceChecker(TBills ABills)
      : base(ABills)
    {
    }

    public BillCommissionPriceChecker(TBills ABills, BillCommissionPriceForm form)
      : base(ABills)
    {
      this.form = form;
      this.grid = form.MainGrid;
    }

    protected override void CheckDetail()
    {
      base.CheckDetail();

      int iDetailCount = 0;
      foreach (BillDetail detail in FBillData.Details)
      {
        //非明细行或者没有存货的行跳过
        if (detail.usedtype != 1)
          continue;
        if (detail.ptypeid.Trim().Equals(string.Empty))
          continue;

        this.CheckCustom3AndCustom4((object)this.grid as CMXWGrid, detail);

        // A zero adjustment amount is allowed only for the hand-in process type.
        if (BillProcessType != ClientCommonLibrary.Bills.Common.TBillProcessType.BillProcessType_HandIn)
          if (Math.Abs(detail.total) <= 0)
            FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[调价金额]不能为0。",detail.rowNo));


       // Amounts and numeric free fields must lie within plus or minus 100,000,000. Text fields
       // are limited to 255, 200 or 60 characters.
       CheckMaxMinValue(detail.total, -100000000.00, 100000000.00, detail.rowNo,
              grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.Total].szDataBaseName).Caption);

       CheckSpecialCharAndLength(detail.comment, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.Comment].szDataBaseName).Caption, detail.rowNo, 255);

       CheckSpecialCharAndLength(detail.blockno, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.BlockNo].szDataBaseName).Caption, detail.rowNo, 200);

       CheckSpecialCharAndLength(detail.freedom01, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FreeDom01].szDataBaseName).Caption, detail.rowNo, 60);
       CheckSpecialCharAndLength(detail.freedom02, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FreeDom02].szDataBaseName).Caption, detail.rowNo, 60);
       CheckSpecialCharAndLength(detail.freedom03, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FreeDom03].szDataBaseName).Caption, detail.rowNo, 60);
       CheckSpecialCharAndLength(detail.freedom04, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FreeDom04].szDataBaseName).Caption, detail.rowNo, 60);
       CheckSpecialCharAndLength(detail.freedom05, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FreeDom05].szDataBaseName).Caption, detail.rowNo, 60);

       CheckSpecialCharAndLength(detail.freedom06, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FreeDom06].szDataBaseName).Caption, detail.rowNo, 60);
       CheckSpecialCharAndLength(detail.freedom07, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FreeDom07].szDataBaseName).Caption, detail.rowNo, 60);
       CheckSpecialCharAndLength(detail.freedom08, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FreeDom08].szDataBaseName).Caption, detail.rowNo, 60);
       CheckSpecialCharAndLength(detail.freedom09, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FreeDom09].szDataBaseName).Caption, detail.rowNo, 60);
       CheckSpecialCharAndLength(detail.freedom10, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FreeDom10].szDataBaseName).Caption, detail.rowNo, 60);

       CheckDate(detail.freedom11, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FreeDom11].szDataBaseName).Caption, detail.rowNo);
       CheckDate(detail.freedom12, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FreeDom12].szDataBaseName).Caption, detail.rowNo);
       CheckDate(detail.freedom13, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FreeDom13].szDataBaseName).Caption, detail.rowNo);

       CheckMaxMinValue(detail.freedom14, -100000000.00, 100000000.00, detail.rowNo,
                     grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FreeDom14].szDataBaseName).Caption);
       CheckMaxMinValue(detail.freedom15, -100000000.00, 100000000.00, detail.rowNo,
                     grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FreeDom15].szDataBaseName).Caption);
       CheckMaxMinValue(detail.freedom16, -100000000.00, 100000000.00, detail.rowNo,
                     grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FreeDom16].szDataBaseName).Caption);
       iDetailCount++;
      }

      // A bill with no counted rows fails, even if it has rows that were skipped.
      if (iDetailCount <= 0)
        FBatchErrorMsg.AddMsg("请至少录入一行数据。");
    }
  }
}
