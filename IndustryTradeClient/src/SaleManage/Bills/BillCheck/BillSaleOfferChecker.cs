/*
 * Validates a sales quotation bill by extending the shared bill checker, overriding only the
 * detail check, so the header is checked by the base alone. Each counted row gets range,
 * text-length and date checks, and, when the bill is not an update, stricter business rules than
 * the sales bill uses. The checks cover quotation quantity instead of other quantity, include no
 * block-number check, and exempt no giveaway rows. Every business rule adds an error to
 * FBatchErrorMsg. No confirmation questions are raised. Column captions for messages come from the
 * grid supplied by the two-argument constructor.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using ClientCommonLibrary;
using ClientCommonLibrary.Bills.Common;
using CommonClient.Bills.BillCheck;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary.Common;

namespace IndustryTradeClient.SaleManage.Bills.BillCheck
{
    /// <summary>
    /// 销售报价单的校验工具
    /// </summary>
    public class BillSaleOfferChecker : BillBaseChecker
    {
        /// <summary>
        /// Grid used to look up column captions for messages; replaced by the form's MainGrid when
        /// the two-argument constructor is used.
        /// </summary>
        XWGrid grid = new XWGrid();
        /// <summary>
        /// Kept alongside the grid, but CheckDetail reads row data from FBillData rather than from
        /// this form.
        /// </summary>
        BillSaleOfferForm form = new BillSaleOfferForm();

        /// <summary>
        /// Leaves grid as the freshly created instance from its initializer, so caption lookups go
        /// to that grid.
        /// </summary>
        public BillSaleOfferChecker(TBills ABills)
            : base(ABills)
        {
        }
        /// <summary>
        /// 带主控件构造
        /// </summary>
        /// <param name="ABills"></param>
        public BillSaleOfferChecker(TBills ABills, BillSaleOfferForm form)
            : base(ABills)
        {
            this.form = form;
            // Captions in detail messages are resolved through this grid by database field name,
            // so it must hold the quotation's columns.
            grid = form.MainGrid;
        }

        /// <summary>
        /// 校验表身
        /// </summary>
        protected override void CheckDetail()
        {
            // Base detail checks run before the per-row checks below.
            base.CheckDetail();

            // Counts rows that pass both filters; zero at the end produces the "enter at least one
            // row" error.
            int ACount = 0;
            foreach (BillDetail d in FBillData.Details)
            {
                // Only rows of the IncludeInReportList use type are checked or counted.
                if (d.usedtype != (int)TBillDetailUseType.IncludeInReportList)
                {
                    continue;
                }
                // Rows with a blank or whitespace-only goods id are skipped and not counted.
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
                // Each quantity and amount must lie within plus or minus 1e8; the caption in the
                // message comes from the grid column matching the field's database name.
                base.CheckMaxMinValue(d.qty, -1e8, 1e8, d.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.INumQty].szDataBaseName).Caption);
                base.CheckMaxMinValue(d.fzqty, -1e8, 1e8, d.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.INumFzQty].szDataBaseName).Caption);
                base.CheckMaxMinValue(d.fzqty2, -1e8, 1e8, d.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.INumFzQty2].szDataBaseName).Caption);
                // Quotation quantity takes the range check here; other quantity is only checked
                // for sign further down.
                base.CheckMaxMinValue(d.offerqty, -1e8, 1e8, d.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.INumOfferqty].szDataBaseName).Caption);

                base.CheckMaxMinValue(d.price, -1e8, 1e8, d.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.INumPrice].szDataBaseName).Caption);
                base.CheckMaxMinValue(d.total, -1e8, 1e8, d.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.INumTotal].szDataBaseName).Caption);
                base.CheckMaxMinValue(d.discountprice, -1e8, 1e8, d.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.INumDiscountPrice].szDataBaseName).Caption);
                base.CheckMaxMinValue(d.discounttotal, -1e8, 1e8, d.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.INumDiscountTotal].szDataBaseName).Caption);
                base.CheckMaxMinValue(d.taxprice, -1e8, 1e8, d.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.INumTaxPrice].szDataBaseName).Caption);
                base.CheckMaxMinValue(d.taxtotal, -1e8, 1e8, d.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.INumTaxTotal].szDataBaseName).Caption);
                base.CheckMaxMinValue(d.tax_total, -1e8, 1e8, d.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.INumTax_Total].szDataBaseName).Caption);
                // Discount is bounded 0 to 10 and tax rate -1e-9 to 100, so a zero tax rate sits
                // inside the range.
                base.CheckDiscount(d.discount, 0.0, 10.0, d.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.INumDiscount].szDataBaseName).Caption);
                base.CheckTaxRate(d.tax, -1e-9, 100.0, d.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.INumTax].szDataBaseName).Caption);
                #endregion

                #region 字符长度及非法字符检查

                // The comment allows up to 255 characters and custom text fields 1 to 10 allow 60
                // each.
                base.CheckSpecialCharAndLength(d.comment, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.IStrComment].szDataBaseName).Caption, d.rowNo, 255);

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

                // Business rules run only when the bill is not processed as an update.
                if (base.BillProcessType != TBillProcessType.update)
                {
                    // Unlike the sales bill, a negative price is an error on every row, whatever
                    // its detailsign.
                    if (d.price < 0)
                        this.FBatchErrorMsg.AddMsg(String.Format("第{0}行存货的[单价]不能为负数。", d.rowNo));
                    // Negatives use a -1e-9 tolerance, so a residue such as -1e-10 is not reported
                    // as negative.
                    if (d.qty <= -1e-9)
                        this.FBatchErrorMsg.AddMsg(String.Format("第{0}行存货的[基本数量]不能为负数。", d.rowNo));
                    // Zero uses a wider 1e-5 tolerance, and this test is independent of the sign
                    // test. For example, qty -1e-6 gets both the negative and the zero message,
                    // while qty -0.5 gets only the negative one.
                    if (Math.Abs(d.qty) <= 1e-5)
                        this.FBatchErrorMsg.AddMsg(String.Format("第{0}行存货的[基本数量]不能为0。", d.rowNo));
                    // Other quantity and quotation quantity only need to be non-negative; a zero
                    // value passes both.
                    if (d.qtyother <= -1e-9)
                        this.FBatchErrorMsg.AddMsg(String.Format("第{0}行存货的[副单位数量]不能为负数。", d.rowNo));
                    if (d.offerqty <= -1e-9)
                        this.FBatchErrorMsg.AddMsg(String.Format("第{0}行存货的[报价数量]不能为负数。", d.rowNo));
                    // A discounted total within 1e-5 of zero is an error. For example, qty 10 with
                    // discount 0 still fails here if the discounted total works out to 0.
                    if (Math.Abs(d.discounttotal) <= 1e-5)
                        this.FBatchErrorMsg.AddMsg(String.Format("第{0}行存货的[折后金额]不能为0。", d.rowNo));
                }

                // The row is counted even when errors were added for it.
                ACount++;
            }

            // This error is reported even if every row was skipped by the filters above.
            if (ACount <= 0)
                FBatchErrorMsg.AddMsg("请至少录入一行数据。");
        }
    }
}
