/*
 * Runs the save-time detail checks for a fund adjustment bill, adding every problem to
 * FBatchErrorMsg. It walks FBillData.Details and skips rows that are unused or have a blank
 * account id (atypeid). On each remaining row it checks the amount, the comment and free text
 * lengths, three free date fields and three free numeric fields. It names each field by the grid
 * column caption, found through the database names in FBills.BillMainFields. It then requires at
 * least one checked row. Unlike the expense checker, it adds no header check of its own.
 */
using System;

using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls;
using Galbenia.Windows.Common;
namespace IndustryTradeClient.CAManage.Bills.BillCheck
{
    /// <summary>
    /// 资金调账单保存检查类
    /// </summary>
    public class BillMoneyChangeChecker : CommonClient.Bills.BillCheck.BillBaseChecker
    {
        /// <summary>
        /// The two-argument constructor replaces this with the form's MainGrid; the detail messages
        /// take their field captions from its columns.
        /// </summary>
        private XWGrid grid = new XWGrid();

        /// <summary>
        /// Replaced by the form being saved in the two-argument constructor; only the grid taken
        /// from it is used here.
        /// </summary>
        private BillMoneyChangeForm form = new BillMoneyChangeForm();

        /// <summary>
        /// 初始化单据Checker的新实例
        /// </summary>
        public BillMoneyChangeChecker(TBills ABills)
            : base(ABills)
        {
        }

        public BillMoneyChangeChecker(TBills ABills, BillMoneyChangeForm form)
            : base(ABills)
        {
            this.form = form;
            grid = form.MainGrid;
        }

        protected override void CheckDetail()
        {
            base.CheckDetail();

            int RowDetailCount = 0;
            foreach (BillDetail tBillDetail in FBillData.Details)
            {
                // A row counts only if usedtype is 1 and its account id, after trimming, is not
                // empty.
                if (tBillDetail.usedtype != 1) continue;
                if (tBillDetail.atypeid.Trim().Equals(string.Empty)) continue;
                if (BillProcessType != TBillProcessType.Import)
                {
                    // A zero amount is rejected only outside import; imported rows still go
                    // through the range and text checks below.
                    if (tBillDetail.total == 0)
                        FBatchErrorMsg.AddMsg(string.Format("第{0}行数据的[金额]不能为0。", tBillDetail.rowNo));
                }

                // The amount must lie within -100000000 to 100000000.
                CheckMaxMinValue(tBillDetail.total, -100000000, 100000000,
                        tBillDetail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.total].szDataBaseName).Caption);

                // Comment up to 255 characters; the free text fields freedom01 to freedom10 below
                // allow 60 each, and all are also screened for special characters.
                CheckSpecialCharAndLength(tBillDetail.comment,
                    grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.comment].szDataBaseName).Caption, tBillDetail.rowNo, 255);

                CheckSpecialCharAndLength(tBillDetail.freedom01,
                    grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom01].szDataBaseName).Caption, tBillDetail.rowNo, 60);
                CheckSpecialCharAndLength(tBillDetail.freedom02,
                    grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom02].szDataBaseName).Caption, tBillDetail.rowNo, 60);
                CheckSpecialCharAndLength(tBillDetail.freedom03,
                    grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom03].szDataBaseName).Caption, tBillDetail.rowNo, 60);
                CheckSpecialCharAndLength(tBillDetail.freedom04,
                    grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom04].szDataBaseName).Caption, tBillDetail.rowNo, 60);
                CheckSpecialCharAndLength(tBillDetail.freedom05,
                    grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom05].szDataBaseName).Caption, tBillDetail.rowNo, 60);
                CheckSpecialCharAndLength(tBillDetail.freedom06,
                    grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom06].szDataBaseName).Caption, tBillDetail.rowNo, 60);
                CheckSpecialCharAndLength(tBillDetail.freedom07,
                    grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom07].szDataBaseName).Caption, tBillDetail.rowNo, 60);
                CheckSpecialCharAndLength(tBillDetail.freedom08,
                    grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom08].szDataBaseName).Caption, tBillDetail.rowNo, 60);
                CheckSpecialCharAndLength(tBillDetail.freedom09,
                    grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom09].szDataBaseName).Caption, tBillDetail.rowNo, 60);
                CheckSpecialCharAndLength(tBillDetail.freedom10,
                    grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom10].szDataBaseName).Caption, tBillDetail.rowNo, 60);

                // freedom11 to freedom13 are checked as dates.
                CheckDate(tBillDetail.freedom11,
                    grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom11].szDataBaseName).Caption, tBillDetail.rowNo);
                CheckDate(tBillDetail.freedom12,
                    grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom12].szDataBaseName).Caption, tBillDetail.rowNo);
                CheckDate(tBillDetail.freedom13,
                    grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom13].szDataBaseName).Caption, tBillDetail.rowNo);
                // freedom14 to freedom16 are numeric and get the same ±100000000 range as the
                // amount.
                CheckMaxMinValue(tBillDetail.freedom14, -100000000, 100000000,
                        tBillDetail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom14].szDataBaseName).Caption);
                CheckMaxMinValue(tBillDetail.freedom15, -100000000, 100000000,
                        tBillDetail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom15].szDataBaseName).Caption);
                CheckMaxMinValue(tBillDetail.freedom16, -100000000, 100000000,
                        tBillDetail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom16].szDataBaseName).Caption);
                // Only rows that passed both skip tests are counted.
                RowDetailCount += 1;
            }
            // Reported when every row was skipped or the bill has no details.
            if (RowDetailCount <= 0) FBatchErrorMsg.AddMsg("请至少录入一行数据。");
        }
    }
}
