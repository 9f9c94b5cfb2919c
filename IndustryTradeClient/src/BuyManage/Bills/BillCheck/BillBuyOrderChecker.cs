/*
 * Validates the detail rows of a purchase order bill by overriding CheckDetail from the base
 * checker. Each detail row of FBillData that is a body row with a non-blank ptypeid gets range,
 * text-length, date, discount and tax-rate checks, with each check labelled by the caption of the
 * grid column that matches the field's database name in FBills.BillMainFields. Sign and zero rules
 * are added on top unless the bill is being processed as a mobile message. Problems are appended
 * to FBatchErrorMsg, and the bill must have at least one such row.
 */
using ClientCommonLibrary.Bills.Common;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.BuyManage.Bills.BillCheck
{
    /// <summary>
    /// 采购订单检查控制器。
    /// </summary>
    public class BillBuyOrderChecker : CommonClient.Bills.BillCheck.BillBaseChecker
    {
        #region - Fields -
        /// <summary>
        /// The one-argument constructor keeps this fresh grid and form, so caption lookups in
        /// CheckDetail then run against a grid not tied to any open form; the two-argument
        /// constructor replaces both.
        /// </summary>
        XWGrid grid = new XWGrid();
        BillBuyOrderForm form = new BillBuyOrderForm();
        #endregion

        #region - Constructors -

        /// <summary>
        /// 构造一个采购订单检查控制器。
        /// </summary>
        /// <param name="ABills"></param>
        public BillBuyOrderChecker(TBills ABills)
            : base(ABills)
        {
        }

        /// <summary>
        /// Binds the checker to an existing form, and takes the grid from that form's MainGrid, so
        /// every column caption used in the messages comes from that form's grid.
        /// </summary>
        public BillBuyOrderChecker(TBills ABills, BillBuyOrderForm form)
            : base(ABills)
        {
            this.form = form;
            this.grid = form.MainGrid;
        }
        #endregion

        #region - Methods -
        /// <summary>
        /// 检查明细数据。
        /// </summary>
        protected override void CheckDetail()
        {
            // The base detail checks run before any row is scanned.
            base.CheckDetail();
            // Counts only rows that pass both filters below; the final "at least one row" rule
            // depends on this count, not on Details.Count.
            int rowcount = 0;

            foreach (BillDetail det in FBillData.Details)
            {                
                // Rows whose usedtype is not the body type are skipped without any check and
                // without being counted.
                if (det.usedtype != (int)TDetailUsedType.TDetailUsedType_Body)
                    continue;
                // A row whose product id is empty after trimming is also skipped and not counted,
                // so a bill made only of blank rows ends with the "at least one row" message.
                if (det.ptypeid.Trim().Equals(string.Empty))
                {
                    continue;
                }
                // The as-cast yields null when grid is not a CMXWGrid, and that null is what gets
                // passed on.
                CheckCustom3AndCustom4(grid as CMXWGrid, det);

                // Every plain numeric field below shares the bounds -1e8 to 1e8; only the value
                // and the column whose caption labels the message change.
                CheckMaxMinValue(det.qty, -1e+08, 1e+08, det.rowNo,
                               grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FQty].szDataBaseName).Caption);
                CheckMaxMinValue(det.fzqty, -1e+08, 1e+08, det.rowNo,
                    grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FFZQty].szDataBaseName).Caption);
                //辅助数量2
                CheckMaxMinValue(det.fzqty2, -1e+08, 1e+08, det.rowNo,
                    grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FFZQty2].szDataBaseName).Caption);
                //基本量含副单位数量
                CheckMaxMinValue(det.qtyother, -1e+08, 1e+08, det.rowNo,
                    grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FQtyOther].szDataBaseName).Caption);
                CheckMaxMinValue(det.price, -1e+08, 1e+08, det.rowNo,
                    grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FPrice].szDataBaseName).Caption);
                CheckMaxMinValue(det.total, -1e+08, 1e+08, det.rowNo,
                    grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FTotal].szDataBaseName).Caption);
                CheckMaxMinValue(det.discountprice, -1e+08, 1e+08, det.rowNo,
                    grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FDisCountPrice].szDataBaseName).Caption);
                CheckMaxMinValue(det.discounttotal, -1e+08, 1e+08, det.rowNo,
                    grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FDisCountTotal].szDataBaseName).Caption);
                CheckMaxMinValue(det.taxprice, -1e+08, 1e+08, det.rowNo,
                    grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FTaxPrice].szDataBaseName).Caption);
                CheckMaxMinValue(det.taxtotal, -1e+08, 1e+08, det.rowNo,
                    grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FTaxTotal].szDataBaseName).Caption);
                CheckMaxMinValue(det.tax_total, -1e+08, 1e+08, det.rowNo,
                    grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FTax_Total].szDataBaseName).Caption);
                // Discount is held between 0 and 10 through the base CheckDiscount rather than the
                // general range check.
                base.CheckDiscount(det.discount, 0d, 10d, det.rowNo,
                   grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FDiscount].szDataBaseName).Caption);
                // The lower bound of -1e-09 lets a rate stored as a tiny negative float near 0
                // pass, while the upper bound is 100.
                base.CheckTaxRate(det.tax, -1e-09, 100d, det.rowNo,
                    grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FTaxRate].szDataBaseName).Caption);

                //明细单备注
                CheckSpecialCharAndLength(det.comment, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FComment].szDataBaseName).Caption, det.rowNo, 255);

                //批号
                CheckSpecialCharAndLength(det.blockno, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FBlockNo].szDataBaseName).Caption, det.rowNo, 200);

                #region 明细表自定义
                //明细自定义1
                CheckSpecialCharAndLength(det.freedom01, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FFreedom01].szDataBaseName).Caption, det.rowNo, 60);
                //明细自定义2
                CheckSpecialCharAndLength(det.freedom02, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FFreedom02].szDataBaseName).Caption, det.rowNo, 60);
                //明细自定义3
                CheckSpecialCharAndLength(det.freedom03, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FFreedom03].szDataBaseName).Caption, det.rowNo, 60);
                //明细自定义4
                CheckSpecialCharAndLength(det.freedom04, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FFreedom04].szDataBaseName).Caption, det.rowNo, 60);
                //明细自定义5
                CheckSpecialCharAndLength(det.freedom05, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FFreedom05].szDataBaseName).Caption, det.rowNo, 60);

                //明细自定义6
                CheckSpecialCharAndLength(det.freedom06, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FFreedom06].szDataBaseName).Caption, det.rowNo, 60);
                //明细自定义7
                CheckSpecialCharAndLength(det.freedom07, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FFreedom07].szDataBaseName).Caption, det.rowNo, 60);
                //明细自定义8
                CheckSpecialCharAndLength(det.freedom08, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FFreedom08].szDataBaseName).Caption, det.rowNo, 60);
                //明细自定义9
                CheckSpecialCharAndLength(det.freedom09, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FFreedom09].szDataBaseName).Caption, det.rowNo, 60);
                //明细自定义10
                CheckSpecialCharAndLength(det.freedom10, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FFreedom10].szDataBaseName).Caption, det.rowNo, 60);
                //明细自定义11
                base.CheckDate(det.freedom11, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FFreedom11].szDataBaseName).Caption, det.rowNo);
                //明细自定义12
                base.CheckDate(det.freedom12, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FFreedom12].szDataBaseName).Caption, det.rowNo);
                //明细自定义13
                base.CheckDate(det.freedom13, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FFreedom13].szDataBaseName).Caption, det.rowNo);
                //明细自定义14
                CheckMaxMinValue(det.freedom14, -1e+08, 1e+08, det.rowNo,
                    grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FFreedom14].szDataBaseName).Caption);
                //明细自定义15
                CheckMaxMinValue(det.freedom15, -1e+08, 1e+08, det.rowNo,
                    grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FFreedom15].szDataBaseName).Caption);
                //明细自定义16
                CheckMaxMinValue(det.freedom16, -1e+08, 1e+08, det.rowNo,
                    grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FFreedom16].szDataBaseName).Caption);
                #endregion

                // The sign and zero rules are skipped for mobile-message processing; the range,
                // length and date checks above still apply in that case.
                if (BillProcessType != TBillProcessType.TBillProcessType_MobileMsg)
                {
                    // Only a price strictly below 0 is rejected, so a price of exactly 0 passes.
                    if (det.price < 0)
                        FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[单价]不能为负数。", det.rowNo));

                    // The tolerance of -1e-9 lets float noise pass, but such a value still fails
                    // the zero test below. For example, qty = -5e-10 passes here and then fails
                    // with |qty| <= 1e-5.
                    if (det.qty <= -0.000000001)
                        FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[基本数量]不能为负数。", det.rowNo));

                    // Any quantity within 1e-5 of zero counts as zero, for example 0.000004. The
                    // message depends on detailsign: a common row is told the quantity cannot be
                    // 0, and any other row is told that a zero-quantity item cannot be set as a
                    // gift, with the product name included.
                    if (System.Math.Abs(det.qty) <= 0.00001)
                    {
                        if (det.detailsign == (int)TDetailSign.TDetailSign_Common)
                            FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[基本数量]不能为0。", det.rowNo));
                        else
                            FBatchErrorMsg.AddMsg(string.Format("第{0}行存货【{1}】基本数量为0，不能设置为赠品。", det.rowNo, det.pfullname));
                    }
                    // The secondary-unit quantity uses the same negative tolerance, but unlike the
                    // base quantity a value of 0 is accepted.
                    if (det.qtyother <= -0.000000001)
                        FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[副单位数量]不能为负数。", det.rowNo));
                }

                // The row is counted once it has passed the two filters, whether or not any of its
                // checks added an error.
                rowcount = rowcount + 1;
            }

            // A single message is added when no row qualified, which covers both an empty detail
            // list and a list of only skipped rows.
            if (rowcount <= 0)
                FBatchErrorMsg.AddMsg("请至少录入一行数据。");
        }

        #endregion
    }
}
