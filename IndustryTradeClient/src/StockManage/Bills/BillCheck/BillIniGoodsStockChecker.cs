/*
 * Validates the detail rows of an opening stock bill, collecting messages in FBatchErrorMsg
 * instead of stopping at the first problem. Each counted row is checked for numeric range, text
 * length and date validity, and the grid column caption names the field in each message. At least
 * one counted row is required. The two-argument constructor supplies the form and grid; the
 * one-argument constructor keeps the fresh instances made by the field initializers.
 */
using System;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.StockManage.Bills.BillCheck
{
    public class BillIniGoodsStockChecker : CommonClient.Bills.BillCheck.BillBaseChecker
    {
        public BillIniGoodsStockChecker(ClientCommonLibrary.Bills.Common.TBills ABills)
            : base(ABills)
        {
        }

        /// <summary>
        /// Field initializers run before either constructor body, so the two-argument constructor
        /// replaces these with the caller's form and its MainGrid.
        /// </summary>
        private XWGrid grid = new XWGrid();
        private BillIniGoodsStockForm form = new BillIniGoodsStockForm();

        public BillIniGoodsStockChecker(ClientCommonLibrary.Bills.Common.TBills ABills, BillIniGoodsStockForm form)
            : base(ABills)
        {
            this.form = form;
            grid = form.MainGrid;
        }

        protected override void CheckDetail()
        {
            // Base checks run first; the loop below only adds to the same batch of messages.
            base.CheckDetail();
            int validRows = 0;
            foreach (BillDetail tmpVar in FBillData.Details)
            {
                BillDetail bd = tmpVar;
                // Only rows with usedtype 1 and a non-blank ptypeid are checked and counted; all
                // other rows are skipped entirely.
                if (bd.usedtype != 1) continue;
                if (bd.ptypeid.Trim().Equals(string.Empty)) continue;

                CheckCustom3AndCustom4(grid as CMXWGrid, bd);
                // Each caption is found by mapping the bill field to its database column name and
                // looking that column up in the grid, so messages use the column as shown.
                // Quantities, price and total must lie between -100000000 and 100000000.
                CheckMaxMinValue(bd.qty, -100000000, 100000000, bd.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName).Caption);
                CheckMaxMinValue(bd.fzqty, -100000000, 100000000, bd.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.fzqty].szDataBaseName).Caption);
                CheckMaxMinValue(bd.fzqty2, -100000000, 100000000, bd.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.fzqty2].szDataBaseName).Caption);
                CheckMaxMinValue(bd.qtyother, -100000000, 100000000, bd.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.qtyother].szDataBaseName).Caption);
                CheckMaxMinValue(bd.price, -100000000, 100000000, bd.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.price].szDataBaseName).Caption);
                CheckMaxMinValue(bd.total, -100000000, 100000000, bd.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.total].szDataBaseName).Caption);

                // Text limits are 255 for the detail comment, 200 for the block number and 60 for
                // each of freedom01 to freedom10.
                CheckSpecialCharAndLength(bd.comment, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.detailcomment].szDataBaseName).Caption, bd.rowNo, 255);
                CheckSpecialCharAndLength(bd.blockno, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.blockno].szDataBaseName).Caption, bd.rowNo, 200);

                CheckSpecialCharAndLength(bd.freedom01, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom01].szDataBaseName).Caption, bd.rowNo, 60);
                CheckSpecialCharAndLength(bd.freedom02, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom02].szDataBaseName).Caption, bd.rowNo, 60);
                CheckSpecialCharAndLength(bd.freedom03, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom03].szDataBaseName).Caption, bd.rowNo, 60);
                CheckSpecialCharAndLength(bd.freedom04, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom04].szDataBaseName).Caption, bd.rowNo, 60);
                CheckSpecialCharAndLength(bd.freedom05, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom05].szDataBaseName).Caption, bd.rowNo, 60);
                CheckSpecialCharAndLength(bd.freedom06, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom06].szDataBaseName).Caption, bd.rowNo, 60);
                CheckSpecialCharAndLength(bd.freedom07, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom07].szDataBaseName).Caption, bd.rowNo, 60);
                CheckSpecialCharAndLength(bd.freedom08, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom08].szDataBaseName).Caption, bd.rowNo, 60);
                CheckSpecialCharAndLength(bd.freedom09, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom09].szDataBaseName).Caption, bd.rowNo, 60);
                CheckSpecialCharAndLength(bd.freedom10, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom10].szDataBaseName).Caption, bd.rowNo, 60);

                // freedom11 to freedom13 are checked as dates, and freedom14 to freedom16 against
                // the same numeric range as the quantities.
                CheckDate(bd.freedom11, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.dfreedom11].szDataBaseName).Caption, bd.rowNo);
                CheckDate(bd.freedom12, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.dfreedom12].szDataBaseName).Caption, bd.rowNo);
                CheckDate(bd.freedom13, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.dfreedom13].szDataBaseName).Caption, bd.rowNo);
                CheckMaxMinValue(bd.freedom14, -100000000, 100000000, bd.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.qfreedom14].szDataBaseName).Caption);
                CheckMaxMinValue(bd.freedom15, -100000000, 100000000, bd.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.qfreedom15].szDataBaseName).Caption);
                CheckMaxMinValue(bd.freedom16, -100000000, 100000000, bd.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.qfreedom16].szDataBaseName).Caption);

                // The price and zero-quantity rules are skipped while the process type is
                // ctGridLoad and applied for every other process type.
                if (base.BillProcessType != TBillProcessType.ctGridLoad)
                {
                    if (bd.price < 0)
                        FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[单价]不能为负数。", bd.rowNo));
                    // A row fails only when both total and quantity are within 0.00001 of zero;
                    // qty 0 with total 5 passes, as does qty 2 with total 0.
                    if (Math.Abs(bd.total) <= 0.00001 && Math.Abs(bd.qty) <= 0.00001)
                        FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[基本数量]不能为0。", bd.rowNo));
                }
                // A row is counted even if it produced messages above; only the two filters at the
                // top of the loop keep it out.
                validRows++;
            }
            // Reported once, when no row passed the usedtype and ptypeid filters.
            if (!(validRows > 0))
                FBatchErrorMsg.AddMsg("请至少录入一行数据。");
        }
    }
}
