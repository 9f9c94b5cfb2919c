/*
 * Validates a sales order's detail rows. CheckDetail runs the base checks first, then checks every
 * row that has usedtype 1 and a non-blank ptypeid: number ranges, discount and tax rate, text
 * length and special characters, and dates. Each offending column is named by its grid caption.
 * Unless the process type is bptFMOPacpBill, it also rejects negative prices and quantities and
 * zero quantities. Errors are collected in FBatchErrorMsg rather than stopping the loop, and an
 * extra error is added when no row was counted.
 */
using System;
using Carpa.Collections;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.SaleManage.Bills.BillCheck
{
    /// <summary>
    /// 销售订单校验
    /// </summary>
    public class BillSaleOrderChecker : CommonClient.Bills.BillCheck.BillBaseChecker
    {
        /// <summary>
        /// Caption lookups and the custom-field check read this grid. With the single-argument
        /// constructor it stays a freshly created XWGrid instead of the form's grid.
        /// </summary>
        XWGrid grid = new XWGrid();
        /// <summary>
        /// Replaced only by the two-argument constructor. CheckDetail does not read it.
        /// </summary>
        BillSaleOrderForm form = new BillSaleOrderForm();

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="ABills">数据包</param>
        public BillSaleOrderChecker(TBills ABills)
            : base(ABills)
        {
        }
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="ABills"></param>
        /// <param name="form"></param>
        public BillSaleOrderChecker(TBills ABills, BillSaleOrderForm form)
            : base(ABills)
        {
            this.form = form;
            // Captions in error messages then come from the form's main grid.
            this.grid = form.MainGrid;
        }

        /// <summary>
        /// 检查表身
        /// </summary>
        protected override void CheckDetail()
        {
            // Base checks run first, and their messages gather in the same batch as the ones
            // below.
            base.CheckDetail();

            int DetailCount = 0;
            // Details are read from FBillData, while the field definitions used for captions come
            // from FBills.BillMainFields.
            foreach (BillDetail detail in FBillData.Details)
            {
                // Rows with another usedtype, or with a ptypeid that is blank after trimming, are
                // skipped entirely and are not counted.
                if (detail.usedtype != 1)
                    continue;
                if (detail.ptypeid.Trim().Equals(string.Empty))
                    continue;

                //自定义项验证
                CheckCustom3AndCustom4(grid as CMXWGrid, detail);

                // Each amount must lie within -1e8 to 1e8; the error names the row number and the
                // grid column caption, looked up through the bill field's database name (the name
                // itself when the grid has no such column).
                CheckMaxMinValue(detail.qty, -1e8, 1e8, detail.rowNo, ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName));
                CheckMaxMinValue(detail.fzqty, -1e8, 1e8, detail.rowNo, ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.fzqty].szDataBaseName));
                CheckMaxMinValue(detail.fzqty2, -1e8, 1e8, detail.rowNo, ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.fzqty2].szDataBaseName));
                CheckMaxMinValue(detail.qtyother, -1e8, 1e8, detail.rowNo, ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.qtyother].szDataBaseName));
                CheckMaxMinValue(detail.price, -1e8, 1e8, detail.rowNo, ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.price].szDataBaseName));
                CheckMaxMinValue(detail.total, -1e8, 1e8, detail.rowNo, ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.total].szDataBaseName));
                CheckMaxMinValue(detail.discountprice, -1e8, 1e8, detail.rowNo, ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.discountprice].szDataBaseName));
                CheckMaxMinValue(detail.discounttotal, -1e8, 1e8, detail.rowNo, ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.discounttotal].szDataBaseName));
                CheckMaxMinValue(detail.taxprice, -1e8, 1e8, detail.rowNo, ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.taxprice].szDataBaseName));
                CheckMaxMinValue(detail.taxtotal, -1e8, 1e8, detail.rowNo, ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.taxtotal].szDataBaseName));
                CheckMaxMinValue(detail.tax_total, -1e8, 1e8, detail.rowNo, ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.tax_total].szDataBaseName));

                // Discount must lie from 0 to 10. The tax rate's lower bound sits just below zero,
                // so a rate of exactly 0 falls inside the range.
                CheckDiscount(detail.discount, 0, 10, detail.rowNo, ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.discount].szDataBaseName));
                CheckTaxRate(detail.tax, -0.000000001, 100, detail.rowNo, ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.tax].szDataBaseName));
                                    
                // Text limits passed to the check are 255 for comment, 200 for blockno and 60 for
                // each of freedom01 to freedom10.
                CheckSpecialCharAndLength(detail.comment, ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.comment].szDataBaseName), detail.rowNo, 255);
                CheckSpecialCharAndLength(detail.blockno, ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.blockno].szDataBaseName), detail.rowNo, 200);
                CheckSpecialCharAndLength(detail.freedom01, ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.freedom01].szDataBaseName), detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom02, ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.freedom02].szDataBaseName), detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom03, ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.freedom03].szDataBaseName), detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom04, ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.freedom04].szDataBaseName), detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom05, ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.freedom05].szDataBaseName), detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom06, ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.freedom06].szDataBaseName), detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom07, ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.freedom07].szDataBaseName), detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom08, ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.freedom08].szDataBaseName), detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom09, ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.freedom09].szDataBaseName), detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom10,  ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.freedom10].szDataBaseName), detail.rowNo, 60);

                // freedom11 to freedom13 are checked as dates, and freedom14 to freedom16 use the
                // same ±1e8 bounds as the amounts.
                CheckDate(detail.freedom11, ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.freedom11].szDataBaseName), detail.rowNo);
                CheckDate(detail.freedom12, ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.freedom12].szDataBaseName), detail.rowNo);
                CheckDate(detail.freedom13, ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.freedom13].szDataBaseName), detail.rowNo);

                CheckMaxMinValue(detail.freedom14, -1e8, 1e8, detail.rowNo, ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.freedom14].szDataBaseName));
                CheckMaxMinValue(detail.freedom15, -1e8, 1e8, detail.rowNo, ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.freedom15].szDataBaseName));
                CheckMaxMinValue(detail.freedom16, -1e8, 1e8, detail.rowNo, ColumnCaption(grid, FBills.BillMainFields[TBillColumnNumField.freedom16].szDataBaseName));
                            
                //生成订单时校验
                if (BillProcessType != TBillProcessType.bptFMOPacpBill)
                {
                    // The sign and zero checks below are skipped when BillProcessType is
                    // bptFMOPacpBill.
                    if (detail.price < 0)
                        FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[单价]不能为负数。", detail.rowNo));

                    // A value counts as negative only at or below -1e-9, so rounding noise such as
                    // -1e-10 passes.
                    if (detail.qty <= -0.000000001)
                        FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[基本数量]不能为负数。", detail.rowNo));

                    // Any quantity within 0.00001 of zero counts as zero. For example, qty
                    // -0.000005 triggers both the negative message and a zero message. A row with
                    // detailsign 0 gets the "cannot be 0" message, while any other detailsign gets
                    // the message naming the product and saying it cannot be a gift.
                    if (Math.Abs(detail.qty) <= 0.00001)
                    {
                        if (detail.detailsign == 0)
                            FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[基本数量]不能为0。", detail.rowNo));
                        else
                            FBatchErrorMsg.AddMsg(string.Format("第{0}行存货【{1}】基本数量为0，不能设置为赠品。", detail.rowNo, detail.pfullname));
                    }

                    // The auxiliary-unit quantity uses the same -1e-9 threshold for negatives.
                    if (detail.qtyother <= -0.000000001)
                        FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[副单位数量]不能为负数。", detail.rowNo));
                }

                // Each row that reached this point is counted, whether or not it produced errors.
                // A count of 0 adds the "at least one row" message.
                DetailCount++;
            }

            //至少要录入一行
            if (DetailCount <= 0)
                FBatchErrorMsg.AddMsg("请至少录入一行数据。");
        }
    }
}
