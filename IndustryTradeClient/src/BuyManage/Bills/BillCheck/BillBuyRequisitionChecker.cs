/*
 * Validates the detail rows of a purchase requisition bill and collects every problem as a message
 * in FBatchErrorMsg rather than stopping at the first one. CheckDetail runs the base checks, then
 * walks FBillData.Details and checks each eligible row's numeric ranges, text lengths and dates.
 * It labels each message with the caption of the grid column found by the field's database name.
 * Outside imports it also rejects negative prices and negative or zero quantities, and it requires
 * at least one eligible row.
 */
using System;
using ClientCommonLibrary.Bills.Common;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using Galbenia.Windows.Controls;
using System.ServiceModel;
using CommonClient;
using CommonClient.Bills.BillCheck;

namespace IndustryTradeClient.BuyManage.Bills.BillCheck
{
    /// <summary>
    /// 采购申请单校验类
    /// </summary>
    public class BillBuyRequisitionChecker : CommonClient.Bills.BillCheck.BillBaseChecker
    {
        /// <summary>
        /// Column captions for messages are looked up in this grid; only the form-taking
        /// constructor replaces it with the form's grid.
        /// </summary>
        XWGrid grid = new XWGrid();
        BillBuyRequisitionForm form = new BillBuyRequisitionForm();

        /// <summary>
        /// Keeps the freshly created grid and form, so caption lookups go to a grid not tied to any
        /// shown form.
        /// </summary>
        public BillBuyRequisitionChecker(TBills ABills)
            : base(ABills)
        {
        }

        public BillBuyRequisitionChecker(TBills ABills, BillBuyRequisitionForm form):
            base(ABills)
        {
            // The form and its MainGrid are stored so that message labels match the columns on the
            // displayed bill.
            this.form = form;
            this.grid = form.MainGrid;
        }

        /// <summary>
        /// 对表体数据务进行校验
        /// </summary>
        protected override void CheckDetail()
        {
            // Base detail checks run first, so their messages come before the row messages added
            // here.
            base.CheckDetail();
            // Counts only rows that pass both filters below; it drives the empty-bill check at the
            // end.
            int iCount = 0;
            foreach (BillDetail item in FBillData.Details)
            {                
                // Only rows with usedtype 1 are validated or counted.
                if (item.usedtype != 1)
                {
                    continue;
                }
                // Rows whose ptypeid is empty or only whitespace are skipped and not counted.
                if (item.ptypeid.Trim().Equals(string.Empty)) continue;
                CheckCustom3AndCustom4(grid as CMXWGrid,item);
                // Quantities, price and total share the bounds -1e+08 and 1e+08.
                CheckMaxMinValue(item.qty, -1e+08, 1e+08, item.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcfid_qtyid].szDataBaseName).Caption);
                CheckMaxMinValue(item.fzqty, -1e+08, 1e+08, item.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcfid_fzqtyid].szDataBaseName).Caption);
                CheckMaxMinValue(item.fzqty2, -1e+08, 1e+08, item.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcfid_fzqty2id].szDataBaseName).Caption);
                CheckMaxMinValue(item.price, -1e+08, 1e+08, item.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcfid_priceid].szDataBaseName).Caption);
                CheckMaxMinValue(item.total, -1e+08, 1e+08, item.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcfid_totalid].szDataBaseName).Caption);
                // The row comment is limited to 255 characters, and freedom01 to freedom10 below
                // to 60 each.
                CheckSpecialCharAndLength(item.comment, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcfid_commentid].szDataBaseName).Caption, item.rowNo, 255);
                CheckSpecialCharAndLength(item.freedom01, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcff_ddhid].szDataBaseName).Caption, item.rowNo, 60);
                CheckSpecialCharAndLength(item.freedom02, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcff_gsdhid].szDataBaseName).Caption, item.rowNo, 60);
                CheckSpecialCharAndLength(item.freedom03, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcff_wfddhid].szDataBaseName).Caption, item.rowNo, 60);
                CheckSpecialCharAndLength(item.freedom04, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcff_cpddhid].szDataBaseName).Caption, item.rowNo, 60);
                CheckSpecialCharAndLength(item.freedom05, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcff_clddhid].szDataBaseName).Caption, item.rowNo, 60);
                CheckSpecialCharAndLength(item.freedom06, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcff_ctthid].szDataBaseName).Caption, item.rowNo, 60);
                CheckSpecialCharAndLength(item.freedom07, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcff_ptthid].szDataBaseName).Caption, item.rowNo, 60);
                CheckSpecialCharAndLength(item.freedom08, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcff_rkthid].szDataBaseName).Caption, item.rowNo, 60);
                CheckSpecialCharAndLength(item.freedom09, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcff_khthid].szDataBaseName).Caption, item.rowNo, 60);
                CheckSpecialCharAndLength(item.freedom10, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcff_jhfthid].szDataBaseName).Caption, item.rowNo, 60);
                // freedom11 to freedom13 are checked as dates, and freedom14 to freedom16 use the
                // same numeric bounds as the quantities.
                CheckDate(item.freedom11, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcff_cctthid].szDataBaseName).Caption, item.rowNo);
                CheckDate(item.freedom12, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcff_ggthid].szDataBaseName).Caption, item.rowNo);
                CheckDate(item.freedom13, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcff_bjthid].szDataBaseName).Caption, item.rowNo);
                CheckMaxMinValue(item.freedom14, -1e+08, 1e+08, item.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcff_fthid].szDataBaseName).Caption);
                CheckMaxMinValue(item.freedom15, -1e+08, 1e+08, item.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcff_zthid].szDataBaseName).Caption);
                CheckMaxMinValue(item.freedom16, -1e+08, 1e+08, item.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcff_gzff_scxzthid].szDataBaseName).Caption);
                // Sign rules are skipped for imported bills. The two quantity tests can both fire:
                // qty -0.000001 is at or below -1e-09 (negative) and its absolute value is at or
                // below 1e-05 (zero). qty -0.5 only gets the negative message.
                if (BillProcessType != TBillProcessType.bptImport)
                {                   
                    //价格不能小于0
                    if (item.price < 0)
                        FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[单价]不能为负数。", item.rowNo));
                    //数量不能为负数
                    if (item.qty <= -1e-09)
                        FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[基本数量]不能为负数。", item.rowNo));
                    //数量不能为0。
                    if (Math.Abs(item.qty) <= 1e-05)                   
                        FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[基本数量]不能为0。", item.rowNo));
                    // The secondary-unit quantity is only checked for being negative, not for
                    // zero.
                    if (item.qtyother <= -1e-09)
                        FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[副单位数量]不能为负数。", item.rowNo));
                }                          
                iCount++;
            }   
            // If no row reached the counter, for example every row had a blank ptypeid, one
            // message asks for at least one line.
            if (!(iCount > 0)) FBatchErrorMsg.AddMsg("请至少录入一行数据。");         
        }
    }
}
