/*
 * Validates the detail rows of a sales-return bill before it is processed, after the base
 * checker's own detail checks. Each row that counts as valid gets three kinds of checks: its
 * numbers against a range, its text fields for special characters and length, and its date fields.
 * The grid column caption names the field in each message. Unless the bill is being deleted, extra
 * rules on price and quantity follow. Problems go into FBatchErrorMsg instead of stopping the
 * loop, so one pass gathers the messages for all rows, and a bill with no valid rows gets one
 * extra message.
 */
using System;
using ClientCommonLibrary.Bills.Common;
using Grasp.IndustryTrade.Controls;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using CommonClient.Bills.BillCheck;

namespace IndustryTradeClient.SaleManage.Bills.BillCheck
{
    /// <summary>
    /// 销货退回检查
    /// </summary>
    public class BillSaleBackChecker : BillBaseChecker
    {
        /// <summary>
        /// Grid used only to look up column captions for error messages; the two-argument
        /// constructor replaces it with the form's main grid so the captions match what the user
        /// sees.
        /// </summary>
        private XWGrid grid = new XWGrid();
        /// <summary>
        /// Form whose MainGrid supplies the captions; replaced by the caller's form in the
        /// two-argument constructor.
        /// </summary>
        private BillSaleBackForm form = new BillSaleBackForm();

        public BillSaleBackChecker(TBills ABills)
            : base(ABills)
        {
        }

        /// <summary>
        /// Binds the checker to a live form so column lookups in CheckDetail run against that
        /// form's main grid.
        /// </summary>
        public BillSaleBackChecker(TBills ABills, BillSaleBackForm form)
            : base(ABills)
        {
            this.form = form;
            this.grid = form.MainGrid;
        }

        /// <summary>
        /// 检查明细数据
        /// </summary>
        protected override void CheckDetail()
        {
            //调用基类的方法
            base.CheckDetail();
            //进入本类的自定义实现
            int lValidDetailCount = 0;
            // Every detail row is visited, but only rows that pass the two filters below are
            // checked and counted.
            foreach (var item in FBillData.Details)
            {
                // Rows whose usedtype is not 1 are skipped entirely and do not count toward the
                // valid-row total.
                if (item.usedtype != 1)
                    continue;

                // A row with a blank inventory id (after trimming) is treated as empty and
                // skipped.
                if (item.ptypeid.Trim().Equals(string.Empty))
                    continue;

                // Row number used in every message so the user can find the offending line.
                var rowNo = item.rowNo;
                base.CheckCustom3AndCustom4(grid as CMXWGrid, item);
                // Each numeric field must lie between TGlobalMaxValue.tciMinValue and tciMaxValue
                // (minus and plus 100,000,000); the caption comes from the column whose database
                // name matches the bill's field definition.
                CheckMaxMinValue(item.qty, TGlobalMaxValue.tciMinValue, TGlobalMaxValue.tciMaxValue, rowNo,
                   grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.cInvT0Qty_20].szDataBaseName).Caption);
                CheckMaxMinValue(item.fzqty, TGlobalMaxValue.tciMinValue, TGlobalMaxValue.tciMaxValue, rowNo,
                   grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.cInvT1Qty_21].szDataBaseName).Caption);
                CheckMaxMinValue(item.fzqty2, TGlobalMaxValue.tciMinValue, TGlobalMaxValue.tciMaxValue, rowNo,
                   grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.cInvT1Qty2_133].szDataBaseName).Caption);
                CheckMaxMinValue(item.qtyother, TGlobalMaxValue.tciMinValue, TGlobalMaxValue.tciMaxValue, rowNo,
                  grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.cBillRowQtyOther_46].szDataBaseName).Caption);
                CheckMaxMinValue(item.price, TGlobalMaxValue.tciMinValue, TGlobalMaxValue.tciMaxValue, rowNo,
                   grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.cBillRowPrice_1].szDataBaseName).Caption);
                CheckMaxMinValue(item.total, TGlobalMaxValue.tciMinValue, TGlobalMaxValue.tciMaxValue, rowNo,
                   grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.cBillRowMoney_1].szDataBaseName).Caption);
                CheckMaxMinValue(item.discountprice, TGlobalMaxValue.tciMinValue, TGlobalMaxValue.tciMaxValue, rowNo,
                   grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.cBillRowDiscountPrice_1].szDataBaseName).Caption);
                CheckMaxMinValue(item.discounttotal, TGlobalMaxValue.tciMinValue, TGlobalMaxValue.tciMaxValue, rowNo,
                   grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.cBillRowDiscountTotal_1].szDataBaseName).Caption);
                CheckMaxMinValue(item.taxprice, TGlobalMaxValue.tciMinValue, TGlobalMaxValue.tciMaxValue, rowNo,
                   grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.cBillRowTaxPrice_1].szDataBaseName).Caption);
                CheckMaxMinValue(item.taxtotal, TGlobalMaxValue.tciMinValue, TGlobalMaxValue.tciMaxValue, rowNo,
                   grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.cBillRowTaxTotal_1].szDataBaseName).Caption);
                CheckMaxMinValue(item.tax_total, TGlobalMaxValue.tciMinValue, TGlobalMaxValue.tciMaxValue, rowNo,
                   grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.cBillRowTax_Total_1].szDataBaseName).Caption);//原币税额合计
                // Discount is accepted only in the range 0 to 10.
                CheckDiscount(item.discount, 0d, 10d, rowNo,
                   grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.cBillRowDiscount_1].szDataBaseName).Caption);
                // The lower bound is slightly below zero so a rate of exactly 0 that carries a
                // tiny floating-point error is not rejected; the upper bound is 100.
                CheckTaxRate(item.tax, -1e-09, 100d, rowNo,
                   grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.cBillRowTaxRate_1].szDataBaseName).Caption);
                // Text limits: remark 255, block number 200, each of the ten free text fields 60.
                CheckSpecialCharAndLength(item.comment, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.cBillRowRemark_1].szDataBaseName).Caption, rowNo, 255);
                CheckSpecialCharAndLength(item.blockno, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.cBillRowBlockNo_1].szDataBaseName).Caption, rowNo, 200);
                CheckSpecialCharAndLength(item.freedom01, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.cFree1_41].szDataBaseName).Caption, rowNo, 60);
                CheckSpecialCharAndLength(item.freedom02, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.cFree2_42].szDataBaseName).Caption, rowNo, 60);
                CheckSpecialCharAndLength(item.freedom03, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.cFree3_43].szDataBaseName).Caption, rowNo, 60);
                CheckSpecialCharAndLength(item.freedom04, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.cFree4_44].szDataBaseName).Caption, rowNo, 60);
                CheckSpecialCharAndLength(item.freedom05, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.cFree5_45].szDataBaseName).Caption, rowNo, 60);
                CheckSpecialCharAndLength(item.freedom06, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.cFree6_80].szDataBaseName).Caption, rowNo, 60);
                CheckSpecialCharAndLength(item.freedom07, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.cFree7_81].szDataBaseName).Caption, rowNo, 60);
                CheckSpecialCharAndLength(item.freedom08, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.cFree8_82].szDataBaseName).Caption, rowNo, 60);
                CheckSpecialCharAndLength(item.freedom09, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.cFree9_83].szDataBaseName).Caption, rowNo, 60);
                CheckSpecialCharAndLength(item.freedom10, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.cFree10_84].szDataBaseName).Caption, rowNo, 60);
                // Free items 11 to 13 are checked as dates, while 14 to 16 below are checked as
                // numbers in the global range.
                CheckDate(item.freedom11, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.cFreeItem11_111].szDataBaseName).Caption, rowNo);
                CheckDate(item.freedom12, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.cFreeItem12_112].szDataBaseName).Caption, rowNo);
                CheckDate(item.freedom13, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.cFreeItem13_113].szDataBaseName).Caption, rowNo);
                CheckMaxMinValue(item.freedom14, TGlobalMaxValue.tciMinValue, TGlobalMaxValue.tciMaxValue, rowNo,
                  grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.cFreeValue14_114].szDataBaseName).Caption);
                CheckMaxMinValue(item.freedom15, TGlobalMaxValue.tciMinValue, TGlobalMaxValue.tciMaxValue, rowNo,
                  grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.cFreeValue15_115].szDataBaseName).Caption);
                CheckMaxMinValue(item.freedom16, TGlobalMaxValue.tciMinValue, TGlobalMaxValue.tciMaxValue, rowNo,
                   grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.cFreeValue16_116].szDataBaseName).Caption);

                // Deletion skips the business rules below, so a bill that breaks them can still be
                // deleted; the range and text checks above still run.
                if (this.BillProcessType != TBillProcessType.bptDel)
                {
                    if (item.price < 0)
                        FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[单价]不能为负数。", rowNo));
                    // A non-zero sourcedlyorder marks a row taken from a source bill; such rows
                    // need a positive base quantity. Zero gets one message and a negative value
                    // gets another.
                    if (Math.Abs(item.sourcedlyorder) > 0)
                    {
                        if (Math.Abs(item.qty) <= 0)
                            FBatchErrorMsg.AddMsg(string.Format("第{0}行存货为选单数据，基本数量不能为0。", rowNo));
                        if (item.qty < 0)
                            FBatchErrorMsg.AddMsg(string.Format("第{0}行存货为选单数据，基本数量不能为负。", rowNo));
                    }
                    // For a manually entered row, a line whose quantity, amount and tax total are
                    // all within 0.00001 of zero is rejected. A detailsign of 0 gives the
                    // zero-quantity message; any other detailsign gives the message that a
                    // zero-quantity line cannot be a gift.
                    if (Math.Abs(item.sourcedlyorder) == 0 && Math.Abs(item.tax_total) <= 0.00001 && Math.Abs(item.total) <= 0.00001 && Math.Abs(item.qty) <= 0.00001)
                    {
                        if (item.detailsign == 0)
                            FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[基本数量]不能为0。", rowNo));
                        else
                            FBatchErrorMsg.AddMsg(string.Format("第{0}行存货【{1}】基本数量为0，不能设置为赠品。", rowNo, item.pfullname));
                    }
                }

                // Counted even when messages were added for the row, so the final check only
                // detects bills with no usable rows at all.
                lValidDetailCount++;
            }
            // Runs after the loop, so this message is added on top of any row messages.
            if (!(lValidDetailCount > 0))
            {
                FBatchErrorMsg.AddMsg("请至少录入一行数据。");
                return;
            }
        }
    }

    /// <summary>
    /// 单据数值的上下限（正负一亿，与其他单据检查类写的数相同）
    /// </summary>
    internal static class TGlobalMaxValue
    {
        /// <summary>
        /// Lower limit used by every CheckMaxMinValue call in CheckDetail.
        /// </summary>
        public const double tciMinValue = -100000000;
        public const double tciMaxValue = 100000000;
    }
}
