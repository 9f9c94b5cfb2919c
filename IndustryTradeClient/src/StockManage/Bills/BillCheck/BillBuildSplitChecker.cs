/*
 * Validates the detail rows of a bill that has two kinds of rows, kept in two grids, and adds one
 * message per broken rule to the shared batch error list instead of stopping at the first failure.
 * Each detail row is routed by its usedtype. Type 1 rows use the main grid and BillMainFields, and
 * type 2 rows use the other grid and BillOtherFields. Other types are ignored. The chosen grid and
 * field map only supply the column caption named in each message. Rows with a blank ptypeid are
 * skipped and not counted. Once the loop ends, the bill must have at least one counted row of each
 * kind.
 */
using System;
using System.Collections.Generic;
using CommonClient.Bills;
using Grasp.IndustryTrade.Controls;
using ClientCommonLibrary.Bills.Common;
using IndustryTradeClient.StockManage.Bills;
using ClientCommonLibrary.Bills;
using IndustryTradeClient.StockManage.Bills.BillCheck;
using CommonClient.Bills.BillCheck;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.StockManage.Bills.BillCheck
{
    public class BillBuildSplitChecker : BillBaseChecker
    {
        /// <summary>
        /// These grids start as fresh empty grids, and the two-argument constructor replaces them
        /// with the form's grids. Column captions in error messages are looked up in them.
        /// </summary>
        XWGrid maingrid = new XWGrid();
        XWGrid othergrid = new XWGrid();
        BillBuildSplitForm form = new BillBuildSplitForm(); 

        /// <summary>
        /// Keeps the default empty grids and form, so caption lookups run against grids that have
        /// no link to a real form.
        /// </summary>
        public BillBuildSplitChecker(TBills ABills)
            : base(ABills)
        {
        }

        /// <summary>
        /// Binds the checker to the form's two grids. Type 1 rows are later checked against
        /// MainGrid and type 2 rows against OtherGrid.
        /// </summary>
        public BillBuildSplitChecker(TBills ABills, BillBuildSplitForm form)
            : base(ABills)
        {
            this.form = form;
            this.maingrid = form.MainGrid;
            this.othergrid = form.OtherGrid;
        }

        /// <summary>
        /// Runs the base detail checks first and then walks every detail row. All failures are
        /// collected in FBatchErrorMsg, so one bad row does not stop the later rows from being
        /// checked.
        /// </summary>
        protected override void CheckDetail()
        {
            base.CheckDetail();
            int iMainDetailCount = 0;     //[主物资明细]有效行数;
            int iOtherDetailCount = 0;    //[明细]有效行数;
            // These three selectors are reassigned for each row. Their starting values are never
            // read, because a row that is neither type 1 nor type 2 continues before it uses them.
            bool bIsMain = false;
            XWGrid TempGrid = new XWGrid();
            Dictionary<TBillColumnNumField, BillColumn> DictionaryField = new Dictionary<TBillColumnNumField, BillColumn>();

            foreach (BillDetail detail in FBillData.Details)
            {
                //存货类型[usedtype]： 0－数量核算存货 1－金额核算存货 2－费用 3－赠品
                //主物资        存货类型 为1
                //明细          存货类型 为2
                #region 明细检查

                //只检查主物资或者存货行(金额记帐物资)
                if (detail.usedtype == 1)
                {
                    // A type 1 row is checked against the main grid and field map. bIsMain is used
                    // later only for the negative-amount rule.
                    bIsMain = true;
                    TempGrid = maingrid;
                    DictionaryField = FBills.BillMainFields;
                }
                else if (detail.usedtype == 2)
                {
                    bIsMain = false;
                    TempGrid = othergrid;
                    DictionaryField = FBills.BillOtherFields;
                }
                else
                {
                    // Types 0 and 3 are not validated or counted. A bill holding only such rows
                    // therefore fails the final at-least-one-row check.
                    continue;
                }

                //存货ID[ptypeid]    
                if (detail.ptypeid.Trim().Equals(string.Empty))
                {
                    // A ptypeid that is empty or all whitespace marks an unused row. It is skipped
                    // before counting, so it neither helps nor breaks the row-count rule.
                    continue;
                }

                //累计主物资明细和明细有效行数
                if (detail.usedtype == 1)
                {
                    // The counters grow only for rows that passed both filters above. The final
                    // check reads them.
                    iMainDetailCount++;
                }
                else if (detail.usedtype == 2)
                {
                    iOtherDetailCount++;
                }

                //自定义项检查
                if (detail.usedtype == 1)
                {
                    // The "as" cast yields null when the grid is not a CMXWGrid, and that null is
                    // passed on as it is. The else branch can only see type 2 rows, because all
                    // other types have already continued.
                    CheckCustom3AndCustom4(maingrid as CMXWGrid, detail);
                }
                else
                {
                    CheckCustom3AndCustom4(othergrid as CMXWGrid, detail);
                }


                //明细部分
                //数量[qty]  
                CheckMaxMinValue(detail.qty, -100000000, 100000000, detail.rowNo, TempGrid.FindColumn(DictionaryField[TBillColumnNumField.BillColumnNumField_qty].szDataBaseName).Caption);

                //辅助数量A[fzqty]  
                CheckMaxMinValue(detail.fzqty, -100000000, 100000000, detail.rowNo, TempGrid.FindColumn(DictionaryField[TBillColumnNumField.BillColumnNumField_fzqty].szDataBaseName).Caption);

                //辅助数量B[fzqty2]  
                CheckMaxMinValue(detail.fzqty2, -100000000, 100000000, detail.rowNo, TempGrid.FindColumn(DictionaryField[TBillColumnNumField.BillColumnNumField_fzqty2].szDataBaseName).Caption);

                //其他数量[qtyother] 
                CheckMaxMinValue(detail.qtyother, -100000000, 100000000, detail.rowNo, TempGrid.FindColumn(DictionaryField[TBillColumnNumField.BillColumnNumField_qtyother].szDataBaseName).Caption);

                //单价[price]  
                CheckMaxMinValue(detail.price, -100000000, 100000000, detail.rowNo, TempGrid.FindColumn(DictionaryField[TBillColumnNumField.BillColumnNumField_price].szDataBaseName).Caption);

                //金额[total]
                CheckMaxMinValue(detail.total, -100000000, 100000000, detail.rowNo, TempGrid.FindColumn(DictionaryField[TBillColumnNumField.BillColumnNumField_total].szDataBaseName).Caption);

                //备注[comment]
                CheckSpecialCharAndLength(detail.comment, TempGrid.FindColumn(DictionaryField[TBillColumnNumField.BillColumnNumField_comment].szDataBaseName).Caption, detail.rowNo, 255);

                //批次号[blockno] 
                CheckSpecialCharAndLength(detail.blockno, TempGrid.FindColumn(DictionaryField[TBillColumnNumField.BillColumnNumField_blockno].szDataBaseName).Caption, detail.rowNo, 200);

                //自定义项1[freedom01]  自定义项2[freedom02]  自定义项3[freedom03]   自定义项4[freedom04]   自定义项5[freedom05]
                CheckSpecialCharAndLength(detail.freedom01, TempGrid.FindColumn(DictionaryField[TBillColumnNumField.BillColumnNumField_freedom01].szDataBaseName).Caption, detail.rowNo, 60);
                // The custom text fields are limited to 60 characters, the comment to 255 and
                // blockno to 200. Each caption lookup indexes the row's field dictionary, so a
                // missing TBillColumnNumField key throws KeyNotFoundException instead of adding a
                // message.
                CheckSpecialCharAndLength(detail.freedom02, TempGrid.FindColumn(DictionaryField[TBillColumnNumField.BillColumnNumField_freedom02].szDataBaseName).Caption, detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom03, TempGrid.FindColumn(DictionaryField[TBillColumnNumField.BillColumnNumField_freedom03].szDataBaseName).Caption, detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom04, TempGrid.FindColumn(DictionaryField[TBillColumnNumField.BillColumnNumField_freedom04].szDataBaseName).Caption, detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom05, TempGrid.FindColumn(DictionaryField[TBillColumnNumField.BillColumnNumField_freedom05].szDataBaseName).Caption, detail.rowNo, 60);

                //自定义项6[freedom06]  自定义项7[freedom07]  自定义项8[freedom08]   自定义项9[freedom09]   自定义项10[freedom10]
                CheckSpecialCharAndLength(detail.freedom06, TempGrid.FindColumn(DictionaryField[TBillColumnNumField.BillColumnNumField_freedom06].szDataBaseName).Caption, detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom07, TempGrid.FindColumn(DictionaryField[TBillColumnNumField.BillColumnNumField_freedom07].szDataBaseName).Caption, detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom08, TempGrid.FindColumn(DictionaryField[TBillColumnNumField.BillColumnNumField_freedom08].szDataBaseName).Caption, detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom09, TempGrid.FindColumn(DictionaryField[TBillColumnNumField.BillColumnNumField_freedom09].szDataBaseName).Caption, detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom10, TempGrid.FindColumn(DictionaryField[TBillColumnNumField.BillColumnNumField_freedom10].szDataBaseName).Caption, detail.rowNo, 60);
                // Custom fields 11 to 13 are validated as dates, and fields 14 to 16 get the same
                // ±100000000 numeric range as the quantities.
                CheckDate(detail.freedom11, TempGrid.FindColumn(DictionaryField[TBillColumnNumField.BillColumnNumField_freedom11].szDataBaseName).Caption, detail.rowNo);
                CheckDate(detail.freedom12, TempGrid.FindColumn(DictionaryField[TBillColumnNumField.BillColumnNumField_freedom12].szDataBaseName).Caption, detail.rowNo);
                CheckDate(detail.freedom13, TempGrid.FindColumn(DictionaryField[TBillColumnNumField.BillColumnNumField_freedom13].szDataBaseName).Caption, detail.rowNo);
                CheckMaxMinValue(detail.freedom14, -100000000, 100000000, detail.rowNo, TempGrid.FindColumn(DictionaryField[TBillColumnNumField.BillColumnNumField_freedom14].szDataBaseName).Caption);
                CheckMaxMinValue(detail.freedom15, -100000000, 100000000, detail.rowNo, TempGrid.FindColumn(DictionaryField[TBillColumnNumField.BillColumnNumField_freedom15].szDataBaseName).Caption);
                CheckMaxMinValue(detail.freedom16, -100000000, 100000000, detail.rowNo, TempGrid.FindColumn(DictionaryField[TBillColumnNumField.BillColumnNumField_freedom16].szDataBaseName).Caption);

                // A single-row audit skips these business rules and keeps only the format and
                // range checks above.
                if (this.BillProcessType != TBillProcessType.bptAuditSingle)
                {
                    // The negative-price rule applies only to type 2 rows. A type 1 row with a
                    // price of -5 passes here.
                    if (detail.usedtype == 2 && detail.price < 0)
                    {
                        base.FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[单位成本]不能为负数。", detail.rowNo));
                    }

                    // Zero is tested with a tolerance. A qty of 0.000005 counts as zero, while
                    // 0.00002 passes this rule.
                    if (Math.Abs(detail.qty) <= 0.00001)
                    {
                        base.FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[基本数量]不能为0。", detail.rowNo));
                    }

                    // A negative qty such as -3 fails this rule but not the zero rule above, so it
                    // gets exactly one message.
                    if (detail.qty < 0)
                    {
                        base.FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的{1}不能为负。", detail.rowNo, TempGrid.FindColumn(DictionaryField[TBillColumnNumField.BillColumnNumField_qty].szDataBaseName).Caption));
                    }

                    // Only type 2 rows may not carry a negative total. A main row with a total of
                    // -100 passes.
                    if (!bIsMain && detail.total < 0)
                    {
                        base.FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的{1}不能为负。", detail.rowNo, TempGrid.FindColumn(DictionaryField[TBillColumnNumField.BillColumnNumField_total].szDataBaseName).Caption));
                    }

                    //副单位数量需不能为负数 0是默认值
                    if (detail.qtyother <= -1E-09)
                    {
                        // The threshold accepts 0, which is the default, and tiny float noise. A
                        // qtyother of -5E-10 passes, while -0.01 is reported.
                        base.FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[副单位数量]不能为负数。", detail.rowNo));
                    }
                }
                #endregion
            }

            //至少要有一行主物资行和拆分物资行
            if ((iMainDetailCount <= 0) || (iOtherDetailCount <= 0))
            {
                // Both kinds are required. For example, two main rows and no type 2 rows give
                // iOtherDetailCount = 0 and add this message.
                base.FBatchErrorMsg.AddMsg("请至少录入一行数据。");
            }
        }
    }
}
