/*
 * Validates the detail rows of a purchase order or purchase stock-in bill. CheckDetail runs the
 * base checks first. Then, for each row in use that has a product id, it applies range, discount,
 * text-length and date checks, plus sign and zero rules on price and quantities, naming each field
 * by its grid column caption. Errors are appended to FBatchErrorMsg rather than thrown, so one
 * pass collects every problem. A bill with no qualifying rows gets a message asking for at least
 * one row.
 */
using System;
using ClientCommonLibrary.Bills.Common;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using CommonClient.Bills.BillCheck;
using Galbenia.Windows.Controls;


namespace IndustryTradeClient.BuyManage.Bills.BillCheck
{
    /// <summary>
    /// 采购订货/采购入库窗体检查类
    /// </summary>
    public class BillInstockChecker : BillBaseChecker
    {
        /// <summary>
        /// Grid whose column captions label the error messages; with the one-argument constructor
        /// this fresh, unconfigured grid is the one searched for columns.
        /// </summary>
        private Galbenia.Windows.Controls.XWGrid grid = new Galbenia.Windows.Controls.XWGrid();
        private BillInstockForm form = new BillInstockForm();

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ABills"></param>
        public BillInstockChecker(TBills ABills)
            : base(ABills)
        { 
        }

        /// <summary>
        /// 构造函数，带参数
        /// </summary>
        public BillInstockChecker(TBills ABills, BillInstockForm form)
            : base(ABills)
        {
            // Ties the checker to a live form so column lookups use the form's MainGrid instead of
            // the default grid.
            this.form = form;
            this.grid = form.MainGrid;
        }

        /// <summary>
        /// 表体明细字段错误检查
        /// </summary>
        protected override void CheckDetail()
        {
            // Base checks run first; the row checks below add to them.
            base.CheckDetail();
            
            // Counts rows that pass the usedtype and ptypeid filters; it stays 0 when Details is
            // empty.
            int ANum = 0; // 行数计数
            foreach (BillDetail wBillDetail in FBillData.Details)
            {
                // Only rows with usedtype 1 are checked or counted; others are skipped without any
                // message.
                if (wBillDetail.usedtype == 1)
                {
                    // A row whose ptypeid is blank or whitespace has no product chosen and is
                    // neither checked nor counted, so a bill made only of such rows gets the
                    // at-least-one-row message.
                    if (wBillDetail.ptypeid.Trim().Equals(string.Empty))
                    {
                        continue;
                    }

                    // 自定义项3、自定义项4自动检查
                    CheckCustom3AndCustom4(this.grid as CMXWGrid, wBillDetail);

                    // 非必填项检查
                    CheckMaxMinValue(wBillDetail.qty, -100000000, 100000000, wBillDetail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.NUMBER].szDataBaseName).Caption);
                    // Each check finds the grid column by the database name of the matching
                    // BillMainFields entry and uses that column's caption in its message.
                    // Quantities, price, totals and the numeric free fields all share the range
                    // -100000000 to 100000000.
                    CheckMaxMinValue(wBillDetail.fzqty, -100000000, 100000000, wBillDetail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.NUMBER2].szDataBaseName).Caption);
                    CheckMaxMinValue(wBillDetail.fzqty2, -100000000, 100000000, wBillDetail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.NUMBER_3].szDataBaseName).Caption);
                    CheckMaxMinValue(wBillDetail.qtyother, -100000000, 100000000, wBillDetail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.NUMBER_X].szDataBaseName).Caption);
                    CheckMaxMinValue(wBillDetail.price, -100000000, 100000000, wBillDetail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.PRICE].szDataBaseName).Caption);
                    CheckMaxMinValue(wBillDetail.total, -100000000, 100000000, wBillDetail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.TOTAL].szDataBaseName).Caption);
                    CheckMaxMinValue(wBillDetail.discountprice, -100000000, 100000000, wBillDetail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.DISCOUNTPRICE].szDataBaseName).Caption);
                    CheckMaxMinValue(wBillDetail.discounttotal, -100000000, 100000000, wBillDetail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.DISCOUNTTOTAL].szDataBaseName).Caption);
                    // Discount must lie between 0 and 10.
                    CheckDiscount(wBillDetail.discount, 0, 10, wBillDetail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.DISCOUNT].szDataBaseName).Caption);
                    // Text fields are checked for special characters and capped in length: comment
                    // at 255, block number at 200, and freedom01 to freedom10 at 60 each.
                    CheckSpecialCharAndLength(wBillDetail.comment, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.COMMENT].szDataBaseName).Caption, wBillDetail.rowNo, 255);
                    CheckSpecialCharAndLength(wBillDetail.blockno, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.BLOCK_NO].szDataBaseName).Caption, wBillDetail.rowNo, 200);
                    CheckSpecialCharAndLength(wBillDetail.freedom01, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FREEDOM_1].szDataBaseName).Caption, wBillDetail.rowNo, 60);
                    CheckSpecialCharAndLength(wBillDetail.freedom02, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FREEDOM_2].szDataBaseName).Caption, wBillDetail.rowNo, 60);
                    CheckSpecialCharAndLength(wBillDetail.freedom03, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FREEDOM_3].szDataBaseName).Caption, wBillDetail.rowNo, 60);
                    CheckSpecialCharAndLength(wBillDetail.freedom04, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FREEDOM_4].szDataBaseName).Caption, wBillDetail.rowNo, 60);
                    CheckSpecialCharAndLength(wBillDetail.freedom05, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FREEDOM_5].szDataBaseName).Caption, wBillDetail.rowNo, 60);
                    CheckSpecialCharAndLength(wBillDetail.freedom06, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FREEDOM_6].szDataBaseName).Caption, wBillDetail.rowNo, 60);
                    CheckSpecialCharAndLength(wBillDetail.freedom07, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FREEDOM_7].szDataBaseName).Caption, wBillDetail.rowNo, 60);
                    CheckSpecialCharAndLength(wBillDetail.freedom08, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FREEDOM_8].szDataBaseName).Caption, wBillDetail.rowNo, 60);
                    CheckSpecialCharAndLength(wBillDetail.freedom09, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FREEDOM_9].szDataBaseName).Caption, wBillDetail.rowNo, 60);
                    CheckSpecialCharAndLength(wBillDetail.freedom10, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FREEDOM_10].szDataBaseName).Caption, wBillDetail.rowNo, 60);
                    // freedom11 to freedom13 are checked as dates, while freedom14 to freedom16
                    // are numeric with the same range as quantities.
                    CheckDate(wBillDetail.freedom11, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FREEDOM_11].szDataBaseName).Caption, wBillDetail.rowNo);
                    CheckDate(wBillDetail.freedom12, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FREEDOM_12].szDataBaseName).Caption, wBillDetail.rowNo);
                    CheckDate(wBillDetail.freedom13, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FREEDOM_13].szDataBaseName).Caption, wBillDetail.rowNo);
                    CheckMaxMinValue(wBillDetail.freedom14, -100000000, 100000000, wBillDetail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FREEDOM_14].szDataBaseName).Caption);
                    CheckMaxMinValue(wBillDetail.freedom15, -100000000, 100000000, wBillDetail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FREEDOM_15].szDataBaseName).Caption);
                    CheckMaxMinValue(wBillDetail.freedom16, -100000000, 100000000, wBillDetail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FREEDOM_16].szDataBaseName).Caption);

                    // 非调换单据时检查单价、基本数量、副单位数量的有效性
                    if (this.BillProcessType != TBillProcessType.InterChange)
                    {
                        // These sign and zero rules are skipped for InterChange bills. Price must
                        // not be below zero, and unlike the quantity checks it is compared with no
                        // tolerance.
                        if (wBillDetail.price < 0)
                            this.FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[单价]不能为负数。", wBillDetail.rowNo));

                        // The -0.000000001 tolerance lets tiny rounding negatives through. For
                        // example, -0.0000000005 is not reported as negative, but the zero check
                        // below still catches it.
                        if (wBillDetail.qty <= -0.000000001)
                            this.FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[基本数量]不能为负数。", wBillDetail.rowNo));

                        // Quantities within 0.00001 of zero count as zero, e.g. 0.000005. Such a
                        // row is reported either way, with a gift-specific message when detailsign
                        // is non-zero.
                        if (Math.Abs(wBillDetail.qty) <= 0.00001)
                        {
                            if (wBillDetail.detailsign == 0)
                                this.FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[基本数量]不能为0。", wBillDetail.rowNo));
                            else
                                this.FBatchErrorMsg.AddMsg(string.Format("第{0}行存货【{1}】基本数量为0，不能设置为赠品。", wBillDetail.rowNo, wBillDetail.pfullname));
                        }

                        // The auxiliary quantity only gets the negative check, with the same
                        // tolerance; zero is allowed here.
                        if (wBillDetail.qtyother <= -0.000000001)
                            this.FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[副单位数量]不能为负数。", wBillDetail.rowNo));
                    }

                    // A row is counted whether or not it produced errors. If the count stays 0
                    // after the loop, a single message asking for at least one row is added.
                    ANum++;
                }
            }

            // 整张单据没有录入表身明细则系统提示!
            if (ANum <= 0)
                this.FBatchErrorMsg.AddMsg("请至少录入一行数据。");
            
        }
    }
}
