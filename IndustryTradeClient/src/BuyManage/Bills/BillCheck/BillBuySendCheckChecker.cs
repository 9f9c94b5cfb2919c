/*
 * Validates the detail rows of a buy send-check bill and collects every problem in FBatchErrorMsg.
 * After the base detail checks, each row with a product id gets the style/colour check, range
 * checks on its quantity fields and numeric extra fields, text length checks and date checks, and
 * then a base-quantity rule. Unlike the buy-back checker there is no usedtype filter and no price,
 * amount, discount or tax check. The quantity rule also applies to every row, whatever the process
 * type.
 */
using System;
using System.Windows.Controls;

using CommonClient.Bills.BillCheck;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary.Bills.Common;
using Grasp.IndustryTrade.Controls;
namespace IndustryTradeClient.BuyManage.Bills.BillCheck
{
	public class BillBuySendCheckChecker:BillBaseChecker
	{
        /// <summary>
        /// Placeholder grid and form, replaced by the form's MainGrid in the two-argument
        /// constructor. Column captions for every check are looked up through this grid.
        /// </summary>
        XWGrid grid = new XWGrid();
        BillBuySendCheckForm form = new BillBuySendCheckForm();

        public BillBuySendCheckChecker(TBills ABills) :
       	    base(ABills)
        {
        }

        public BillBuySendCheckChecker(TBills ABills, BillBuySendCheckForm form) :
       	    base(ABills)
        {
            this.form = form;
            this.grid = form.MainGrid;
        }
		
		/// <summary>
		/// Base checks run first. Each row's problems are then added as messages, without throwing,
		/// so all rows are examined in one pass.
		/// </summary>
		protected override void CheckDetail()
		{
            base.CheckDetail();
            int invCount = 0;
            // Only rows with a blank product id, treated as empty lines, are skipped and left out
            // of invCount.
            foreach (BillDetail bd in this.FBillData.Details)
            {
                //空行判断
                if (bd.ptypeid.Trim().Equals(string.Empty))
                    continue;

                //增加风格颜色检测
                this.CheckCustom3AndCustom4(this.grid as CMXWGrid, bd);


                // Captions are resolved from the grid by the database field name in
                // FBills.BillMainFields. All three quantity fields use the bounds -100000000 to
                // 100000000.
                this.CheckMaxMinValue(bd.qty, -100000000, 100000000, bd.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.c20].szDataBaseName).Caption);
                this.CheckMaxMinValue(bd.fzqty, -100000000, 100000000, bd.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.c21].szDataBaseName).Caption);
                this.CheckMaxMinValue(bd.fzqty2, -100000000, 100000000, bd.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.c133].szDataBaseName).Caption);
                this.CheckSpecialCharAndLength(bd.comment, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.c34].szDataBaseName).Caption, bd.rowNo, 255);
                this.CheckSpecialCharAndLength(bd.blockno, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.c35].szDataBaseName).Caption, bd.rowNo, 200);
                this.CheckSpecialCharAndLength(bd.freedom01, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.c41].szDataBaseName).Caption, bd.rowNo, 60);
                this.CheckSpecialCharAndLength(bd.freedom02, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.c42].szDataBaseName).Caption, bd.rowNo, 60);
                this.CheckSpecialCharAndLength(bd.freedom03, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.c43].szDataBaseName).Caption, bd.rowNo, 60);
                this.CheckSpecialCharAndLength(bd.freedom04, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.c44].szDataBaseName).Caption, bd.rowNo, 60);
                this.CheckSpecialCharAndLength(bd.freedom05, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.c45].szDataBaseName).Caption, bd.rowNo, 60);
                this.CheckSpecialCharAndLength(bd.freedom06, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.c80].szDataBaseName).Caption, bd.rowNo, 60);
                this.CheckSpecialCharAndLength(bd.freedom07, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.c81].szDataBaseName).Caption, bd.rowNo, 60);
                this.CheckSpecialCharAndLength(bd.freedom08, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.c82].szDataBaseName).Caption, bd.rowNo, 60);
                this.CheckSpecialCharAndLength(bd.freedom09, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.c83].szDataBaseName).Caption, bd.rowNo, 60);
                this.CheckSpecialCharAndLength(bd.freedom10, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.c84].szDataBaseName).Caption, bd.rowNo, 60);
                this.CheckDate(bd.freedom11, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.c111].szDataBaseName).Caption, bd.rowNo);
                this.CheckDate(bd.freedom12, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.c112].szDataBaseName).Caption, bd.rowNo);
                this.CheckDate(bd.freedom13, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.c113].szDataBaseName).Caption, bd.rowNo);
                this.CheckMaxMinValue(bd.freedom14, -100000000, 100000000, bd.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.c114].szDataBaseName).Caption);
                this.CheckMaxMinValue(bd.freedom15, -100000000, 100000000, bd.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.c115].szDataBaseName).Caption);
                this.CheckMaxMinValue(bd.freedom16, -100000000, 100000000, bd.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.c116].szDataBaseName).Caption);
                // 基数量
                if (bd.qty <= -0.000000001)
                    this.FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[基本数量]不能为负数。", bd.rowNo));
                // The negative and zero tests overlap near zero. For example, qty -0.000001 is at
                // or below -0.000000001 and also has Abs at or below 0.00001, so both messages are
                // added. qty -0.0000000005 is above the negative threshold, so it gets only the
                // zero message.
                if (Math.Abs(bd.qty) <= 0.00001)
                    this.FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[基本数量]不能为0。", bd.rowNo));
                // Every non-blank row is counted. A bill with none gets the message asking for at
                // least one row of data.
                invCount++;
            }
            if (invCount <= 0)
                this.FBatchErrorMsg.AddMsg("请至少录入一行数据。");
        }
	}
}
