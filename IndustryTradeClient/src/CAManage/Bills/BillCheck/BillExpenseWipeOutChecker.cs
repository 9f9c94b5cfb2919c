/*
 * Runs the save-time checks for an expense bill, adding every problem to FBatchErrorMsg so that
 * all problems are reported together. The header check requires the refund/supplement account
 * whenever the account total is non-zero, except during import. The detail check walks
 * FBillData.Details, skips unused or empty rows and validates the total and text fields of the
 * rest. It names fields by the grid column captions, found through the database names in
 * FBills.BillMainFields. It then requires at least one checked row.
 */
using System;

using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls;
using Galbenia.Windows.Common;
using GrWei = Grasp.IndustryTrade.Controls;
namespace IndustryTradeClient.CAManage.Bills.BillCheck
{
    /// <summary>
    /// 费用单据保存检查类
    /// </summary>
    public class BillExpenseWipeOutChecker : CommonClient.Bills.BillCheck.BillBaseChecker
    {
        /// <summary>
        /// The two-argument constructor replaces this with the form's MainGrid; detail messages
        /// take their field captions from this grid's columns.
        /// </summary>
        private XWGrid grid = new XWGrid();

        /// <summary>
        /// Read by CheckTitle for the account total and the account value; the two-argument
        /// constructor replaces it with the form being saved.
        /// </summary>
        private BillExpenseWipeOutForm form = new BillExpenseWipeOutForm();

        /// <summary>
        /// 初始化单据Checker的新实例
        /// </summary>
        public BillExpenseWipeOutChecker(TBills ABills)
            : base(ABills)
        {
        }

        public BillExpenseWipeOutChecker(TBills ABills, BillExpenseWipeOutForm form)
            : base(ABills)
        {
            this.form = form;
            grid = form.MainGrid;
        }

        protected override void CheckTitle()
        {
            base.CheckTitle();
            // The account rule is skipped for imported bills.
            if ((this.BillProcessType != TBillProcessType.Import) && form != null)
            {
                // Totals within 0.0000001 of zero count as zero: "0.00000005" needs no account,
                // while "-5" or "5" does.
                if (Math.Abs(form.edtAccountTotal.Text.ToDouble()) >= 0.0000001)
                {
                    // Convert.ToString turns a null value into an empty string, so an unset
                    // account is also reported.
                    if (string.IsNullOrEmpty(Convert.ToString(form.edtAccount.Value)))
                        FBatchErrorMsg.AddMsg("“退补账户”不能为空，请重新输入。");
                }
            }
        }

        protected override void CheckDetail()
        {
            base.CheckDetail();
            int RowDetailCount = 0;
            foreach (BillDetail tBillDetail in FBillData.Details)
            {
                // Only rows with usedtype 1 and a positive orec are checked and counted; all other
                // rows are skipped.
                if (tBillDetail.usedtype != 1) continue;
                if (tBillDetail.orec <= 0) continue;
                if (this.BillProcessType != TBillProcessType.Import)
                {
                    // A zero amount is an error only outside import; the range and text checks
                    // below still run for imported rows.
                    if (tBillDetail.total == 0)
                        FBatchErrorMsg.AddMsg(string.Format("第{0}行数据的[金额]不能为0。", tBillDetail.rowNo));
                }

                // The amount must lie within -100000000 to 100000000; the message names the field
                // by its grid caption.
                CheckMaxMinValue(tBillDetail.total, -100000000, 100000000,
                        tBillDetail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.total].szDataBaseName).Caption);

                // The comment may hold up to 255 characters; CheckSpecialCharAndLength also
                // screens it for special characters.
                CheckSpecialCharAndLength(tBillDetail.comment,
                    grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.comment].szDataBaseName).Caption, tBillDetail.rowNo, 255);

                // The ten free text fields freedom01 to freedom10 each allow 60 characters.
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
                // Only rows that passed both skip tests are counted.
                RowDetailCount += 1;
            }
            // Reported when every row was skipped or the bill has no details.
            if (RowDetailCount <= 0) FBatchErrorMsg.AddMsg("请至少录入一行数据。");
        }
    }
}
