/*
 * Validates an opening settlement bill, collecting every failure in FBatchErrorMsg instead of
 * stopping at the first. Bills of type 1 get only header checks, read from the form's amount and
 * settled-amount boxes, and skip all row checks. Other types check each used row that has a
 * ptypeid for sign, zero and settled-amount rules, then field lengths, dates and ranges. A
 * mixed-sign check and an empty-bill check follow the loop. The captions passed to the checks come
 * from the grid bound through the two-argument constructor.
 */
namespace IndustryTradeClient.CAManage.Bills.BillCheck {
    using System;
    using Galbenia.Windows.Controls;
    using ClientCommonLibrary.Bills.Common;
    using ClientCommonLibrary.Common;
    using Grasp.IndustryTrade.Controls;
    public class BillIniSettleChecker : CommonClient.Bills.BillCheck.BillBaseChecker {
        XWGrid grid = new XWGrid();
        /// <summary>
        /// This stays null with the single-argument constructor, which makes CheckTitle skip the
        /// header amount checks.
        /// </summary>
        BillIniSettleForm form = null;

        public BillIniSettleChecker(TBills ABills)
            : base(ABills) {
        }

        public BillIniSettleChecker(TBills ABills, BillIniSettleForm form)
            : base(ABills) {
            this.form = form;
            grid = form.MainGrid;
        }

        protected override void CheckTitle() {
            base.CheckTitle();
            if (FBillData.billtype == 1 && form != null) {
                // Three rules apply: the amount is not zero (within 1e-07), it has the same sign
                // as the settled amount, and its absolute value is at least the settled amount's.
                // The last rule is skipped when the signs differ. So a total of 100 with settled
                // -30 gives only the sign message, while 50 with settled 80 fails the last rule.
                double total = Func.StringToTotal(form.edtTotal.Text), settleTotal = Func.StringToTotal(form.edtSettleTotal.Text);
                if (Math.Abs(total) <= 1e-07)
                    FBatchErrorMsg.AddMsg("“金额”不能为空或0，请重新输入。");
                if ((total * settleTotal < 0))
                    FBatchErrorMsg.AddMsg("“金额”与“已结算额”必须同号（同为正数或者同为负数）。");
                if (total * settleTotal >= 0 && Math.Abs(total) < Math.Abs(settleTotal))
                    FBatchErrorMsg.AddMsg("“金额”（绝对值）必须大于等于“已结算额”。");
            }
        }

        protected override void CheckDetail() {
            // Type 1 returns before base.CheckDetail, so neither the base row checks nor the ones
            // below run for it.
            if (FBillData.billtype == 1)
                return;

            base.CheckDetail();
            int rowCount = 0;
            bool plusFlag = false;
            bool negaFlag = false;
            foreach (BillDetail detail in FBillData.Details) {
                // Rows not in use or without a ptypeid are skipped and not counted in rowCount.
                if (detail.usedtype != 1)
                    continue;
                if (detail.ptypeid.Trim().Equals(string.Empty))
                    continue;
                base.CheckCustom3AndCustom4(grid as Grasp.IndustryTrade.Controls.CMControls.CMXWGrid, detail);

                // Financial adjustment bills skip the price, zero, settled-amount and sign rules,
                // and their rows never set plusFlag or negaFlag.
                if (this.BillProcessType != TBillProcessType.FinanceAdjust) {
                    if (detail.price < 0)
                        FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[单价]不能为负数。", detail.rowNo));
                    if (detail.total == 0)
                        FBatchErrorMsg.AddMsg(string.Format("第{0}行数据的[金额]不能为0。", detail.rowNo));
                    if (Math.Abs(detail.total) < Math.Abs(detail.settletotal))
                        FBatchErrorMsg.AddMsg(string.Format("第{0}行存货金额（绝对值）必须大于等于已结算额。", detail.rowNo));
                    // The strict comparisons let a settled amount of 0 pass with any nonzero
                    // total.
                    if ((detail.total > 0 && detail.settletotal < 0) || (detail.total < 0 && detail.settletotal > 0))
                        FBatchErrorMsg.AddMsg(string.Format("第{0}行存货金额与已结算额必须同号（同为正数或者同为负数）。", detail.rowNo));
                    // A zero total sets neither flag. The flags feed the bill-wide same-sign check
                    // after the loop: rows of 10 and -5 add one bill-level message besides any
                    // per-row ones.
                    if (detail.total > 0) plusFlag = true; else if (detail.total < 0) negaFlag = true;
                }

                // Every counted row, adjustment or not, gets the range, length and date checks.
                // Total and freedom14 to 16 must lie within ±100000000. Comment may reach length
                // 255, blockno 200 and freedom01 to 10 length 60, and freedom11 to 13 are checked
                // as dates. Captions are found in grid by each field's database name.
                CheckMaxMinValue(detail.total, -100000000, 100000000, detail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.tpTotal].szDataBaseName).Caption);
                CheckSpecialCharAndLength(detail.comment, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.tpComment].szDataBaseName).Caption, detail.rowNo, 255);
                CheckSpecialCharAndLength(detail.blockno, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.tpBlockNo].szDataBaseName).Caption, detail.rowNo, 200);
                //  自定义项
                CheckSpecialCharAndLength(detail.freedom01, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.tpFreedom01].szDataBaseName).Caption, detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom02, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.tpFreedom02].szDataBaseName).Caption, detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom03, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.tpFreedom03].szDataBaseName).Caption, detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom04, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.tpFreedom04].szDataBaseName).Caption, detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom05, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.tpFreedom05].szDataBaseName).Caption, detail.rowNo, 60);

                CheckSpecialCharAndLength(detail.freedom06, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.tpFreedom06].szDataBaseName).Caption, detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom07, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.tpFreedom07].szDataBaseName).Caption, detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom08, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.tpFreedom08].szDataBaseName).Caption, detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom09, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.tpFreedom09].szDataBaseName).Caption, detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom10, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.tpFreedom10].szDataBaseName).Caption, detail.rowNo, 60);

                CheckDate(detail.freedom11, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.tpFreedom11].szDataBaseName).Caption, detail.rowNo);
                CheckDate(detail.freedom12, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.tpFreedom12].szDataBaseName).Caption, detail.rowNo);
                CheckDate(detail.freedom13, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.tpFreedom13].szDataBaseName).Caption, detail.rowNo);

                CheckMaxMinValue(detail.freedom14, -100000000, 100000000, detail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.tpFreedom14].szDataBaseName).Caption);
                CheckMaxMinValue(detail.freedom15, -100000000, 100000000, detail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.tpFreedom15].szDataBaseName).Caption);
                CheckMaxMinValue(detail.freedom16, -100000000, 100000000, detail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.tpFreedom16].szDataBaseName).Caption);

                // rowCount counts only rows that passed the skip filters, so a bill with none of
                // them gets the at-least-one-row message.
                rowCount += 1;
            }
            if (negaFlag && plusFlag)
                FBatchErrorMsg.AddMsg("所有存货的金额必须同号（同为正数或者同为负数）。");
            if (rowCount <= 0)
                FBatchErrorMsg.AddMsg("请至少录入一行数据。");
        }

    }
}
