/*
 * Validates the detail rows of a purchase stock-in bill and adds one message per problem to the
 * shared batch error list instead of stopping at the first. CheckDetail runs the base checks, then
 * walks FBillData.Details. It skips rows whose usedtype is not 1 and rows with a blank ptypeid.
 * Every other row has its quantities, text fields and free-item fields checked against limits, and
 * each message names the row number and the caption of the matching grid column. Captions come
 * from the grid field, which only the two-argument constructor points at the form's MainGrid.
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
    /// 采购入库单数据校验类
    /// </summary>
    public class BillFactStockInLibChecker : BillBaseChecker
    {
        /// <summary>
        /// Used only to look up column captions for error messages; the two-argument constructor
        /// replaces it with the form's MainGrid.
        /// </summary>
        private XWGrid grid = new XWGrid();
        private BillFactStockInLibForm form = new BillFactStockInLibForm();

        public BillFactStockInLibChecker(TBills ABills)
            : base(ABills)
        {
        }

        /// <summary>
        /// Binds the checker to a live form so that message captions match the columns shown on
        /// screen.
        /// </summary>
        public BillFactStockInLibChecker(TBills ABills, BillFactStockInLibForm form)
            : base(ABills)
        {
            this.form = form;
            this.grid = form.MainGrid;
        }

        /// <summary>
        /// 检查单据明细屏数据
        /// </summary>
        protected override void CheckDetail()
        {
            base.CheckDetail();

            // Counts only rows that pass both skip filters. For example, three details where one
            // has usedtype 2 and one has a blank ptypeid give 1.
            var rowCount = 0;
            foreach (BillDetail detail in FBillData.Details)
            {
                // Rows with any usedtype other than 1 are neither validated nor counted.
                if (detail.usedtype != 1)
                {
                    continue;
                }

                // A ptypeid that is empty or all whitespace marks an unused grid row, which is not
                // counted either.
                if (detail.ptypeid.Trim().Equals(string.Empty))
                {
                    // 空行跳过
                    continue;
                }
                // The grid is passed through an "as" cast, so a grid that is not a CMXWGrid
                // arrives as null.
                CheckCustom3AndCustom4(grid as Grasp.IndustryTrade.Controls.CMControls.CMXWGrid, detail);
                // Quantity fields must lie between -1e8 and 1e8. Each caption is found by mapping
                // the field number to its database column name.
                CheckMaxMinValue(detail.qty, -1e+08, 1e+08,
                         detail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.fQty].szDataBaseName).Caption);

                CheckMaxMinValue(detail.fzqty, -1e+08, 1e+08,
                    detail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.fQtyFz].szDataBaseName).Caption);

                CheckMaxMinValue(detail.fzqty2, -1e+08, 1e+08,
                                detail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.fQtyfz2].szDataBaseName).Caption);

                // Comment text is limited to 255 characters, and the block number on the next
                // check to 200.
                CheckSpecialCharAndLength(detail.comment, 
                    grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.fComment].szDataBaseName).Caption, 
                    detail.rowNo, 255);
                CheckSpecialCharAndLength(detail.blockno, 
                    grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.fBlockNo].szDataBaseName).Caption, 
                    detail.rowNo, 200);

                //V3.0自由项检查
                CheckSpecialCharAndLength(detail.freedom01, 
                    grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.fFreedom01].szDataBaseName).Caption, 
                    detail.rowNo, 60);
                // Free items 01 to 10 are text, each limited to 60 characters.
                CheckSpecialCharAndLength(detail.freedom02, 
                    grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.fFreedom02].szDataBaseName).Caption, 
                    detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom03, 
                    grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.fFreedom03].szDataBaseName).Caption, 
                    detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom04, 
                    grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.fFreedom04].szDataBaseName).Caption, 
                    detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom05, 
                    grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.fFreedom05].szDataBaseName).Caption, 
                    detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom06, 
                    grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.fFreedom6].szDataBaseName).Caption, 
                    detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom07, 
                    grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.fFreedom7].szDataBaseName).Caption, 
                    detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom08, 
                    grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.fFreedom8].szDataBaseName).Caption, 
                    detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom09, 
                    grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.fFreedom9].szDataBaseName).Caption, 
                    detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom10, 
                    grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.fFreedom10].szDataBaseName).Caption, 
                    detail.rowNo, 60);

                // Free items 11 to 13 hold dates.
                CheckDate(detail.freedom11, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.fFreeDateTime11].szDataBaseName).Caption,
                                 detail.rowNo);
                CheckDate(detail.freedom12, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.fFreeDateTime12].szDataBaseName).Caption,
                                 detail.rowNo);
                CheckDate(detail.freedom13, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.fFreeDateTime13].szDataBaseName).Caption,
                                 detail.rowNo);

                // Free items 14 to 16 are numeric and use the same ±1e8 range as the quantities.
                CheckMaxMinValue(detail.freedom14, -1e+08, 1e+08,
                      detail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.fFreeNumber14].szDataBaseName).Caption);

                CheckMaxMinValue(detail.freedom15, -1e+08, 1e+08,
                          detail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.fFreeNumber15].szDataBaseName).Caption);

                CheckMaxMinValue(detail.freedom16, -1e+08, 1e+08,
                      detail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.fFreeNumber16].szDataBaseName).Caption);

                // Auto-ship bills skip the sign and zero checks on quantity.
                if (BillProcessType != TBillProcessType.IsAutoShip)
                {
                    // Uses a tolerance so tiny rounding noise is not called negative: -0.5 is
                    // flagged, -1e-10 is not.
                    if (detail.qty <= -1e-09)
                    {
                        FBatchErrorMsg.AddMsg(
                            string.Format("第{0}行存货的[基本数量]不能为负数。",
                             detail.rowNo));
                    }

                    // Any quantity within 1e-05 of zero counts as zero: 0.00001 fails, 0.00002
                    // passes. A value such as -0.000001 gets both the negative and the zero
                    // message.
                    if (System.Math.Abs(detail.qty) <= 1e-05)
                    {
                        FBatchErrorMsg.AddMsg(
                             string.Format("第{0}行存货的[基本数量]不能为0。",
                             detail.rowNo));
                    }
                }

                if (BillProcessType != TBillProcessType.IsAutoShip)
                {
                    // The other-unit quantity is checked only for sign, so zero is allowed here.
                    if (detail.qtyother <= -1e-09)
                    {
                        FBatchErrorMsg.AddMsg(
                            string.Format("第{0}行存货的[副单位数量]不能为负数。",
                                detail.rowNo));
                    }
                }

                rowCount++;
            }
            // Raised once when every detail was skipped or the list is empty.
            if (rowCount <= 0)
            {
                FBatchErrorMsg.AddMsg("请至少录入一行数据。");
            }
        }
    }
}
