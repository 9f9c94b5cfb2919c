/*
 * Validates the detail rows of a one-grid bill whose checked rows are all usedtype 1, and adds one
 * message per broken rule to the shared batch error list. Every other row type, and any row with a
 * blank ptypeid, is skipped and not counted. Each counted row gets range, length and date checks,
 * with captions taken from the single grid through BillMainFields. Outside single-row audit it
 * also gets price and zero-value rules. Once the loop ends, at least one counted row is required.
 */
using System;
using CommonClient.Bills.BillCheck;
using Grasp.IndustryTrade.Controls;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Bills;
using CommonClient.Bills;
using IndustryTradeClient.StockManage.Bills;
using IndustryTradeClient.StockManage.Bills.BillCheck;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.StockManage.Bills.BillCheck
{
    public class BillIniCommissionChecker : BillBaseChecker
    {
        /// <summary>
        /// Starts as an empty grid and is replaced by the form's MainGrid in the two-argument
        /// constructor. It is used only to find column captions and for the custom-item check.
        /// </summary>
        XWGrid grid = new XWGrid();
        BillIniCommissionForm form = new BillIniCommissionForm(); 

        public BillIniCommissionChecker(TBills ABills)
            : base(ABills)
        {
        }

        /// <summary>
        /// Binds the checker to the form's only grid, against which every checked row is validated.
        /// </summary>
        public BillIniCommissionChecker(TBills ABills, BillIniCommissionForm form)
            : base(ABills)
        {
            this.form = form;
            this.grid = form.MainGrid;
        }

        /// <summary>
        /// Runs the base detail checks and then checks each type 1 row. Failures are collected
        /// instead of thrown, so all rows are always visited.
        /// </summary>
        protected override void CheckDetail()
        {
            base.CheckDetail();

            int iDetailCount = 0;     //[明细]有效行数;

            // Rows are checked in the order FBillData.Details yields them, and each message cites
            // the row's rowNo.
            foreach (BillDetail detail in FBillData.Details)
            {
                //存货类型[usedtype]： 0－数量核算存货 1－金额核算存货 2－费用 3－赠品

                #region 明细检查

                //只检查存货行(金额记帐物资)
                if (detail.usedtype != 1)
                {
                    // Only type 1 rows are validated here. Types 0, 2 and 3 are ignored and do not
                    // count toward the at-least-one-row rule.
                    continue;
                }

                //存货ID[ptypeid]    
                if (detail.ptypeid.Trim().Equals(string.Empty))
                {
                    // A blank ptypeid marks an empty row, which continues before iDetailCount++
                    // and so is never counted.
                    continue;
                }

                //自定义项检查
                CheckCustom3AndCustom4(this.grid as CMXWGrid, detail);

                //明细部分
                //数量[qty]  
                CheckMaxMinValue(detail.qty, -100000000, 100000000, detail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.BillColumnNumField_qty].szDataBaseName).Caption);

                //辅助数量A[fzqty]  
                CheckMaxMinValue(detail.fzqty, -100000000, 100000000, detail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.BillColumnNumField_fzqty].szDataBaseName).Caption);

                //辅助数量B[fzqty2]  
                CheckMaxMinValue(detail.fzqty2, -100000000, 100000000, detail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.BillColumnNumField_fzqty2].szDataBaseName).Caption);

                //单价[price]  
                CheckMaxMinValue(detail.price, -100000000, 100000000, detail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.BillColumnNumField_price].szDataBaseName).Caption);

                //金额[total]
                CheckMaxMinValue(detail.total, -100000000, 100000000, detail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.BillColumnNumField_total].szDataBaseName).Caption);

                //结算单价[settleprice]
                CheckMaxMinValue(detail.settleprice, -100000000, 100000000, detail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.BillColumnNumField_settleprice].szDataBaseName).Caption);

                //结算金额[settletotal]
                CheckMaxMinValue(detail.settletotal, -100000000, 100000000, detail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.BillColumnNumField_settletotal].szDataBaseName).Caption);
                // Beyond the quantity, price and amount ranges, the settlement price and amount
                // get the same ±100000000 range. Here the comment is capped at 255 characters,
                // blockno at 200 and the custom text fields at 60.
                CheckSpecialCharAndLength(detail.comment, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.BillColumnNumField_comment].szDataBaseName).Caption, detail.rowNo, 255);
                CheckSpecialCharAndLength(detail.blockno, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.BillColumnNumField_blockno].szDataBaseName).Caption, detail.rowNo, 200);
                CheckSpecialCharAndLength(detail.freedom01, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.BillColumnNumField_freedom01].szDataBaseName).Caption, detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom02, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.BillColumnNumField_freedom02].szDataBaseName).Caption, detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom03, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.BillColumnNumField_freedom03].szDataBaseName).Caption, detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom04, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.BillColumnNumField_freedom04].szDataBaseName).Caption, detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom05, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.BillColumnNumField_freedom05].szDataBaseName).Caption, detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom06, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.BillColumnNumField_freedom06].szDataBaseName).Caption, detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom07, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.BillColumnNumField_freedom07].szDataBaseName).Caption, detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom08, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.BillColumnNumField_freedom08].szDataBaseName).Caption, detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom09, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.BillColumnNumField_freedom09].szDataBaseName).Caption, detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom10, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.BillColumnNumField_freedom10].szDataBaseName).Caption, detail.rowNo, 60);

                // Custom fields 11 to 13 must be dates, and 14 to 16 must be numbers within
                // ±100000000. Each caption lookup throws KeyNotFoundException if BillMainFields
                // lacks the field.
                CheckDate(detail.freedom11, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.BillColumnNumField_freedom11].szDataBaseName).Caption, detail.rowNo);
                CheckDate(detail.freedom12, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.BillColumnNumField_freedom12].szDataBaseName).Caption, detail.rowNo);
                CheckDate(detail.freedom13, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.BillColumnNumField_freedom13].szDataBaseName).Caption, detail.rowNo);
                CheckMaxMinValue(detail.freedom14, -100000000, 100000000, detail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.BillColumnNumField_freedom14].szDataBaseName).Caption);
                CheckMaxMinValue(detail.freedom15, -100000000, 100000000, detail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.BillColumnNumField_freedom15].szDataBaseName).Caption);
                CheckMaxMinValue(detail.freedom16, -100000000, 100000000, detail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.BillColumnNumField_freedom16].szDataBaseName).Caption);



                // A single-row audit keeps only the format checks above and skips these rules.
                if (this.BillProcessType != TBillProcessType.bptAuditSingle)
                {
                    // The list price and the settlement price are checked separately, so a row
                    // with both negative gets two messages.
                    if (detail.price < 0)
                    {
                        base.FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[单价]不能为负数。", detail.rowNo));
                    }

                    if (detail.settleprice < 0)
                    {
                        base.FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[结算单价]不能为负数。", detail.rowNo));
                    }

                    // A row fails only when amount, settlement amount and qty are all within
                    // 0.00001 of zero. A row with a qty of 0 and a total of 50 passes, while qty
                    // 0, total 0 and settletotal 0.000001 is reported.
                    if (Math.Abs(detail.total) <= 0.00001 && Math.Abs(detail.settletotal) <= 0.00001 && Math.Abs(detail.qty) <= 0.00001)
                    {
                        base.FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[基本数量]不能为0。", detail.rowNo));
                    }
                }

                // The counter grows at the end of the body, so only rows that reached the checks
                // count, whether or not they produced messages.
                iDetailCount++;

                #endregion
            }

            //至少要有一行明细
            if (!(iDetailCount > 0))
            {
                // Added once when no type 1 row with a non-blank ptypeid was found. This includes
                // a bill with no details at all.
                base.FBatchErrorMsg.AddMsg("请至少录入一行数据。");
            }
        }
    }
}
