/*
 * Validates the detail rows of an initial stock count bill, after the base checker's own detail
 * checks. A row is checked only when usedtype is 1 and ptypeid is not blank. Each such row gets
 * checks for custom attributes, numeric ranges, text length and characters, and date custom
 * fields. Unless the process type is bptCheckNo, its quantities must also not be negative or zero.
 * Each message names the row number and the grid column caption found through BillMainFields. If
 * no row qualifies, one message asks for at least one row.
 */
namespace IndustryTradeClient.StockManage.Bills.BillCheck
{
    using System;
    using Carpa.Collections;
    using Galbenia.Windows.Controls;
    using ClientCommonLibrary.Bills.Common;
    using Grasp.IndustryTrade.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;

    /// <summary>
    /// 初始盘点单审核管理。
    /// </summary>
	public class BillIniFactStockChecker : CommonClient.Bills.BillCheck.BillBaseChecker
	{
        /// <summary>
        /// Only the two-argument constructor binds these to the real form and its MainGrid.
        /// CheckDetail reads every column caption from grid.
        /// </summary>
        XWGrid grid = new XWGrid();
        BillIniFactStockForm form = new BillIniFactStockForm();
        /// <summary>
        /// 初始盘点单审核。
        /// </summary>
        /// <param name="ABills">初始盘点单。</param>
        public BillIniFactStockChecker(TBills ABills)
            : base(ABills)
        {
        }

        /// <summary>
        /// 初始盘点单审核管理。
        /// </summary>
        /// <param name="ABills">初始盘点单。</param>
        /// <param name="form">单据窗体。</param> 
        public BillIniFactStockChecker(TBills ABills, BillIniFactStockForm form)
            : base(ABills)
        {
            this.form = form;
            this.grid = form.MainGrid;
        }

        /// <summary>
        /// 审核单据明细数据。
        /// </summary>
		protected override void CheckDetail()
		{
			base.CheckDetail();
            int billDataCountNo = 0;
            foreach (BillDetail detail in this.FBillData.Details)
            {

                // Rows that are not inventory rows, and rows with a blank ptypeid, are skipped and
                // not counted toward the required row.
                if (detail.usedtype != 1)//存货行
                    continue;
                if (detail.ptypeid.Trim().Equals(string.Empty))
                {
                    continue;
                }
                // 审核存货辅助属性。
                this.CheckCustom3AndCustom4(this.grid as CMXWGrid, detail);

                // Each numeric field is checked against the range -100000000 to 100000000. The
                // caption used in the message is that of the grid column mapped to the field.
                CheckMaxMinValue(detail.qty, -100000000.0, 100000000.0, detail.rowNo, this.grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FQty].szDataBaseName).Caption);//数量
                CheckMaxMinValue(detail.fzqty, -100000000.0, 100000000.0, detail.rowNo, this.grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FQtyFZ].szDataBaseName).Caption);//辅助数量
                CheckMaxMinValue(detail.fzqty2, -100000000.0, 100000000.0, detail.rowNo, this.grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FQtyFZ2].szDataBaseName).Caption);//辅助数量2 

                // Length limits: 255 for the comment, 200 for blockno and 60 for each of freedom01
                // to freedom10.
                CheckSpecialCharAndLength(detail.comment, this.grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FCommentDetail].szDataBaseName).Caption, detail.rowNo, 255);//备注 
                CheckSpecialCharAndLength(detail.blockno, this.grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FBlockNo].szDataBaseName).Caption, detail.rowNo, 200);//货位

                CheckSpecialCharAndLength(detail.freedom01, this.grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FFdom01].szDataBaseName).Caption, detail.rowNo, 60);//自定义项
                CheckSpecialCharAndLength(detail.freedom02, this.grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FFdom02].szDataBaseName).Caption, detail.rowNo, 60);//自定义项
                CheckSpecialCharAndLength(detail.freedom03, this.grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FFdom03].szDataBaseName).Caption, detail.rowNo, 60);//自定义项
                CheckSpecialCharAndLength(detail.freedom04, this.grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FFdom04].szDataBaseName).Caption, detail.rowNo, 60);//自定义项
                CheckSpecialCharAndLength(detail.freedom05, this.grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FFdom05].szDataBaseName).Caption, detail.rowNo, 60);//自定义项
                CheckSpecialCharAndLength(detail.freedom06, this.grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FFdom06].szDataBaseName).Caption, detail.rowNo, 60);//自定义项 
                CheckSpecialCharAndLength(detail.freedom07, this.grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FFdom07].szDataBaseName).Caption, detail.rowNo, 60);//自定义项
                CheckSpecialCharAndLength(detail.freedom08, this.grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FFdom08].szDataBaseName).Caption, detail.rowNo, 60);//自定义项
                CheckSpecialCharAndLength(detail.freedom09, this.grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FFdom09].szDataBaseName).Caption, detail.rowNo, 60);//自定义项
                CheckSpecialCharAndLength(detail.freedom10, this.grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FFdom10].szDataBaseName).Caption, detail.rowNo, 60);//自定义项

                // freedom11 to freedom13 are checked as dates, and freedom14 to freedom16 below as
                // numeric ranges.
                this.CheckDate(detail.freedom11, this.grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FFdom11].szDataBaseName).Caption, detail.rowNo);//自定义项
                this.CheckDate(detail.freedom12, this.grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FFdom12].szDataBaseName).Caption, detail.rowNo);//自定义项
                this.CheckDate(detail.freedom13, this.grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FFdom13].szDataBaseName).Caption, detail.rowNo);//自定义项               

                CheckMaxMinValue(detail.freedom14, -100000000.0, 100000000.0, detail.rowNo, this.grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FFdom14].szDataBaseName).Caption);//自定义项
                CheckMaxMinValue(detail.freedom15, -100000000.0, 100000000.0, detail.rowNo, this.grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FFdom15].szDataBaseName).Caption);//自定义项
                CheckMaxMinValue(detail.freedom16, -100000000.0, 100000000.0, detail.rowNo, this.grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FFdom16].szDataBaseName).Caption);//自定义项

                // qty at or below -1e-9 counts as negative, and |qty| at or below 1e-5 counts as
                // zero. For example, qty -0.000005 gets both messages, while -0.0000000005 gets
                // only the zero message.
                if (base.BillProcessType != TBillProcessType.bptCheckNo)
                {
                    if (detail.qty <= -0.000000001) this.FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[基本数量]不能为负数。", detail.rowNo));
                    if (Math.Abs(detail.qty) <= 0.00001) this.FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[基本数量]不能为0。", detail.rowNo));
                }
                // Only the sign of qtyother is checked here, with the same -1e-9 threshold; this
                // checker applies no range check to qtyother.
                if (base.BillProcessType != TBillProcessType.bptCheckNo)
                {
                    if (detail.qtyother <= -0.000000001) this.FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[副单位数量]不能为负数。", detail.rowNo));
                }
                // A row counts once it passes the two skips, even if it produced errors.
                billDataCountNo++;
                
            }
            // Runs after the loop, so an empty detail list or one with only skipped rows gives
            // this single message.
            if (!(billDataCountNo > 0)) this.FBatchErrorMsg.AddMsg("请至少录入一行数据。");
		}
	}
}
