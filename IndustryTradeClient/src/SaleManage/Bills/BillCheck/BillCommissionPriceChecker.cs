/*
 * Validates the detail rows of a bill and collects every failure in the shared batch error
 * message. The CheckDetail override runs the base checks first. It then walks the rows, skipping
 * unused ones, and checks custom fields, the adjustment amount, text lengths and special
 * characters, date fields and numeric free fields. Each message is labelled with a column caption
 * that is looked up in the grid through the bill's field definitions. Only rows that pass the
 * filter are counted, and that count decides the final empty-bill error.
 */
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
    /// <summary>
    /// Used for caption lookups and the custom field check. It is replaced by the form's main grid
    /// when the form-taking constructor is used.
    /// </summary>
    XWGrid grid = new XWGrid();
    BillCommissionPriceForm form = new BillCommissionPriceForm();

    /// <summary>
    /// Leaves the default grid and form in place, so captions are looked up in a newly created
    /// grid.
    /// </summary>
    public BillCommissionPriceChecker(TBills ABills)
      : base(ABills)
    {
    }

    public BillCommissionPriceChecker(TBills ABills, BillCommissionPriceForm form)
      : base(ABills)
    {
      this.form = form;
      // Taking the grid from the form makes the captions and the custom field check use the grid
      // that form shows.
      this.grid = form.MainGrid;
    }

    protected override void CheckDetail()
    {
      // The base checks run before the row loop, so their messages come first in the batch.
      base.CheckDetail();

      int iDetailCount = 0;
      foreach (BillDetail detail in FBillData.Details)
      {
        //非明细行或者没有存货的行跳过
        if (detail.usedtype != 1)
          continue;
        // A ptypeid that is empty or only whitespace counts as blank, so that row is skipped and
        // not counted.
        if (detail.ptypeid.Trim().Equals(string.Empty))
          continue;

        // The "as" cast passes null when the grid is not a CMXWGrid.
        this.CheckCustom3AndCustom4((object)this.grid as CMXWGrid, detail);

        // A zero adjustment amount is allowed only for the hand-in process type.
        if (BillProcessType != ClientCommonLibrary.Bills.Common.TBillProcessType.BillProcessType_HandIn)
          if (Math.Abs(detail.total) <= 0)
            FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[调价金额]不能为0。",detail.rowNo));


       // Amounts and numeric free fields must lie within plus or minus 100,000,000. Text fields
       // are limited to 255, 200 or 60 characters.
       CheckMaxMinValue(detail.total, -100000000.00, 100000000.00, detail.rowNo,
              ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.Total].szDataBaseName));

       // Each caption is found by taking the field's database name from BillMainFields and then
       // looking it up in the grid.
       CheckSpecialCharAndLength(detail.comment, ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.Comment].szDataBaseName), detail.rowNo, 255);

       CheckSpecialCharAndLength(detail.blockno, ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.BlockNo].szDataBaseName), detail.rowNo, 200);

       CheckSpecialCharAndLength(detail.freedom01, ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.FreeDom01].szDataBaseName), detail.rowNo, 60);
       CheckSpecialCharAndLength(detail.freedom02, ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.FreeDom02].szDataBaseName), detail.rowNo, 60);
       CheckSpecialCharAndLength(detail.freedom03, ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.FreeDom03].szDataBaseName), detail.rowNo, 60);
       CheckSpecialCharAndLength(detail.freedom04, ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.FreeDom04].szDataBaseName), detail.rowNo, 60);
       CheckSpecialCharAndLength(detail.freedom05, ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.FreeDom05].szDataBaseName), detail.rowNo, 60);

       CheckSpecialCharAndLength(detail.freedom06, ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.FreeDom06].szDataBaseName), detail.rowNo, 60);
       CheckSpecialCharAndLength(detail.freedom07, ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.FreeDom07].szDataBaseName), detail.rowNo, 60);
       CheckSpecialCharAndLength(detail.freedom08, ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.FreeDom08].szDataBaseName), detail.rowNo, 60);
       CheckSpecialCharAndLength(detail.freedom09, ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.FreeDom09].szDataBaseName), detail.rowNo, 60);
       CheckSpecialCharAndLength(detail.freedom10, ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.FreeDom10].szDataBaseName), detail.rowNo, 60);

       // Free fields 11 to 13 go through the date check instead of the length check.
       CheckDate(detail.freedom11, ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.FreeDom11].szDataBaseName), detail.rowNo);
       CheckDate(detail.freedom12, ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.FreeDom12].szDataBaseName), detail.rowNo);
       CheckDate(detail.freedom13, ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.FreeDom13].szDataBaseName), detail.rowNo);

       // Free fields 14 to 16 share the same numeric range as the total.
       CheckMaxMinValue(detail.freedom14, -100000000.00, 100000000.00, detail.rowNo,
                     ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.FreeDom14].szDataBaseName));
       CheckMaxMinValue(detail.freedom15, -100000000.00, 100000000.00, detail.rowNo,
                     ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.FreeDom15].szDataBaseName));
       CheckMaxMinValue(detail.freedom16, -100000000.00, 100000000.00, detail.rowNo,
                     ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.FreeDom16].szDataBaseName));
       // Only rows that got past both skips reach this line. For example, three rows where two
       // have a blank ptypeid give a count of 1.
       iDetailCount++;
      }

      // A bill with no counted rows fails, even if it has rows that were skipped.
      if (iDetailCount <= 0)
        FBatchErrorMsg.AddMsg("请至少录入一行数据。");
    }
  }
}
