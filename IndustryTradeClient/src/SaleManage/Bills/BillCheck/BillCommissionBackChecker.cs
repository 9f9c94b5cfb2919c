/*
 * Validates the detail rows of a commission-back bill and collects every problem in FBatchErrorMsg
 * instead of stopping at the first one. Only rows with usedtype 1 and a non-blank ptypeid are
 * checked. Each check gets the row number and the caption of the matching grid column, looked up
 * through BillMainFields, so messages name the column as the user sees it. Rows also get sign and
 * zero-quantity rules unless the process type is WinSimpleSale. At least one checked row is
 * required.
 */
using System;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using Grasp.IndustryTrade.Controls;
using Galbenia.Windows.Controls;
using CommonClient.Bills.BillCheck;
using CommonClient;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls.Extensions;
using CommonClient.CommonBox;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.SaleManage.Bills.BillCheck
{
    /// <summary>
    /// 回佣退回处理类
    /// </summary>
    public class BillCommissionBackChecker : BillBaseChecker
    {
        /// <summary>
        /// Defaults used by the single-argument constructor. The two-argument one replaces them
        /// with the real form and its MainGrid, which supplies the column captions.
        /// </summary>
        private XWGrid grid = new XWGrid();
        private BillCommissionBackForm form = new BillCommissionBackForm();

        public BillCommissionBackChecker(TBills ABills)
            : base(ABills)
        {

        }

        public BillCommissionBackChecker(TBills ABills, BillCommissionBackForm form)
            : base(ABills)
        {
            this.form = form;
            this.grid = form.MainGrid;
        }

        protected override void CheckDetail()
        {
            // Base detail checks run first, so their messages come before the per-row ones.
            base.CheckDetail();
            // Counts the rows that were actually validated. Rows skipped for a blank ptypeid are
            // not counted.
            int dLen = 0;
            foreach (BillDetail item in FBillData.Details)
            {
                if (item.usedtype == 1)//只校验单据明细
                {
                    if (item.ptypeid.Trim().Equals(string.Empty)) continue;
                    // The grid is passed as CMXWGrid; the as-cast yields null if the grid is a
                    // plain XWGrid.
                    base.CheckCustom3AndCustom4(grid as CMXWGrid, item);
                    // Numeric fields must fall within -1e8 to 1e8. The caption comes from the grid
                    // column whose name matches the field's database name.
                    CheckMaxMinValue(item.qty, -1e8, 1e8, item.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.number].szDataBaseName).Caption);//数量 
                    CheckMaxMinValue(item.fzqty, -1e8, 1e8, item.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.fzqty].szDataBaseName).Caption);//辅助数量 
                    CheckMaxMinValue(item.fzqty2, -1e8, 1e8, item.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.fzqty2].szDataBaseName).Caption);//辅助数量2
                    CheckMaxMinValue(item.qtyother, -1e8, 1e8, item.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.qtyother].szDataBaseName).Caption);//副单位数量
                    CheckMaxMinValue(item.price, -1e8, 1e8, item.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.price].szDataBaseName).Caption);//单价
                    CheckMaxMinValue(item.total, -1e8, 1e8, item.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.total].szDataBaseName).Caption);//金额
                    CheckMaxMinValue(item.discountprice, -1e8, 1e8, item.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.discountprice].szDataBaseName).Caption);//折扣价
                    CheckMaxMinValue(item.discounttotal, -1e8, 1e8, item.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.discounttotal].szDataBaseName).Caption);//折扣金额
                    // Discount is checked against 0 to 10 by its own method, not the general
                    // numeric range.
                    CheckDiscount(item.discount, 0d, 10d, item.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.discount].szDataBaseName).Caption);//折扣
                    CheckMaxMinValue(item.taxprice, -1e8, 1e8, item.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.taxprice].szDataBaseName).Caption);//含税单价
                    CheckMaxMinValue(item.taxtotal, -1e8, 1e8, item.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.taxtotal].szDataBaseName).Caption);//税金额
                    CheckMaxMinValue(item.tax_total, -1e8, 1e8, item.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.tax_total].szDataBaseName).Caption);//价税合计
                    // The lower bound of -1e-9 lets a rate of 0, or a tiny negative rounding
                    // error, pass while real negatives fail.
                    CheckTaxRate(item.tax, -1e-9, 100d, item.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.tax].szDataBaseName).Caption);//税率
                    // Text limits: comment 255, blockno 200 and freedom01–freedom10 60 each. The
                    // same method also checks for special characters.
                    CheckSpecialCharAndLength(item.comment, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.comment].szDataBaseName).Caption, item.rowNo, 255);//备注
                    CheckSpecialCharAndLength(item.blockno, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.blockno].szDataBaseName).Caption, item.rowNo, 200);//批号
                    CheckSpecialCharAndLength(item.freedom01, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom01].szDataBaseName).Caption, item.rowNo, 60);//自定义1
                    CheckSpecialCharAndLength(item.freedom02, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom02].szDataBaseName).Caption, item.rowNo, 60);//自定义2
                    CheckSpecialCharAndLength(item.freedom03, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom03].szDataBaseName).Caption, item.rowNo, 60);//自定义3
                    CheckSpecialCharAndLength(item.freedom04, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom04].szDataBaseName).Caption, item.rowNo, 60);//自定义4
                    CheckSpecialCharAndLength(item.freedom05, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom05].szDataBaseName).Caption, item.rowNo, 60);//自定义5
                    CheckSpecialCharAndLength(item.freedom06, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom06].szDataBaseName).Caption, item.rowNo, 60);//自定义6
                    CheckSpecialCharAndLength(item.freedom07, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom07].szDataBaseName).Caption, item.rowNo, 60);//自定义7
                    CheckSpecialCharAndLength(item.freedom08, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom08].szDataBaseName).Caption, item.rowNo, 60);//自定义8
                    CheckSpecialCharAndLength(item.freedom09, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom09].szDataBaseName).Caption, item.rowNo, 60);//自定义9
                    CheckSpecialCharAndLength(item.freedom10, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom10].szDataBaseName).Caption, item.rowNo, 60);//自定义10
                    // freedom11–freedom13 are checked as dates, and freedom14–freedom16 as
                    // numbers.
                    CheckDate(item.freedom11, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom11].szDataBaseName).Caption, item.rowNo);//自定义11
                    CheckDate(item.freedom12, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom12].szDataBaseName).Caption, item.rowNo);//自定义12
                    CheckDate(item.freedom13, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom13].szDataBaseName).Caption, item.rowNo);//自定义13
                    CheckMaxMinValue(item.freedom14, -1e8, 1e8, item.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom14].szDataBaseName).Caption);//自定义14
                    CheckMaxMinValue(item.freedom15, -1e8, 1e8, item.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom15].szDataBaseName).Caption);//自定义15
                    CheckMaxMinValue(item.freedom16, -1e8, 1e8, item.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom16].szDataBaseName).Caption);//自定义16

                    // These sign and zero rules are not applied under the WinSimpleSale process
                    // type.
                    if (BillProcessType != TBillProcessType.WinSimpleSale)
                    {
                        if (item.price < 0) FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[单价]不能为负。", item.rowNo));

                        // A small negative value such as -1e-10 is not reported as negative here.
                        // It falls within the zero tolerance on the next check instead.
                        if (item.qty <= -1e-9) FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[基本数量]不能为负数。", item.rowNo));
                        // Quantities within 1e-5 of zero count as zero. With detailsign 0 the
                        // message says the quantity cannot be 0; otherwise it says a zero-quantity
                        // row cannot be set as a gift. A value such as -1e-6 triggers both the
                        // negative and the zero message.
                        if (Math.Abs(item.qty) <= 1e-5)
                        {
                            if (item.detailsign == 0) FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[基本数量]不能为0。", item.rowNo));
                            else FBatchErrorMsg.AddMsg(string.Format("第{0}行存货【{1}】基本数量为0，不能设置为赠品。", item.rowNo, item.pfullname));
                        }
                        if (item.qtyother <= -1e-9) FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[副单位数量]不能为负数。", item.rowNo));
                    }

                    dLen++;
                }
            }

            // When no row was counted, including when every row was skipped, one message asks for
            // at least one row.
            if (!(dLen > 0)) FBatchErrorMsg.AddMsg("请至少录入一行数据。");
        }

    }
}
