/*
 * Validates a transfer bill before it is saved, adding each problem to FBatchErrorMsg instead of
 * stopping at the first. CheckTitle rejects the same value in ktypeid and ktypeid2. CheckDetail
 * skips rows that are not in use or have no stock item. It checks numeric ranges, text characters
 * and lengths, and date fields, and for bills that are not red-word reversals it also checks signs
 * and zero amounts. Column captions for the messages come from the bound grid, and a bill with no
 * checked row gets an error.
 */
using System;
using ClientCommonLibrary.Bills.Common;
using Carpa.Collections;
using CommonClient.Bills.BillCheck;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls;
using Galbenia.Windows.Controls.Extensions;
using CommonClient.Bills;
using ClientCommonLibrary;

namespace IndustryTradeClient.StockManage.Bills.BillCheck
{
	/// <summary>
	/// 调拨单 检测器
	/// </summary>
    public class BillAllotChecker : BillBaseChecker
    {
        /// <summary>
        /// These defaults apply when the single-argument constructor is used; the two-argument one
        /// replaces both.
        /// </summary>
        private XWGrid grid = new XWGrid();
        private BillAllotForm form = new BillAllotForm();
        public BillAllotChecker(TBills ABills)
            : base(ABills)
        {

        }

        public BillAllotChecker(TBills ABills, BillAllotForm form)
            : base(ABills)
        {
            this.form = form;
            // Captions in the error messages come from the columns of the form's main grid.
            grid = this.form.MainGrid;
        }

        protected override void CheckTitle()
        {
            base.CheckTitle();
            // The error is added only when the two store ids are equal and not empty, and it names
            // both fields by their edit labels.
            if (this.FBillData.ktypeid.Equals(this.FBillData.ktypeid2) && !string.IsNullOrEmpty(this.FBillData.ktypeid) && this.form!=null)
            FBatchErrorMsg.AddMsg(string.Format("【{0}】和【{1}】不能相同，请重新选择。", this.form.edtKType.Label.Trim(), this.form.edtKType2.Label.Trim()));
        }

        protected override void CheckDetail()
        {
            base.CheckDetail();

            // Counts only the rows that pass both skip tests below.
            int i = 0;
            foreach (BillDetail det in this.FBillData.Details)
            {
                // Only rows with usedtype 1 are checked and counted.
                if (det.usedtype != 1) continue;
                // Rows whose ptypeid is blank after trimming are skipped and not counted.
                if (det.ptypeid.Trim().Equals(string.Empty))
                {
                    continue;
                }

                // The grid is passed as CMXWGrid, so this check depends on the form's grid being
                // that type.
                base.CheckCustom3AndCustom4(grid as Grasp.IndustryTrade.Controls.CMControls.CMXWGrid, det);
                //检测指定字段值大小范围
                CheckMaxMinValue(det.qty, -1e8, 1e8, det.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bQty].szDataBaseName).Caption);
                // Each quantity, price and total must lie between -1e8 and 1e8, and the error
                // names the column found through the field's database name.
                CheckMaxMinValue(det.fzqty, -1e8, 1e8, det.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bfzSL].szDataBaseName).Caption);
                CheckMaxMinValue(det.fzqty2, -1e8, 1e8, det.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bFzSl2].szDataBaseName).Caption);
                CheckMaxMinValue(det.qtyother, -1e8, 1e8, det.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bqtyOhter].szDataBaseName).Caption);
                CheckMaxMinValue(det.price, -1e8, 1e8, det.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bPrice].szDataBaseName).Caption);
                CheckMaxMinValue(det.total, -1e8, 1e8, det.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bTotal].szDataBaseName).Caption);

                //检测指定字段是否含有不能输入的特殊字符
                CheckSpecialCharAndLength(det.comment, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcomment].szDataBaseName).Caption, det.rowNo, 255);
                // Length limits: comment 255, block number 200, and freedom01 to freedom10 60
                // each.
                CheckSpecialCharAndLength(det.blockno, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bBlockNo].szDataBaseName).Caption, det.rowNo, 200);
                CheckSpecialCharAndLength(det.freedom01, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bfreedom01].szDataBaseName).Caption, det.rowNo, 60);
                CheckSpecialCharAndLength(det.freedom02, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bfreedom02].szDataBaseName).Caption, det.rowNo, 60);
                CheckSpecialCharAndLength(det.freedom03, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bfreedom03].szDataBaseName).Caption, det.rowNo, 60);
                CheckSpecialCharAndLength(det.freedom04, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bfreedom04].szDataBaseName).Caption, det.rowNo, 60);
                CheckSpecialCharAndLength(det.freedom05, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bfreedom05].szDataBaseName).Caption, det.rowNo, 60);
                CheckSpecialCharAndLength(det.freedom06, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bfreedom06].szDataBaseName).Caption, det.rowNo, 60);
                CheckSpecialCharAndLength(det.freedom07, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bfreedom07].szDataBaseName).Caption, det.rowNo, 60);
                CheckSpecialCharAndLength(det.freedom08, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bfreedom08].szDataBaseName).Caption, det.rowNo, 60);
                CheckSpecialCharAndLength(det.freedom09, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bfreedom09].szDataBaseName).Caption, det.rowNo, 60);
                CheckSpecialCharAndLength(det.freedom10, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bfreedom10].szDataBaseName).Caption, det.rowNo, 60);

                //检测指定字段是否含有不能的日期格式
                CheckDate(det.freedom11, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.Freedom11].szDataBaseName).Caption, det.rowNo);
                // freedom11 to freedom13 are checked as dates.
                CheckDate(det.freedom12, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.Freedom12].szDataBaseName).Caption, det.rowNo);
                CheckDate(det.freedom13, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.Freedom13].szDataBaseName).Caption, det.rowNo);

                //检测指定字段值大小范围
                CheckMaxMinValue(det.freedom14, -1e8, 1e8, det.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.Freedom14].szDataBaseName).Caption);
                // freedom14 to freedom16 get the same ±1e8 range as the quantities.
                CheckMaxMinValue(det.freedom15, -1e8, 1e8, det.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.Freedom15].szDataBaseName).Caption);
                CheckMaxMinValue(det.freedom16, -1e8, 1e8, det.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.Freedom16].szDataBaseName).Caption);


                //红冲单
                if (this.BillProcessType != TBillProcessType.RedWord)
                {
                    // Red-word bills skip these sign rules. Quantity counts as negative at
                    // -0.000000001 or below and as zero within 0.00001, so a qty of 0.000005 is
                    // reported as zero.
                    if (det.qty <= -0.000000001) FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[基本数量]不能为负数。", det.rowNo));
                    if (Math.Abs(det.qty) <= 0.00001) FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[基本数量]不能为0。", det.rowNo));
                    if (det.qtyother <= -0.000000001) FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[副单位数量]不能为负数。", det.rowNo));
                    // A negative price is an error only when appoint is 1.
                    if (this.FBillData.appoint == 1 && det.price < 0) FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[单价]不能为负数。", det.rowNo));
                }
                // Counted only after all checks, so a row with errors still counts as entered.
                i++;
            }
            // Runs after the loop, so a bill whose rows were all skipped gets this error.
            if (!(i > 0)) FBatchErrorMsg.AddMsg("请至少录入一行数据。");
        }
    }
}
