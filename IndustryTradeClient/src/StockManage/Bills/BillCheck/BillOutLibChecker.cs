/*
 * Validates bill detail rows shown in a BillOutLibForm. CheckDetail runs the base check, then goes
 * through FBillData.Details, skipping rows whose usedtype is not 1 or whose ptypeid is blank. Each
 * remaining row is checked for numeric ranges, including price and total, for text length and
 * characters, and for dates. Outside import processing it also requires a nonzero qty and, when
 * the bill's appoint value is 1, a non-negative price. Messages use column captions from the grid
 * and are added to FBatchErrorMsg. A bill with no counted row gets one more message.
 */
using System;
using Carpa.Collections;
using ClientCommonLibrary.Bills.Common;
using CommonClient.Bills.BillCheck;
using Grasp.IndustryTrade.Controls;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using System.Windows;

namespace IndustryTradeClient.StockManage.Bills.BillCheck
{
    public class BillOutLibChecker : BillBaseChecker
    {
        #region 字段
        /// <summary>
        /// The two-argument constructor is the only one that replaces these defaults; with the
        /// one-argument constructor, captions are looked up on this new XWGrid.
        /// </summary>
        private XWGrid grid = new XWGrid();
        private BillOutLibForm form = new BillOutLibForm();
        #endregion

        #region 构造方法
        public BillOutLibChecker(TBills ABills)
            : base(ABills)
        {
        }

        public BillOutLibChecker(TBills ABills, BillOutLibForm form)
            : base(ABills)
        {
            this.form = form;
            // The form's MainGrid replaces the default grid, so messages use that form's column
            // captions.
            grid = form.MainGrid;
        }
        #endregion

        #region 重载校验方法
        /// <summary>
        /// 正文校验函数，主要实现对单据的正文内各栏目的合法性校验。
        /// 并保留必要的校验信息，校验函数的内容跟不同的单据密切相关。
        /// </summary>
        /// 
        protected override void CheckDetail()
        {
            //检查正文是否为空
            base.CheckDetail();

            int nRecordCount = 0;
            foreach (BillDetail item in FBillData.Details)
            {
                // Rows with another usedtype are neither validated nor counted; a null ptypeid
                // would make Trim throw NullReferenceException.
                if (item.usedtype != 1)
                {
                    continue;
                }
                if (item.ptypeid.Trim().Equals(string.Empty))
                {
                    continue;
                }
                // The grid is passed as CMXWGrid, which is null when it is not one.
                CheckCustom3AndCustom4(grid as CMXWGrid, item);
                // The range of plus or minus 100000000 applies to the quantities and also to price
                // and total.
                CheckMaxMinValue(item.qty, -100000000D, 100000000D, item.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName).Caption);
                CheckMaxMinValue(item.fzqty, -100000000D, 100000000D, item.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.fzqty].szDataBaseName).Caption);
                CheckMaxMinValue(item.fzqty2, -100000000D, 100000000D, item.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.fzqty2].szDataBaseName).Caption);
                CheckMaxMinValue(item.qtyother, -100000000D, 100000000D, item.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.qtyother].szDataBaseName).Caption);
                CheckMaxMinValue(item.price, -100000000D, 100000000D, item.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.price].szDataBaseName).Caption);
                CheckMaxMinValue(item.total, -100000000D, 100000000D, item.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.total].szDataBaseName).Caption);
                // Text limits are 255 for comment, 200 for blockno, and 60 for each of freedom01
                // to freedom10.
                CheckSpecialCharAndLength(item.comment, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.comment].szDataBaseName).Caption, item.rowNo, 255);
                CheckSpecialCharAndLength(item.blockno, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.blockno].szDataBaseName).Caption, item.rowNo, 200);
                CheckSpecialCharAndLength(item.freedom01, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom01].szDataBaseName).Caption, item.rowNo, 60);
                CheckSpecialCharAndLength(item.freedom02, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom02].szDataBaseName).Caption, item.rowNo, 60);
                CheckSpecialCharAndLength(item.freedom03, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom03].szDataBaseName).Caption, item.rowNo, 60);
                CheckSpecialCharAndLength(item.freedom04, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom04].szDataBaseName).Caption, item.rowNo, 60);
                CheckSpecialCharAndLength(item.freedom05, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom05].szDataBaseName).Caption, item.rowNo, 60);
                CheckSpecialCharAndLength(item.freedom06, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom06].szDataBaseName).Caption, item.rowNo, 60);
                CheckSpecialCharAndLength(item.freedom07, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom07].szDataBaseName).Caption, item.rowNo, 60);
                CheckSpecialCharAndLength(item.freedom08, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom08].szDataBaseName).Caption, item.rowNo, 60);
                CheckSpecialCharAndLength(item.freedom09, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom09].szDataBaseName).Caption, item.rowNo, 60);
                CheckSpecialCharAndLength(item.freedom10, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom10].szDataBaseName).Caption, item.rowNo, 60);

                // freedom11 to freedom13 are checked as dates, and freedom14 to freedom16 use the
                // numeric range.
                CheckDate(item.freedom11, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom11].szDataBaseName).Caption, item.rowNo);
                CheckDate(item.freedom12, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom12].szDataBaseName).Caption, item.rowNo);
                CheckDate(item.freedom13, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom13].szDataBaseName).Caption, item.rowNo);
                CheckMaxMinValue(item.freedom14, -100000000D, 100000000D, item.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom14].szDataBaseName).Caption);
                CheckMaxMinValue(item.freedom15, -100000000D, 100000000D, item.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom15].szDataBaseName).Caption);
                CheckMaxMinValue(item.freedom16, -100000000D, 100000000D, item.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom16].szDataBaseName).Caption);

                #region 检查非空数值
                if (BillProcessType != TBillProcessType.bptImport)
                {
                    // The price sign is checked only when the bill's appoint value is 1; with any
                    // other value a negative price passes here and is still bounded by the range
                    // check.
                    if (FBillData.appoint == 1)
                    {
                        if (item.price < 0)
                        {
                            FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[单位成本]不能为负数。", item.rowNo));
                        }
                    }
                    // Only the magnitude is tested, so a negative qty passes this block; qty
                    // 0.000008 has an absolute value of at most 0.00001 and is reported as zero,
                    // while -0.5 is not.
                    if (Math.Abs(item.qty) <= 0.00001)
                    {
                        FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[基本数量]不能为0。", item.rowNo));
                    }
                }
                #endregion
                nRecordCount++;
            }
            // Counting happens after all checks, so a row with errors still counts, and only a
            // bill with no eligible row gets this message.
            if (nRecordCount <= 0)
            {
                FBatchErrorMsg.AddMsg("请至少录入一行数据。");
            }
        }
        #endregion
    }
}
