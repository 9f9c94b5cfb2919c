/*
 * Validates the detail rows of a buy-back bill before it is accepted, adding a message to
 * FBatchErrorMsg for each problem instead of stopping at the first one. After the base detail
 * checks run, each row with usedtype 1 and a product id runs through a style/colour check, numeric
 * range checks, discount and tax-rate checks, text length checks and date checks. Unless the
 * bill's process type is UnDefFormula, it also checks price and base quantity, with separate rules
 * for rows that carry a sourcedlyorder value. Column captions for the checks come from the grid,
 * so the form-based constructor is the one that connects the checker to the on-screen grid.
 */
using System;
using System.Windows.Controls;

using CommonClient.Bills.BillCheck;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary.Bills.Common;
using Grasp.IndustryTrade.Controls;
namespace IndustryTradeClient.BuyManage.Bills.BillCheck
{
    public class BillBuyBackChecker: BillBaseChecker
	{
        /// <summary>
        /// Placeholder grid and form. The two-argument constructor replaces them, and every caption
        /// lookup in CheckDetail goes through this grid.
        /// </summary>
        XWGrid grid = new XWGrid();
        BillBuyBackForm form = new BillBuyBackForm();

        public BillBuyBackChecker(TBills ABills) :
       	    base(ABills)
        {
        }

        /// <summary>
        /// Points the checker at the live form and its MainGrid. The captions passed to each check
        /// are then the ones the user sees on screen.
        /// </summary>
        public BillBuyBackChecker(TBills ABills, BillBuyBackForm form) :
       	    base(ABills)
        {
            this.form = form;
            this.grid = form.MainGrid;
        }

        /// <summary>
        /// Runs the base checks first, then walks FBillData.Details in order. Problems are only
        /// added to FBatchErrorMsg, so one row can produce several messages and later rows are
        /// still checked.
        /// </summary>
        protected override void CheckDetail()
        {
            base.CheckDetail();
            int invCount = 0;
            foreach (BillDetail bd in this.FBillData.Details)
            {
                // Rows whose usedtype is not 1, and rows with a blank product id (treated as empty
                // lines), are skipped entirely and do not count toward invCount.
                if (bd.usedtype != 1)
                    continue;
                //空行判断
                if (bd.ptypeid.Trim().Equals(string.Empty))
                    continue;

                //增加风格颜色检测
                this.CheckCustom3AndCustom4(this.grid as CMXWGrid, bd);



                // Each column is found by the database field name stored in FBills.BillMainFields
                // for that column number, and its caption is passed as the label. Quantities,
                // prices, totals and tax amounts all share the bounds -100000000 to 100000000.
                this.CheckMaxMinValue(bd.qty, -100000000, 100000000, bd.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.c20].szDataBaseName).Caption);
                this.CheckMaxMinValue(bd.fzqty, -100000000, 100000000, bd.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.c21].szDataBaseName).Caption);
                this.CheckMaxMinValue(bd.fzqty2, -100000000, 100000000, bd.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.c133].szDataBaseName).Caption);
                this.CheckMaxMinValue(bd.qtyother, -100000000, 100000000, bd.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.c46].szDataBaseName).Caption);
                this.CheckMaxMinValue(bd.price, -100000000, 100000000, bd.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.c23].szDataBaseName).Caption);
                this.CheckMaxMinValue(bd.total, -100000000, 100000000, bd.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.c24].szDataBaseName).Caption);
                this.CheckMaxMinValue(bd.discountprice, -100000000, 100000000, bd.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.c26].szDataBaseName).Caption);
                this.CheckMaxMinValue(bd.discounttotal, -100000000, 100000000, bd.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.c27].szDataBaseName).Caption);
                this.CheckMaxMinValue(bd.taxprice, -100000000, 100000000, bd.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.c29].szDataBaseName).Caption);
                this.CheckMaxMinValue(bd.taxtotal, -100000000, 100000000, bd.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.c30].szDataBaseName).Caption);
                this.CheckMaxMinValue(bd.tax_total, -100000000, 100000000, bd.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.c31].szDataBaseName).Caption);
                // Discount is checked against 0.0 to 10. The tax-rate lower bound of -0.000000001
                // sits just below zero, so an exact 0 rate stays inside the range.
                this.CheckDiscount(bd.discount, 0.0, 10, bd.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.c25].szDataBaseName).Caption);
                this.CheckTaxRate(bd.tax, -0.000000001, 100, bd.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.c28].szDataBaseName).Caption);

                this.CheckSpecialCharAndLength(bd.comment, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.c34].szDataBaseName).Caption, bd.rowNo, 255);
                this.CheckSpecialCharAndLength(bd.blockno, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.c35].szDataBaseName).Caption, bd.rowNo, 200);
                this.CheckSpecialCharAndLength(bd.freedom01, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.c41].szDataBaseName).Caption, bd.rowNo, 60);
                this.CheckSpecialCharAndLength(bd.freedom02, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.c42].szDataBaseName).Caption, bd.rowNo, 60);
                this.CheckSpecialCharAndLength(bd.freedom03, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.c43].szDataBaseName).Caption, bd.rowNo, 60);
                this.CheckSpecialCharAndLength(bd.freedom04, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.c44].szDataBaseName).Caption, bd.rowNo, 60);
                this.CheckSpecialCharAndLength(bd.freedom05, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.c45].szDataBaseName).Caption, bd.rowNo, 60);
                this.CheckSpecialCharAndLength(bd.freedom06, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.c80].szDataBaseName).Caption, bd.rowNo, 60);
                this.CheckSpecialCharAndLength(bd.freedom07, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.c81].szDataBaseName).Caption, bd.rowNo, 60);
                this.CheckSpecialCharAndLength(bd.freedom08, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.c82].szDataBaseName).Caption, bd.rowNo, 60);
                this.CheckSpecialCharAndLength(bd.freedom09, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.c83].szDataBaseName).Caption, bd.rowNo, 60);
                this.CheckSpecialCharAndLength(bd.freedom10, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.c84].szDataBaseName).Caption, bd.rowNo, 60);
                this.CheckDate(bd.freedom11, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.c111].szDataBaseName).Caption, bd.rowNo);
                this.CheckDate(bd.freedom12, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.c112].szDataBaseName).Caption, bd.rowNo);
                this.CheckDate(bd.freedom13, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.c113].szDataBaseName).Caption, bd.rowNo);
                this.CheckMaxMinValue(bd.freedom14, -100000000, 100000000, bd.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.c114].szDataBaseName).Caption);
                this.CheckMaxMinValue(bd.freedom15, -100000000, 100000000, bd.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.c115].szDataBaseName).Caption);
                this.CheckMaxMinValue(bd.freedom16, -100000000, 100000000, bd.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.c116].szDataBaseName).Caption);
                // For UnDefFormula bills the price and quantity rules below are skipped, but the
                // row is still counted.
                if (this.BillProcessType != TBillProcessType.UnDefFormula)
                {
                    // 进价
                    if (bd.price < 0.0)
                        this.FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[单价]不能为负数。", bd.rowNo));

                    // 基数量
                    if (Math.Abs(bd.sourcedlyorder) > 0)
                    {
                        // For a row with a non-zero sourcedlyorder, the two quantity tests cannot
                        // both fire. For example, qty -2 gives Abs 2, which is above 0, so only
                        // the negative message is added, while qty 0 gives only the zero message.
                        if (Math.Abs(bd.qty) <= 0)
                            this.FBatchErrorMsg.AddMsg(string.Format("第{0}行存货为选单数据，基本数量不能为0。", bd.rowNo));
                        if (bd.qty < 0.0)
                            this.FBatchErrorMsg.AddMsg(string.Format("第{0}行存货为选单数据，基本数量不能为负数。", bd.rowNo));
                    }
                    // For a row with no sourcedlyorder, the zero case needs tax_total, total and
                    // qty all within 0.00001 of zero, so a row with qty 0 and total 5 passes.
                    // detailsign 0 gives the plain zero-quantity message. Any other detailsign
                    // gives the message saying a zero-quantity row cannot be set as a free gift,
                    // and that message includes the product's full name.
                    if (Math.Abs(bd.sourcedlyorder) == 0 && Math.Abs(bd.tax_total) <= 0.00001 && Math.Abs(bd.total) <= 0.00001 && Math.Abs(bd.qty) <= 0.00001)
                    {
                        if (bd.detailsign == 0)
                            this.FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[基本数量]不能为0。", bd.rowNo));
                        else
                            this.FBatchErrorMsg.AddMsg(string.Format("第{0}行存货【{1}】基本数量为0，不能设置为赠品。",bd.rowNo,bd.pfullname));
                    }

                }
                // Counts only rows that got past both skip tests. If no row qualifies, one extra
                // message asks for at least one row of data.
                invCount++;
            }
            if (invCount <= 0)
                this.FBatchErrorMsg.AddMsg("请至少录入一行数据。");
        }
	}
}
