/*
 * Validates bill detail rows shown in a BillFactStockOutLibForm. CheckDetail first runs the base
 * check, then walks FBillData.Details, skipping rows whose usedtype is not 1 or whose ptypeid is
 * blank. Each remaining row is checked for numeric ranges, text length and characters, and dates.
 * Outside import processing it also gets sign and zero checks on its quantities. Column captions
 * for the messages are looked up in the grid by each field's database name. Problems are added to
 * FBatchErrorMsg, and a bill with no counted row gets one more message.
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
    public class BillFactStockOutLibChecker : BillBaseChecker
    {
        #region 字段
        /// <summary>
        /// The two-argument constructor is the only one that replaces these defaults; with the
        /// one-argument constructor, captions are looked up on this new XWGrid instead of a form's
        /// grid.
        /// </summary>
        private XWGrid grid = new XWGrid();
        private BillFactStockOutLibForm form = new BillFactStockOutLibForm();
        #endregion

        #region 构造方法
        public BillFactStockOutLibChecker(TBills ABills)
            : base(ABills)
        {
        }

        public BillFactStockOutLibChecker(TBills ABills, BillFactStockOutLibForm form)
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
            foreach (BillDetail Item in FBillData.Details)
            {
                // Only rows with usedtype 1 are checked and counted; ptypeid must be non-null
                // here, since Trim on null throws NullReferenceException.
                if (Item.usedtype != 1)
                {
                    continue;
                }
                if (Item.ptypeid.Trim().Equals(string.Empty))
                {
                    continue;
                }
                // grid as CMXWGrid yields null when the grid is not a CMXWGrid.
                CheckCustom3AndCustom4(grid as CMXWGrid, Item);
                // Every numeric field must lie within plus or minus 100000000; the last argument
                // is the column caption used in the message.
                CheckMaxMinValue(Item.qty, -100000000D, 100000000D, Item.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName).Caption);
                CheckMaxMinValue(Item.qtyother, -100000000D, 100000000D, Item.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.qtyother].szDataBaseName).Caption);
                CheckMaxMinValue(Item.fzqty, -100000000D, 100000000D, Item.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.fzqty].szDataBaseName).Caption);
                CheckMaxMinValue(Item.fzqty2, -100000000D, 100000000D, Item.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.fzqty2].szDataBaseName).Caption);
                // Text limits are 255 for comment, 200 for blockno, and 60 for each of freedom01
                // to freedom10.
                CheckSpecialCharAndLength(Item.comment, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.comment].szDataBaseName).Caption, Item.rowNo, 255);
                CheckSpecialCharAndLength(Item.blockno, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.blockno].szDataBaseName).Caption, Item.rowNo, 200);
                CheckSpecialCharAndLength(Item.freedom01, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom01].szDataBaseName).Caption, Item.rowNo, 60);
                CheckSpecialCharAndLength(Item.freedom02, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom02].szDataBaseName).Caption, Item.rowNo, 60);
                CheckSpecialCharAndLength(Item.freedom03, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom03].szDataBaseName).Caption, Item.rowNo, 60);
                CheckSpecialCharAndLength(Item.freedom04, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom04].szDataBaseName).Caption, Item.rowNo, 60);
                CheckSpecialCharAndLength(Item.freedom05, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom05].szDataBaseName).Caption, Item.rowNo, 60);
                CheckSpecialCharAndLength(Item.freedom06, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom06].szDataBaseName).Caption, Item.rowNo, 60);
                CheckSpecialCharAndLength(Item.freedom07, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom07].szDataBaseName).Caption, Item.rowNo, 60);
                CheckSpecialCharAndLength(Item.freedom08, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom08].szDataBaseName).Caption, Item.rowNo, 60);
                CheckSpecialCharAndLength(Item.freedom09, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom09].szDataBaseName).Caption, Item.rowNo, 60);
                CheckSpecialCharAndLength(Item.freedom10, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom10].szDataBaseName).Caption, Item.rowNo, 60);

                // freedom11 to freedom13 are checked as dates, and freedom14 to freedom16 get the
                // same numeric range as the quantities.
                CheckDate(Item.freedom11, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom11].szDataBaseName).Caption, Item.rowNo);
                CheckDate(Item.freedom12, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom12].szDataBaseName).Caption, Item.rowNo);
                CheckDate(Item.freedom13, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom13].szDataBaseName).Caption, Item.rowNo);
                CheckMaxMinValue(Item.freedom14, -100000000D, 100000000D, Item.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom14].szDataBaseName).Caption);
                CheckMaxMinValue(Item.freedom15, -100000000D, 100000000D, Item.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom15].szDataBaseName).Caption);
                CheckMaxMinValue(Item.freedom16, -100000000D, 100000000D, Item.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom16].szDataBaseName).Caption);

                #region 检查非空数值
                // Import processing skips both the sign and the zero checks. The two qty tests
                // overlap: qty -0.000005 is at most -0.000000001 and its absolute value is at most
                // 0.00001, so it gets both the negative and the zero message, while 0.000005 gets
                // only the zero message.
                if (BillProcessType != TBillProcessType.bptImport)
                {
                    if (Item.qty <= -0.000000001)
                    {
                        FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[基本数量]不能为负数。", Item.rowNo));
                    }
                    if (Math.Abs(Item.qty) <= 0.00001)
                    {
                        FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[基本数量]不能为0。", Item.rowNo));
                    }
                }
                // qtyother may be zero; only a value at or below -0.000000001 is reported.
                if (BillProcessType != TBillProcessType.bptImport)
                {
                    if (Item.qtyother <= -0.000000001)
                    {
                        FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[副单位数量]不能为负数。", Item.rowNo));
                    }
                }
                #endregion
                // A row counts even when it produced error messages.
                nRecordCount++;
            }
            // Skipped rows do not count, so a bill whose rows all lack ptypeid or have another
            // usedtype still gets this message.
            if (nRecordCount <= 0)
            {
                FBatchErrorMsg.AddMsg("请至少录入一行数据。");
            }
        }
        #endregion
    }
}
