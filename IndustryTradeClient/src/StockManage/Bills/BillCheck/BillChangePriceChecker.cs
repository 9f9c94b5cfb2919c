/*
 * Checks the detail lines of a price-adjustment bill and collects every problem in the shared
 * batch error list instead of stopping at the first one. The base checks run first. Then each line
 * with usedtype 1 and a goods id gets these checks: a non-zero adjustment amount (except on
 * auto-shipped bills), range limits, text length and special characters, and the date and numeric
 * free fields. The captions of the grid's columns name the field in each message. Once the loop
 * ends, a bill with no counted line gets one extra message.
 */
using System;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Grasp.IndustryTrade.Controls;
using CommonClient.Bills.BillCheck;

namespace IndustryTradeClient.StockManage.Bills.BillCheck
{
    /// <summary>
    /// 调价单数据校验类
    /// </summary>
    public class BillChangePriceChecker:BillBaseChecker
    {
        /// <summary>
        /// Every ColumnCaption call in CheckDetail reads this grid, so which constructor built the
        /// checker decides the captions the messages show.
        /// </summary>
        private XWGrid grid = new XWGrid();
        /// <summary>
        /// Only stored here; CheckDetail uses the grid, not the form.
        /// </summary>
        private BillChangePriceForm form = new BillChangePriceForm();

        /// <summary>
        /// Keeps the new, empty grid and form that the field initializers create.
        /// </summary>
        public BillChangePriceChecker(TBills ABills)
            : base(ABills)
        {
        }
        public BillChangePriceChecker(TBills ABills, BillChangePriceForm form)
            : base(ABills)
        {
            // Column captions come from this form's grid; the one-argument constructor keeps a
            // new, empty grid.
            this.form = form;
            this.grid = form.MainGrid;
        }

        /// <summary>
        /// 检查单据明细屏数据
        /// </summary>
        protected override void CheckDetail()
        {
            // Messages from the base checks and from this override go to the same FBatchErrorMsg
            // list.
            base.CheckDetail();

            // Counts the lines that pass both filters below, whether or not they produce errors.
            int rowCount = 0;
            // Lines are visited in stored order, and one line can add several messages, one for
            // each failed check.
            foreach (BillDetail detail in FBillData.Details)
            {
                // Only rows with usedtype 1 are checked or counted.
                if (detail.usedtype != 1)
                {
                    // Lines of other usedtypes are skipped without any check, even when they hold
                    // data.
                    continue;
                }

                // A row with a blank goods id is skipped and does not count toward the minimum.
                if (detail.ptypeid.Trim().Equals(string.Empty))
                {
                    // 空行跳过
                    continue;
                }

                // Auto-shipped bills may carry a zero adjustment amount.
                if (BillProcessType != TBillProcessType.IsAutoShip)
                {
                    // Abs(total) <= 0 holds only for an exact zero, so tiny non-zero amounts pass,
                    // unlike the rounded quantity check on stock-in bills.
                    if (System.Math.Abs(detail.total) <= 0)
                        FBatchErrorMsg.AddMsg(
                          String.Format("第{0}行存货的[调价金额]不能为0。",
                          detail.rowNo));
                }

                // The adjustment amount must lie within plus or minus 1e8.
                CheckMaxMinValue(detail.total, -1e+08, 1e+08,
                    detail.rowNo, ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.fTotal].szDataBaseName));
                // Comments allow 255 characters, batch numbers 200, and free text fields 60 each.
                CheckSpecialCharAndLength(detail.comment, 
                    ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.fComment].szDataBaseName), 
                    detail.rowNo, 255);
                // The batch number limit of 200 sits between the comment's 255 and the free text
                // fields' 60.
                CheckSpecialCharAndLength(detail.blockno, 
                    ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.fBlockNo].szDataBaseName), 
                    detail.rowNo, 200);

                //V3.0自由项检查
                CheckSpecialCharAndLength(detail.freedom01, 
                    ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.fFreedom01].szDataBaseName), 
                    detail.rowNo,60);
                // Free text fields 1 to 10 all use the same limit of 60 characters.
                CheckSpecialCharAndLength(detail.freedom02, 
                    ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.fFreedom02].szDataBaseName), 
                    detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom03, 
                    ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.fFreedom03].szDataBaseName), 
                    detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom04, 
                    ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.fFreedom04].szDataBaseName), 
                    detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom05, 
                    ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.fFreedom05].szDataBaseName), 
                    detail.rowNo, 60);
                // From field 6 onward the field keys have no leading zero (fFreedom6 to
                // fFreedom10), while the detail properties keep it.
                CheckSpecialCharAndLength(detail.freedom06, 
                    ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.fFreedom6].szDataBaseName), 
                    detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom07, 
                    ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.fFreedom7].szDataBaseName), 
                    detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom08, 
                    ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.fFreedom8].szDataBaseName), 
                    detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom09, 
                    ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.fFreedom9].szDataBaseName), 
                    detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom10, 
                    ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.fFreedom10].szDataBaseName), 
                    detail.rowNo, 60);
                
                //-/ V3.0自由项检查 -/                
                CheckDate(detail.freedom11, ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.fFreeDateTime11].szDataBaseName),
                                 detail.rowNo);


                // Free fields 11 to 13 are checked as dates and 14 to 16 as numbers.
                CheckDate(detail.freedom12, ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.fFreeDateTime12].szDataBaseName),
                                 detail.rowNo);

                // The date checks get the row number, so a bad date is reported for its own line.
                CheckDate(detail.freedom13, ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.fFreeDateTime13].szDataBaseName),
                                 detail.rowNo);

                // The numeric free fields use the same plus or minus 1e8 range as the adjustment
                // amount.
                CheckMaxMinValue(detail.freedom14, -1e+08, 1e+08,
                      detail.rowNo, ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.fFreeNumber14].szDataBaseName));

                CheckMaxMinValue(detail.freedom15, -1e+08, 1e+08,
                          detail.rowNo, ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.fFreeNumber15].szDataBaseName));

                CheckMaxMinValue(detail.freedom16, -1e+08, 1e+08,
                      detail.rowNo, ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.fFreeNumber16].szDataBaseName));
                // The count rises only after all checks, so a line with errors still meets the
                // one-line minimum.
                rowCount++;
            }
            // The bill needs at least one non-empty line of usedtype 1.
            if (rowCount <= 0)
            {
                // Added once after the loop, for example when the bill's only filled line has
                // usedtype 2, or when every usedtype 1 line has a blank goods id.
                FBatchErrorMsg.AddMsg("请至少录入一行数据。");

            }
        }
    }
}
