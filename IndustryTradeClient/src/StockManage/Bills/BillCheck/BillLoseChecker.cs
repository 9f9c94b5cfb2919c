/*
 * Validates the detail rows of a loss bill, after the base checker's own detail checks. A row is
 * checked only when usedtype is 1 and ptypeid is not blank. Each such row gets checks for custom
 * attributes, ranges for quantities, price and amount, text length and characters, and date custom
 * fields. Unless the process type is bptCheckNo, it also gets sign and zero checks. Errors are
 * collected in FBatchErrorMsg with row numbers and grid column captions. If no row qualifies, one
 * message asks for at least one row.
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
    /// 报损单审核管理。
    /// </summary>
	public class BillLoseChecker : CommonClient.Bills.BillCheck.BillBaseChecker
	{
        /// <summary>
        /// These stay freshly created unless the two-argument constructor replaces them with the
        /// form and its MainGrid. Every caption lookup in CheckDetail goes through grid.
        /// </summary>
        XWGrid grid = new XWGrid();
        BillLoseForm form = new BillLoseForm();
        /// <summary>
        /// 报损单审核。
        /// </summary>
        /// <param name="ABills">报损单。</param>
        public BillLoseChecker(TBills ABills)
            : base(ABills)
        {
        }

        /// <summary>
        /// 报损单审核管理。
        /// </summary>
        /// <param name="ABills">报损单。</param>
        /// <param name="form">单据窗体。</param> 
        public BillLoseChecker(TBills ABills, BillLoseForm form)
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

                // Skipped rows, meaning non-inventory rows or rows with a blank ptypeid, get no
                // checks and do not count toward the required row.
                if (detail.usedtype != 1)//存货行
                    continue;
                if (detail.ptypeid.Trim().Equals(string.Empty))
                {
                    continue;
                }
                // 审核存货辅助属性。
                this.CheckCustom3AndCustom4(this.grid as CMXWGrid, detail);

                // Quantities, qtyother, price and total are each limited to -100000000 to
                // 100000000. The message uses the caption of the grid column mapped to the field.
                CheckMaxMinValue(detail.qty, -100000000.0, 100000000.0, detail.rowNo, this.grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FQty].szDataBaseName).Caption);//数量
                CheckMaxMinValue(detail.fzqty, -100000000.0, 100000000.0, detail.rowNo, this.grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FQtyFZ].szDataBaseName).Caption);//辅助数量
                CheckMaxMinValue(detail.fzqty2, -100000000.0, 100000000.0, detail.rowNo, this.grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FQtyFZ2].szDataBaseName).Caption);//辅助数量2
                CheckMaxMinValue(detail.qtyother, -100000000.0, 100000000.0, detail.rowNo, this.grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FQtyOther].szDataBaseName).Caption);//副单位数量
                CheckMaxMinValue(detail.price, -100000000.0, 100000000.0, detail.rowNo, this.grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FPrice].szDataBaseName).Caption);//单价
                CheckMaxMinValue(detail.total, -100000000.0, 100000000.0, detail.rowNo, this.grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FTotal].szDataBaseName).Caption);//金额

                // Text limits: 255 for the comment, 200 for blockno and 60 for each of freedom01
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

                // freedom11 to freedom13 are validated as dates.
                this.CheckDate(detail.freedom11, this.grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FFdom11].szDataBaseName).Caption, detail.rowNo);//自定义项
                this.CheckDate(detail.freedom12, this.grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FFdom12].szDataBaseName).Caption, detail.rowNo);//自定义项
                this.CheckDate(detail.freedom13, this.grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FFdom13].szDataBaseName).Caption, detail.rowNo);//自定义项               

                // freedom14 to freedom16 are numeric custom fields with the same range as the
                // quantities.
                CheckMaxMinValue(detail.freedom14, -100000000.0, 100000000.0, detail.rowNo, this.grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FFdom14].szDataBaseName).Caption);//自定义项
                CheckMaxMinValue(detail.freedom15, -100000000.0, 100000000.0, detail.rowNo, this.grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FFdom15].szDataBaseName).Caption);//自定义项
                CheckMaxMinValue(detail.freedom16, -100000000.0, 100000000.0, detail.rowNo, this.grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FFdom16].szDataBaseName).Caption);//自定义项

                // Under bptCheckNo the sign and zero checks are skipped, but the range and text
                // checks above still run.
                if (base.BillProcessType != TBillProcessType.bptCheckNo)
                {
                    // qty at or below -1e-9 is flagged as negative, and |qty| at or below 1e-5 as
                    // zero. For example, qty -0.00002 gets only the negative message, while
                    // 0.000008 gets only the zero message.
                    if (detail.qty <= -0.000000001) this.FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[基本数量]不能为负数。", detail.rowNo));
                    if (Math.Abs(detail.qty) <= 0.00001) this.FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[基本数量]不能为0。", detail.rowNo));
                    // qtyother may be zero but not below -1e-9, and it also had to pass the range
                    // check above.
                    if (detail.qtyother <= -0.000000001) this.FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[副单位数量]不能为负数。", detail.rowNo));
                }
                // Counted whether or not the row produced errors.
                billDataCountNo++;
                
            }
            // Reached with a count of 0 when the bill has no details or only skipped rows, and
            // then adds one message.
            if (!(billDataCountNo > 0)) this.FBatchErrorMsg.AddMsg("请至少录入一行数据。");
		}
	}
}
