/*
 * Validates a sales bill before it is saved by extending the shared bill checker. The header check
 * adds one rule about the rounding-off amount, and the detail check walks the bill's rows, running
 * range, length, date and business-rule checks on each. Errors go into the inherited
 * FBatchErrorMsg and questions needing user confirmation into FBatchConfirmMsg. Both overrides run
 * the base check first and then add their own messages. Column captions used in messages are
 * looked up on the grid, which the two-argument constructor takes from the form's MainGrid.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ClientCommonLibrary.Bills.Common;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls;
using ClientCommonLibrary;
using CommonClient.Bills.BillCheck;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls.CMControls;

namespace  IndustryTradeClient.SaleManage.Bills.BillCheck
{
    public class BillSaleChecker : BillBaseChecker
    {
        /// <summary>
        /// Grid used only to resolve column captions for detail messages; the two-argument
        /// constructor replaces it with the form's MainGrid, otherwise it stays a freshly created
        /// grid.
        /// </summary>
        XWGrid grid = new XWGrid();
        /// <summary>
        /// Form whose header controls CheckTitle reads; the two-argument constructor replaces this
        /// instance with the given form.
        /// </summary>
        BillSaleForm form = new BillSaleForm();

        /// <summary>
        /// Leaves grid and form as the instances created by the field initializers, so captions and
        /// header values come from those rather than from an open form.
        /// </summary>
        public BillSaleChecker(TBills ABills)
            : base(ABills)
        {
        }
        /// <summary>
        /// 带主控件构造
        /// </summary>
        /// <param name="ABills"></param>
        public BillSaleChecker(TBills ABills, BillSaleForm form)
            : base(ABills)
        {
            // Every caption in detail messages is found through this grid by database field name,
            // so it has to be the grid that shows the bill's columns.
            this.grid = form.MainGrid;
            this.form = form;
        }

        /// <summary>
        /// 校验表头
        /// </summary>
        protected override void CheckTitle()
        {
            // Base header checks run first, so their messages come before the one added here.
            base.CheckTitle();
            // The rounding-off rule is skipped entirely when BillProcessType is update.
            if (base.BillProcessType != TBillProcessType.update && form != null)
            {
                // The rounding-off total counts as set only when its magnitude is at least 1e-7;
                // for example 0.5 or -0.5 requires a type, while 0 does not.
                if (Math.Abs(AppUtils.ToDouble(form.edtRasureTotal.Text)) >= 1e-7)
                {
                    // An empty Value text means no rounding-off type was chosen, which is an error
                    // whenever a nonzero rounding-off total exists.
                    if (string.IsNullOrEmpty(form.edtOType.Value.ToString()))
                    {
                        FBatchErrorMsg.AddMsg("“抹零类型”不能为空，请重新输入。");
                    }
                }
            }
        }

        /// <summary>
        /// 校验表身
        /// </summary>
        protected override void CheckDetail()
        {
            // Base detail checks run before the per-row checks below.
            base.CheckDetail();

            // Counts rows that pass both filters below; a count of zero at the end means the bill
            // has no goods row and gets the "enter at least one row" error.
            int ACount = 0;
            foreach (BillDetail d in FBillData.Details)
            {
                // Rows of any other use type are neither checked nor counted.
                if (d.usedtype != (int)TBillDetailUseType.IncludeInReportList)
                {
                    continue;
                }
                // Rows whose goods id is blank or only whitespace are skipped and not counted, so
                // a bill made only of such rows fails the final count check.
                if (d.ptypeid.Trim().Equals(String.Empty))
                {    //标准行模式下的检查,标准行模式下没有存货的行,根据前面定义的检查类,会自动检查完成
                    continue;
                }

                #region 自定义项10个的特别检查方法,所有单据都要调用

                // Custom fields 3 and 4 get a dedicated base check, given the grid viewed as a
                // CMXWGrid.
                CheckCustom3AndCustom4(this.grid as CMXWGrid, d);

                #endregion

                #region 数量等最大值最小值检查

                // Each quantity and amount must lie within plus or minus 1e8; the message names
                // the column by the caption found on the grid for that field's database name in
                // BillMainFields.
                base.CheckMaxMinValue(d.qty, -1e8, 1e8, d.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.INumQty].szDataBaseName).Caption);
                base.CheckMaxMinValue(d.fzqty, -1e8, 1e8, d.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.INumFzQty].szDataBaseName).Caption);
                base.CheckMaxMinValue(d.fzqty2, -1e8, 1e8, d.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.INumFzQty2].szDataBaseName).Caption);
                base.CheckMaxMinValue(d.qtyother, -1e8, 1e8, d.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.INumQtyOther].szDataBaseName).Caption);
                base.CheckMaxMinValue(d.price, -1e8, 1e8, d.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.INumPrice].szDataBaseName).Caption);
                base.CheckMaxMinValue(d.total, -1e8, 1e8, d.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.INumTotal].szDataBaseName).Caption);
                base.CheckMaxMinValue(d.discountprice, -1e8, 1e8, d.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.INumDiscountPrice].szDataBaseName).Caption);
                base.CheckMaxMinValue(d.discounttotal, -1e8, 1e8, d.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.INumDiscountTotal].szDataBaseName).Caption);
                base.CheckMaxMinValue(d.taxprice, -1e8, 1e8, d.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.INumTaxPrice].szDataBaseName).Caption);
                base.CheckMaxMinValue(d.taxtotal, -1e8, 1e8, d.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.INumTaxTotal].szDataBaseName).Caption);
                base.CheckMaxMinValue(d.tax_total, -1e8, 1e8, d.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.INumTax_Total].szDataBaseName).Caption);
                // Discount is bounded 0 to 10 and tax rate -1e-9 to 100; the slightly negative
                // lower bound puts a zero rate inside the range rather than on its edge.
                base.CheckDiscount(d.discount, 0.0, 10.0, d.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.INumDiscount].szDataBaseName).Caption);
                base.CheckTaxRate(d.tax, -1e-9, 100.0, d.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.INumTax].szDataBaseName).Caption);
                #endregion

                #region 字符长度及非法字符检查

                // Text limits are 255 characters for the comment, 200 for the block number and 60
                // for each of custom text fields 1 to 10.
                base.CheckSpecialCharAndLength(d.comment, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.IStrComment].szDataBaseName).Caption, d.rowNo, 255);

                base.CheckSpecialCharAndLength(d.blockno, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.IStrBlockno].szDataBaseName).Caption, d.rowNo, 200);
                //表身自定义项
                base.CheckSpecialCharAndLength(d.freedom01, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.IStrFreedom01].szDataBaseName).Caption, d.rowNo, 60);
                base.CheckSpecialCharAndLength(d.freedom02, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.IStrFreedom02].szDataBaseName).Caption, d.rowNo, 60);
                base.CheckSpecialCharAndLength(d.freedom03, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.IStrFreedom03].szDataBaseName).Caption, d.rowNo, 60);
                base.CheckSpecialCharAndLength(d.freedom04, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.IStrFreedom04].szDataBaseName).Caption, d.rowNo, 60);
                base.CheckSpecialCharAndLength(d.freedom05, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.IStrFreedom05].szDataBaseName).Caption, d.rowNo, 60);
                base.CheckSpecialCharAndLength(d.freedom06, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.IStrFreedom06].szDataBaseName).Caption, d.rowNo, 60);
                base.CheckSpecialCharAndLength(d.freedom07, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.IStrFreedom07].szDataBaseName).Caption, d.rowNo, 60);
                base.CheckSpecialCharAndLength(d.freedom08, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.IStrFreedom08].szDataBaseName).Caption, d.rowNo, 60);
                base.CheckSpecialCharAndLength(d.freedom09, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.IStrFreedom09].szDataBaseName).Caption, d.rowNo, 60);
                base.CheckSpecialCharAndLength(d.freedom10, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.IStrFreedom10].szDataBaseName).Caption, d.rowNo, 60);
                // Custom fields 11 to 13 are checked as dates, and 14 to 16 as numbers in plus or
                // minus 1e8.
                base.CheckDate(d.freedom11, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.IStrFreedom11].szDataBaseName).Caption, d.rowNo);
                base.CheckDate(d.freedom12, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.IStrFreedom12].szDataBaseName).Caption, d.rowNo);
                base.CheckDate(d.freedom13, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.IStrFreedom13].szDataBaseName).Caption, d.rowNo);
                base.CheckMaxMinValue(d.freedom14, -1e8, 1e8, d.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.INumFreedom14].szDataBaseName).Caption);
                base.CheckMaxMinValue(d.freedom15, -1e8, 1e8, d.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.INumFreedom15].szDataBaseName).Caption);
                base.CheckMaxMinValue(d.freedom16, -1e8, 1e8, d.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.INumFreedom16].szDataBaseName).Caption);

                #endregion

                // Price and quantity business rules apply only when the bill is not being
                // processed as an update.
                if (base.BillProcessType != TBillProcessType.update)
                {
                    // A zero price only asks for confirmation, and only when the row has a real
                    // quantity and detailsign 0. For example, price 0 with qty 5 prompts, while
                    // price 0 with qty 0, total 0 and tax_total 0 instead hits the zero-quantity
                    // error below.
                    if (Math.Abs(d.price) <= 1e-9 && Math.Abs(d.qty) > 1e-5 && d.detailsign == 0)
                        this.FBatchConfirmMsg.AddMsg(String.Format("第{0}行存货的[单价]为零，是否继续？", d.rowNo));

                    // Rows with a nonzero detailsign, which the message below treats as giveaway
                    // rows, are exempt from the negative-price error.
                    if (d.price < 0 && d.detailsign == 0)
                        this.FBatchErrorMsg.AddMsg(String.Format("第{0}行存货的[单价]不能为负数。", d.rowNo));

                    #region 选单的板材明细数据，数量不能为0
                    // Rows carrying a nonzero sourcedlyorder must have a strictly positive base
                    // quantity.
                    if (Math.Abs(d.sourcedlyorder) > 0)
                    {
                        // Math.Abs(qty) <= 0 holds only for exactly zero, with no tolerance; a
                        // value such as 1e-12 is not reported here.
                        if (Math.Abs(d.qty) <= 0)
                            this.FBatchErrorMsg.AddMsg(String.Format("第{0}行存货为选单数据，基本数量不能为0。", d.rowNo));

                        // Zero and negative quantities produce separate messages, and a single row
                        // can only trigger one of them.
                        if (d.qty < 0)
                            this.FBatchErrorMsg.AddMsg(String.Format("第{0}行存货为选单数据，基本数量不能为负。", d.rowNo));
                    }
                    #endregion

                    // For rows without sourcedlyorder, quantity, total and tax_total must not all
                    // be within 0.00001 of zero; for example, qty 0 with total 100 passes.
                    if (Math.Abs(d.sourcedlyorder) == 0 &&
                        Math.Abs(d.tax_total) <= 0.00001 && Math.Abs(d.total) <= 0.00001 && Math.Abs(d.qty) <= 0.00001)
                    {
                        // detailsign picks the message: 0 gives the plain zero-quantity error,
                        // while other values report that a zero-quantity row cannot be a giveaway
                        // and include the goods name.
                        if (d.detailsign == 0)
                            this.FBatchErrorMsg.AddMsg(String.Format("第{0}行存货的[基本数量]不能为0。", d.rowNo));
                        else
                            this.FBatchErrorMsg.AddMsg(String.Format("第{0}行存货【{1}】基本数量为0，不能设置为赠品。", d.rowNo, d.pfullname));
                    }

                }

                // The row is counted even when errors were added for it; the count only records
                // that a goods row exists.
                ACount++;
            }

            // This error is reported even if every row was skipped by the filters above.
            if (ACount <= 0)
                FBatchErrorMsg.AddMsg("请至少录入一行数据。");
        }
    }
}
