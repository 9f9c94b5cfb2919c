/*
 * Validates the detail rows of a split expense allocation bill. CheckDetail runs the base checks,
 * then checks each usedtype 1 row that has an expense type for amount range and comment text,
 * labelling messages with captions from the main grid. Outside billManage mode a zero amount is
 * rejected. Messages collect in FBatchErrorMsg, plus one more when no row qualifies.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Bills;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using CommonClient.Bills.BillCheck;
using Grasp.IndustryTrade.Controls;

namespace IndustryTradeClient.StockManage.Bills.BillCheck
{
    public class BillSplitExpenseAllotChecker : BillBaseChecker
    {
        /// <summary>
        /// The main and other grids start as new XWGrids; the entry-time constructor replaces them
        /// with the form's grids.
        /// </summary>
        private XWGrid maingrid = new XWGrid();
        private XWGrid othergrid = new XWGrid();
        private BillSplitExpenseAllotForm form = new BillSplitExpenseAllotForm();
        /// <summary>
        /// 拆分单校验类(打单时使用)
        /// </summary>
        /// <param name="ABills">单据赋值类</param>
        public BillSplitExpenseAllotChecker(TBills ABills)
            : base(ABills)
        {

        }
        /// <summary>
        /// 拆分单校验类(录单时使用)
        /// </summary>
        /// <param name="ABills">单据赋值类</param>
        /// <param name="form"></param>
        public BillSplitExpenseAllotChecker(TBills ABills, BillSplitExpenseAllotForm form)
            : base(ABills)
        {
            this.form = form;
            maingrid = form.MainGrid;
            othergrid = form.OtherGrid;
        }

        /// <summary>
        /// 单据明细检查
        /// </summary>
        protected override void CheckDetail()
        {
            base.CheckDetail();
            int count = 0;
            // grid and list are chosen per row. Only the usedtype 1 branch sets them, to the main
            // grid and BillMainFields; every other row is skipped.
            XWGrid grid = new XWGrid();
            Dictionary<TBillColumnNumField, BillColumn> list = new Dictionary<TBillColumnNumField, BillColumn>();
            foreach (BillDetail det in FBillData.Details)
            {
                if (det.usedtype == 1)
                {
                    grid = maingrid;
                    list = FBills.BillMainFields;
                }
                else
                {
                    continue;
                }
                // Rows with a blank or whitespace expense type are treated as empty lines and are
                // not counted.
                if (det.feetypeid.Trim().Equals(string.Empty))
                    continue;//支出费用为空
                CheckMaxMinValue(det.total, -100000000, 100000000, det.rowNo, grid.FindColumn(list[TBillColumnNumField.total].szDataBaseName).Caption); //检查金额
                this.CheckSpecialCharAndLength(det.comment, grid.FindColumn(list[TBillColumnNumField.comment].szDataBaseName).Caption, det.rowNo, 255);//备注检查
                if (BillProcessType != TBillProcessType.billManage)
                {
                    // Math.Abs(x) <= 0 holds only for an amount of exactly zero, so an amount of
                    // 0.001 passes.
                    if (Math.Abs(det.total) <= 0)
                        FBatchErrorMsg.AddMsg(string.Format("第{0}行数据的[金额]不能为0。", det.rowNo));
                }
                count++;
            }

            // Reached with count 0 when no usedtype 1 row has an expense type.
            if (count <= 0)
                FBatchErrorMsg.AddMsg("请至少录入一行数据。");
        }
    }
}
