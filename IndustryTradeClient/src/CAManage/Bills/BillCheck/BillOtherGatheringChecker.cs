/*
 * Validates the detail rows of an other-gathering bill, adding each failure to FBatchErrorMsg
 * rather than stopping. After the base detail checks, each used row with an atypeid must have a
 * nonzero amount unless the bill is a financial adjustment. Every such row then gets length, date
 * and range checks, using captions found in the grid from the form constructor. A bill with no
 * such rows gets a message of its own.
 */
namespace IndustryTradeClient.CAManage.Bills.BillCheck {
    using System;
    using Galbenia.Windows.Controls;
    using ClientCommonLibrary.Bills.Common;
    using Grasp.IndustryTrade.Controls;
    public class BillOtherGatheringChecker : CommonClient.Bills.BillCheck.BillBaseChecker {
        /// <summary>
        /// Both fields start as fresh instances and are replaced only by the two-argument
        /// constructor, whose form supplies MainGrid for the caption lookups.
        /// </summary>
        XWGrid grid = new XWGrid();
        BillOtherGatheringForm form = new BillOtherGatheringForm();

        public BillOtherGatheringChecker(TBills ABills)
            : base(ABills) {
        }

        public BillOtherGatheringChecker(TBills ABills, BillOtherGatheringForm form)
            : base(ABills) {
            this.form = form;
            grid = form.MainGrid;
        }

        protected override void CheckDetail() {
            base.CheckDetail();
            int rowCount = 0;
            foreach (BillDetail detail in FBillData.Details) {
                // Rows not in use or without an atypeid are skipped and not counted in rowCount.
                if (detail.usedtype != 1)
                    continue;
                if (detail.atypeid.Trim().Equals(string.Empty))
                    continue;

                // Financial adjustment bills may keep a zero amount. No sign, price or
                // settled-amount rules apply in this checker, unlike the opening settlement
                // checker.
                if (this.BillProcessType != TBillProcessType.FinanceAdjust) {
                    if (detail.total == 0)
                        FBatchErrorMsg.AddMsg(string.Format("第{0}行数据的[金额]不能为0。", detail.rowNo));
                }

                // Limits for every counted row: total and freedom14 to 16 within ±100000000,
                // comment up to length 255, freedom01 to 10 up to length 60, and freedom11 to 13
                // checked as dates. Unlike the opening settlement checker, blockno is not checked.
                CheckMaxMinValue(detail.total, -100000000, 100000000, detail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.tpTotal].szDataBaseName).Caption);
                CheckSpecialCharAndLength(detail.comment, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.tpComment].szDataBaseName).Caption, detail.rowNo, 255);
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

                // Only rows that passed the filters are counted, so a bill whose rows are all
                // unused or lack an atypeid gets the at-least-one-row message.
                rowCount += 1;
            }
            if (rowCount <= 0)
                FBatchErrorMsg.AddMsg("请至少录入一行数据。");
        }

    }
}
