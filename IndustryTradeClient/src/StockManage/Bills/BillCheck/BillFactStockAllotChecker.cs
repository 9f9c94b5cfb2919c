/*
 * Validates the stock-allot bill on top of BillBaseChecker's checks. CheckTitle rejects identical
 * source and destination warehouses when edtKType's Tag converts to 0. CheckDetail walks the
 * detail rows with usedtype 1 and a non-blank ptypeid, checking numeric ranges, text lengths,
 * dates, quantity sign and zero, and identical in/out positions within one warehouse. Problems are
 * appended to FBatchErrorMsg instead of stopping the walk, so one pass collects every message.
 * Field names in the messages are the captions of the grid columns found through
 * FBills.BillMainFields.
 */
using System;
using CommonClient.Bills.BillCheck;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;

namespace IndustryTradeClient.StockManage.Bills.BillCheck
{
    public class BillFactStockAllotChecker: BillBaseChecker
    {
        /// <summary>
        /// The one-argument constructor keeps these default instances, while the two-argument one
        /// replaces both with the given form and its MainGrid.
        /// </summary>
        private XWGrid grid = new XWGrid();
        private BillFactStockAllotForm form = new BillFactStockAllotForm();

        public BillFactStockAllotChecker(TBills ABills)
            : base(ABills)
        {

        }

        public BillFactStockAllotChecker(TBills ABills, BillFactStockAllotForm form)
            : base(ABills)
        {
            this.form = form;
            this.grid = form.MainGrid;
        }

        /// <summary>
        /// 检查表头关键字段的合法性
        /// </summary>
        protected override void CheckTitle()
        {
            base.CheckTitle();
            if (form != null)
            {
                // The check applies only when both warehouse ids are equal and non-empty, and it
                // is skipped when edtKType.Tag converts to a nonzero value; the message names both
                // controls by their trimmed labels.
                if (FBillData.ktypeid.Equals(FBillData.ktypeid2) && !string.IsNullOrEmpty(FBillData.ktypeid))
                {
                    if (AppUtils.ToInt32(form.edtKType.Tag) == 0)
                        this.FBatchErrorMsg.AddMsg(string.Format("【{0}】和【{1}】不能相同，请重新选择。", form.edtKType.Label.Trim(), form.edtKType2.Label.Trim()));
                }
            }
        }

        /// <summary>
        /// 检查表体关键字段的合法性
        /// </summary>
        protected override void CheckDetail()
        {
            base.CheckDetail();

            // Counts only the rows that reach validation, so a bill whose rows all have a blank
            // ptypeid or another usedtype gets the "at least one row" message.
            int rowCount = 0;
            foreach (BillDetail BillDetail in FBillData.Details)
            {
                if (BillDetail.usedtype == 1)
                {
                    // Rows with a blank or whitespace-only product id are skipped and not counted.
                    if (BillDetail.ptypeid.Trim().Equals(string.Empty))
                        continue;

                    CheckCustom3AndCustom4(grid as CMXWGrid, BillDetail);

                    // Each quantity is passed the bounds -100000000 and 100000000, and the grid
                    // caption of its database column names the field in any message.
                    CheckMaxMinValue(BillDetail.qty, -100000000.0, 100000000.0, BillDetail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName).Caption);
                    CheckMaxMinValue(BillDetail.fzqty, -100000000.0, 100000000.0, BillDetail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.fzqty].szDataBaseName).Caption);
                    CheckMaxMinValue(BillDetail.fzqty2, -100000000.0, 100000000.0, BillDetail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.fzqty2].szDataBaseName).Caption);

                    // The length limits are 255 for comment, 200 for blockno and 60 for each of
                    // freedom01 to freedom10.
                    CheckSpecialCharAndLength(BillDetail.comment, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.comment].szDataBaseName).Caption, BillDetail.rowNo, 255);
                    CheckSpecialCharAndLength(BillDetail.blockno, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.blockno].szDataBaseName).Caption, BillDetail.rowNo, 200);

                    CheckSpecialCharAndLength(BillDetail.freedom01, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom01].szDataBaseName).Caption, BillDetail.rowNo, 60);
                    CheckSpecialCharAndLength(BillDetail.freedom02, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom02].szDataBaseName).Caption, BillDetail.rowNo, 60);
                    CheckSpecialCharAndLength(BillDetail.freedom03, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom03].szDataBaseName).Caption, BillDetail.rowNo, 60);
                    CheckSpecialCharAndLength(BillDetail.freedom04, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom04].szDataBaseName).Caption, BillDetail.rowNo, 60);
                    CheckSpecialCharAndLength(BillDetail.freedom05, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom05].szDataBaseName).Caption, BillDetail.rowNo, 60);
                    CheckSpecialCharAndLength(BillDetail.freedom06, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom06].szDataBaseName).Caption, BillDetail.rowNo, 60);
                    CheckSpecialCharAndLength(BillDetail.freedom07, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom07].szDataBaseName).Caption, BillDetail.rowNo, 60);
                    CheckSpecialCharAndLength(BillDetail.freedom08, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom08].szDataBaseName).Caption, BillDetail.rowNo, 60);
                    CheckSpecialCharAndLength(BillDetail.freedom09, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom09].szDataBaseName).Caption, BillDetail.rowNo, 60);
                    CheckSpecialCharAndLength(BillDetail.freedom10, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom10].szDataBaseName).Caption, BillDetail.rowNo, 60);

                    // freedom11 to freedom13 are checked as dates, and freedom14 to freedom16 get
                    // the same numeric bounds as the quantities.
                    CheckDate(BillDetail.freedom11, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom11].szDataBaseName).Caption, BillDetail.rowNo);
                    CheckDate(BillDetail.freedom12, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom12].szDataBaseName).Caption, BillDetail.rowNo);
                    CheckDate(BillDetail.freedom13, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom13].szDataBaseName).Caption, BillDetail.rowNo);

                    CheckMaxMinValue(BillDetail.freedom14, -100000000.0, 100000000.0, BillDetail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom14].szDataBaseName).Caption);
                    CheckMaxMinValue(BillDetail.freedom15, -100000000.0, 100000000.0, BillDetail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom15].szDataBaseName).Caption);
                    CheckMaxMinValue(BillDetail.freedom16, -100000000.0, 100000000.0, BillDetail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom16].szDataBaseName).Caption);

                    // Outside BillReDraft, qty at or below -1e-9 counts as negative and |qty| at
                    // or below 1e-5 counts as zero; so qty -0.000001 gets both messages, qty -0.5
                    // only the negative one, and qty 0.000005 only the zero one.
                    if (BillProcessType != TBillProcessType.BillReDraft)
                    {
                        if (BillDetail.qty <= -0.000000001)
                            this.FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[基本数量]不能为负数。", BillDetail.rowNo));
                        if (System.Math.Abs(BillDetail.qty) <= 0.00001)
                            this.FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[基本数量]不能为0。", BillDetail.rowNo));
                    }

                    if (BillProcessType != TBillProcessType.BillReDraft)
                    {
                        // qtyother gets only the sign check and no zero check.
                        if (BillDetail.qtyother <= -0.000000001)
                            this.FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[副单位数量]不能为负数。", BillDetail.rowNo));
                    }

                    // Runs in every process type: within the same warehouse, the in and out
                    // positions must differ whenever the position is non-empty.
                    if (FBillData.ktypeid.Equals(FBillData.ktypeid2) && BillDetail.position.Equals(BillDetail.position2) && !string.IsNullOrEmpty(BillDetail.position))
                        this.FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的【调入货位】和【调出货位】不能相同。", BillDetail.rowNo));
                        
                    rowCount++;
                }
            }
            // Raised after the loop, so it is added alongside any row-level messages.
            if (rowCount <= 0)
                this.FBatchErrorMsg.AddMsg("请至少录入一行数据。");
        }
    }
}
