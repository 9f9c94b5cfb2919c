/*
 * Validates the detail rows of a commission bill and adds these checks to those of
 * BillBaseChecker. CheckDetail walks FBillData.Details and skips rows whose usedtype is not 1 or
 * whose ptypeid is blank. Each remaining row gets range, discount, tax-rate, text-length, date and
 * sign checks. Each field is named in messages by the caption of the matching grid column.
 * Problems are added to FBatchErrorMsg rather than stopping the loop, so one pass gathers messages
 * for every row. The grid comes from the form given to the two-argument constructor; the
 * single-argument constructor keeps the newly created grid and form.
 */
using System;
using CommonClient.Bills.BillCheck;
using ClientCommonLibrary.Bills.Common;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.SaleManage.Bills.BillCheck
{
    public class BillCommissionChecker : BillBaseChecker
    {
        /// <summary>
        /// Supplies the column captions used as field labels in error messages; replaced by the
        /// form's MainGrid when a form is passed in.
        /// </summary>
        private XWGrid grid = new XWGrid();
        private BillCommissionForm form = new BillCommissionForm();

        /// <summary>
        /// 佣金单据检查器
        /// </summary>
        /// <param name="ABills">单据数据</param>
        public BillCommissionChecker(TBills ABills) : base(ABills)
        { }

        /// <summary>
        /// 佣金单据检查器
        /// </summary>
        /// <param name="ABills">单据数据</param>
        public BillCommissionChecker(TBills ABills, BillCommissionForm form) : base(ABills)
        {
            // Captions are then read from the grid the form actually shows.
            this.form = form; grid = form.MainGrid;
        }

        /// <summary>
        /// 检查明细数据是否合法
        /// </summary>
        protected override void CheckDetail()
        {
            // Base detail checks run first; the commission-specific row checks follow.
            base.CheckDetail();
            // Counts rows that pass the two filters below, whether or not they produce errors;
            // used for the at-least-one-row rule.
            int count = 0;

            foreach (BillDetail R in FBillData.Details)
            {
                // Only rows with usedtype 1 are validated or counted.
                if (R.usedtype != 1) continue;
                if (R.ptypeid.Trim().Equals(string.Empty)) continue;
                // The grid is passed as CMXWGrid, so a grid of another type arrives as null.
                CheckCustom3AndCustom4(grid as CMXWGrid, R);
                //检查数值是否合法
                CheckMaxMinValue(R.qty, -100000000, 100000000, R.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName).Caption);
                // This and the other numeric checks use the bounds -100000000 and 100000000. The
                // label is the caption of the grid column found by the field's database name in
                // FBills.BillMainFields.
                CheckMaxMinValue(R.fzqty, -100000000, 100000000, R.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.fzqty].szDataBaseName).Caption);
                CheckMaxMinValue(R.fzqty2, -100000000, 100000000, R.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.fzqty2].szDataBaseName).Caption);
                CheckMaxMinValue(R.qtyother, -100000000, 100000000, R.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.qtyother].szDataBaseName).Caption);
                CheckMaxMinValue(R.price, -100000000, 100000000, R.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.price].szDataBaseName).Caption);
                CheckMaxMinValue(R.total, -100000000, 100000000, R.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.total].szDataBaseName).Caption);
                CheckMaxMinValue(R.discountprice, -100000000, 100000000, R.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.discountprice].szDataBaseName).Caption);
                CheckMaxMinValue(R.discounttotal, -100000000, 100000000, R.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.discounttotal].szDataBaseName).Caption);
                // Discount has its own range, 0 to 10, and its own check method.
                CheckDiscount(R.discount, 0, 10, R.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.discount].szDataBaseName).Caption);
                CheckMaxMinValue(R.taxprice, -100000000, 100000000, R.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.taxprice].szDataBaseName).Caption);
                CheckMaxMinValue(R.taxtotal, -100000000, 100000000, R.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.taxtotal].szDataBaseName).Caption);
                CheckMaxMinValue(R.tax_total, -100000000, 100000000, R.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.tax_total].szDataBaseName).Caption);
                // The lower bound sits a hair below 0, so a zero rate falls strictly inside the
                // range; the upper bound is 100.
                CheckTaxRate(R.tax, -0.000000001, 100, R.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.tax].szDataBaseName).Caption);
                // Text checks take the field, its label, the row number and a maximum length: 255
                // for comment and 200 for blockno.
                CheckSpecialCharAndLength(R.comment, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.comment].szDataBaseName).Caption, R.rowNo, 255);
                CheckSpecialCharAndLength(R.blockno, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.blockno].szDataBaseName).Caption, R.rowNo, 200);
                // freedom01 to freedom10 share a 60-character limit.
                CheckSpecialCharAndLength(R.freedom01, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom01].szDataBaseName).Caption, R.rowNo, 60);
                CheckSpecialCharAndLength(R.freedom02, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom02].szDataBaseName).Caption, R.rowNo, 60);
                CheckSpecialCharAndLength(R.freedom03, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom03].szDataBaseName).Caption, R.rowNo, 60);
                CheckSpecialCharAndLength(R.freedom04, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom04].szDataBaseName).Caption, R.rowNo, 60);
                CheckSpecialCharAndLength(R.freedom05, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom05].szDataBaseName).Caption, R.rowNo, 60);
                CheckSpecialCharAndLength(R.freedom06, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom06].szDataBaseName).Caption, R.rowNo, 60);
                CheckSpecialCharAndLength(R.freedom07, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom07].szDataBaseName).Caption, R.rowNo, 60);
                CheckSpecialCharAndLength(R.freedom08, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom08].szDataBaseName).Caption, R.rowNo, 60);
                CheckSpecialCharAndLength(R.freedom09, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom09].szDataBaseName).Caption, R.rowNo, 60);
                CheckSpecialCharAndLength(R.freedom10, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom10].szDataBaseName).Caption, R.rowNo, 60);
                // freedom11 to freedom13 are validated as dates rather than text.
                CheckDate(R.freedom11, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom11].szDataBaseName).Caption, R.rowNo);
                CheckDate(R.freedom12, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom12].szDataBaseName).Caption, R.rowNo);
                CheckDate(R.freedom13, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom13].szDataBaseName).Caption, R.rowNo);
                // freedom14 to freedom16 are numeric and use the same bounds as the quantity
                // fields.
                CheckMaxMinValue(R.freedom14, -100000000, 100000000, R.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom14].szDataBaseName).Caption);
                CheckMaxMinValue(R.freedom15, -100000000, 100000000, R.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom15].szDataBaseName).Caption);
                CheckMaxMinValue(R.freedom16, -100000000, 100000000, R.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom16].szDataBaseName).Caption);
                //销售数据检查动态调价不检查单价
                if (BillProcessType != TBillProcessType.btpChangePriceSalePDAAutoCheck)
                {
                    // Inside this branch, which is skipped for btpChangePriceSalePDAAutoCheck, a
                    // price of exactly 0 is allowed; only a negative price is reported.
                    if (R.price < 0) FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[单价]不能为负数。", R.rowNo));
                    // The -0.000000001 threshold treats tiny negative float noise as zero, so
                    // -0.0000000005 is not reported as negative.
                    if (R.qty <= -0.000000001) FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[基本数量]不能为负数。", R.rowNo));
                    // Any quantity within 0.00001 of zero counts as zero; for example, 0.000005
                    // takes this branch.
                    if (Math.Abs(R.qty) <= 0.00001)
                    {
                        // detailsign selects the message: 0 gives the plain zero-quantity error,
                        // and any other value gives the error that a zero-quantity row cannot be a
                        // gift.
                        if (R.detailsign == 0) FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[基本数量]不能为0。", R.rowNo));
                        else FBatchErrorMsg.AddMsg(string.Format("第{0}行存货【{1}】基本数量为0，不能设置为赠品。", R.rowNo, R.pfullname));
                    }
                    // Same tolerance as the base quantity check, applied to the secondary-unit
                    // quantity.
                    if (R.qtyother <= -0.000000001) FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[副单位数量]不能为负数。", R.rowNo));

                }
                count++;
            }
            // Runs only when no row passed the usedtype and ptypeid filters, including when
            // Details is empty.
            if (count <= 0) FBatchErrorMsg.AddMsg("请至少录入一行数据。");
        }
    }
}
