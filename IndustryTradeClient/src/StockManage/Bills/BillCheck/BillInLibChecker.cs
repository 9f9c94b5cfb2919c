/*
 * Adds stock-in detail checks on top of BillBaseChecker. Each detail row with usedtype 1 and a
 * non-blank ptypeid has its numeric fields range-checked, its comment, block and custom text
 * fields checked for special characters and length, and its custom date fields checked. Unless the
 * bill is a red-info sale bill, such a row also must have a non-negative price and a non-zero base
 * quantity. Errors go into FBatchErrorMsg with the row number and the grid column caption, and a
 * bill with no such row gets one more error.
 */
using System;
using CommonClient.Bills.BillCheck;
using ClientCommonLibrary.Bills.Common;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.StockManage.Bills.BillCheck
{
    /// <summary>
    /// 入库单前台校验
    /// </summary>
    public class BillInLibChecker : BillBaseChecker
    {
        /// <summary>
        /// The one-argument constructor keeps these blank defaults. The two-argument one replaces
        /// them with the bill form and its MainGrid, whose columns supply the captions in error
        /// messages.
        /// </summary>
        private XWGrid grid = new XWGrid();
        private BillInLibForm form = new BillInLibForm();

        public BillInLibChecker(TBills ABills)
            : base(ABills)
        {
        }

        public BillInLibChecker(TBills ABills, BillInLibForm form)
            : base(ABills)
        {
                        this.form = form;
            this.grid = form.MainGrid;
        }


        /// <summary>
        /// The base checks run first; this method only adds messages to the same FBatchErrorMsg.
        /// </summary>
        protected override void CheckDetail()
        {
            base.CheckDetail();
            // Counts rows that pass both filters below; if it is still 0 after the loop, "enter at
            // least one row" is reported.
            int count = 0;
            BillDetail detail;
            //判断数量、单价、总金额的大小，并提出错误消息
            foreach (BillDetail item in FBillData.Details)
            {
                detail = item;
                // Rows whose usedtype is not 1, or whose ptypeid is blank after trimming, are
                // skipped and not counted.
                if (detail.usedtype != 1 )
                    continue;
                if (detail.ptypeid.Trim().Equals(string.Empty))
                    continue;

                CheckCustom3AndCustom4(grid as CMXWGrid, detail);
                // Each range check passes the value, the bounds −100,000,000 and 100,000,000, the
                // row number, and the caption of the grid column mapped to that field in
                // FBills.BillMainFields.
                CheckMaxMinValue(detail.qty, -100000000, 100000000, detail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName).Caption);
                CheckMaxMinValue(detail.fzqty, -100000000, 100000000, detail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.fzqty].szDataBaseName).Caption);
                CheckMaxMinValue(detail.fzqty2, -100000000, 100000000, detail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.fzqty2].szDataBaseName).Caption);
                CheckMaxMinValue(detail.qtyother, -100000000, 100000000, detail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.qtyother].szDataBaseName).Caption);
                CheckMaxMinValue(detail.price, -100000000, 100000000, detail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.price].szDataBaseName).Caption);
                CheckMaxMinValue(detail.total, -100000000, 100000000, detail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.total].szDataBaseName).Caption);

                //明细行的备注和自定义列过长验证
                CheckSpecialCharAndLength(detail.comment, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.comment].szDataBaseName).Caption, detail.rowNo, 255);
                // Length limits: comment 255, blockno 200, and each of freedom01 to freedom10 is
                // limited to 60.
                CheckSpecialCharAndLength(detail.blockno, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.blockno].szDataBaseName).Caption, detail.rowNo, 200);
                CheckSpecialCharAndLength(detail.freedom01, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom1].szDataBaseName).Caption, detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom02, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom2].szDataBaseName).Caption, detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom03, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom3].szDataBaseName).Caption, detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom04, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom4].szDataBaseName).Caption, detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom05, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom5].szDataBaseName).Caption, detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom06, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom6].szDataBaseName).Caption, detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom07, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom7].szDataBaseName).Caption, detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom08, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom8].szDataBaseName).Caption, detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom09, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom9].szDataBaseName).Caption, detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom10, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom10].szDataBaseName).Caption, detail.rowNo, 60);
                //自定义备注的校验
                CheckDate(detail.freedom11, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.defcomment11].szDataBaseName).Caption, detail.rowNo);
                // freedom11 to freedom13 are checked as dates against the defcomment11–13
                // captions; freedom14 to freedom16 are range-checked like the quantities.
                CheckDate(detail.freedom12, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.defcomment12].szDataBaseName).Caption, detail.rowNo);
                CheckDate(detail.freedom13, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.defcomment13].szDataBaseName).Caption, detail.rowNo);
                CheckMaxMinValue(detail.freedom14, -100000000, 100000000, detail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.defcomment14].szDataBaseName).Caption);
                CheckMaxMinValue(detail.freedom15, -100000000, 100000000, detail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.defcomment15].szDataBaseName).Caption);
                CheckMaxMinValue(detail.freedom16, -100000000, 100000000, detail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.defcomment16].szDataBaseName).Caption);

                #region 检查单价不能为负,基本数量不能为0
                // Red-info sale bills skip both rules. Otherwise a quantity with absolute value at
                // most 1e-5 counts as zero, so 0.000004 is rejected and 0.001 passes.
                if (BillProcessType  != TBillProcessType.btRedInfoSaleBill)
                {
                    if (detail.price < 0)
                        FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[单价]不能为负数。", detail.rowNo));
                    if (Math.Abs(detail.qty) <= 1e-5)
                       FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[基本数量]不能为0。", detail.rowNo));
                }
                #endregion

                // Incremented only after all checks on the row, so skipped rows never count.
                count++;
            }
            if (!(count > 0))
                FBatchErrorMsg.AddMsg("请至少录入一行数据。");
        }

    }
}
