/*
 * Validates the detail rows of a gain bill. CheckDetail runs the base checks first. It then walks
 * each usedtype 1 row that has a product and checks numeric ranges, text characters and length,
 * and date fields. Each message is labelled with the caption of the matching grid column. Outside
 * billManage mode it also rejects a negative cost, a negative or zero base quantity and a negative
 * secondary quantity. Problems are queued in FBatchErrorMsg rather than thrown, and one more
 * message is added when no row is checked.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Bills;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using CommonClient.Bills.BillCheck;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.StockManage.Bills.BillCheck
{
    public class BillGainChecker : BillBaseChecker
    {
        /// <summary>
        /// Grid that supplies column captions for the messages. The print-time constructor leaves
        /// it as a new XWGrid; the entry-time constructor replaces it with the form's main grid.
        /// </summary>
        private XWGrid grid = new XWGrid();
        /// <summary>
        /// Form set by the entry-time constructor; CheckDetail itself reads only grid.
        /// </summary>
        private BillGainForm form = new BillGainForm();
        /// <summary>
        /// 报溢单校验类(打单时使用)
        /// </summary>
        /// <param name="ABills">单据赋值类</param>
        public BillGainChecker(TBills ABills)
            : base(ABills)
        {
        }
        /// <summary>
        /// 报溢单校验类(录单时使用)
        /// </summary>
        /// <param name="ABills">单据赋值类</param>
        /// <param name="form"></param>
        public BillGainChecker(TBills ABills, BillGainForm form)
            : base(ABills)
        {
            this.form = form;
            grid = form.MainGrid;
        }
        /// <summary>
        /// 单据明细检查
        /// </summary>
        protected override void CheckDetail()
        {
            // The base detail checks run before the per-row checks below.
            base.CheckDetail();
            // Counts rows that pass the two filters below. It stays 0 when every row is skipped,
            // which adds the 'at least one row' message at the end.
            int count = 0;
            foreach (BillDetail det in FBillData.Details)
            {
                // Only rows of usedtype 1 are validated; every other row type is skipped and not
                // counted.
                if (det.usedtype != 1)
                    continue;
                // A product id that is blank or whitespace marks an empty line, which is neither
                // validated nor counted.
                if (det.ptypeid.Trim().Equals(string.Empty))
                {
                    continue;
                }
                //检查核算项
                base.CheckCustom3AndCustom4((CMXWGrid)grid, det);
                // Every numeric field uses the same bounds of -100000000 and 100000000. The
                // caption of the grid column found by the field's database name, together with
                // det.rowNo, names the field in the message.
                CheckMaxMinValue(det.qty, -100000000, 100000000, det.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.quantity].szDataBaseName).Caption); //检查数量
                CheckMaxMinValue(det.fzqty, -100000000, 100000000, det.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.fzquantity].szDataBaseName).Caption);
                CheckMaxMinValue(det.fzqty2, -100000000, 100000000, det.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.fzquantity2].szDataBaseName).Caption);
                CheckMaxMinValue(det.qtyother, -100000000, 100000000, det.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.quantityother].szDataBaseName).Caption); //检查副数量
                CheckMaxMinValue(det.price, -100000000, 100000000, det.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.price].szDataBaseName).Caption); //检查单价
                CheckMaxMinValue(det.total, -100000000, 100000000, det.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.total].szDataBaseName).Caption); //检查金额
                // Text fields are checked for special characters and length: 255 for the comment,
                // 200 for the batch number and 60 for each of freedom01 to freedom10.
                this.CheckSpecialCharAndLength(det.comment, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.comment].szDataBaseName).Caption, det.rowNo, 255);//备注检查
                this.CheckSpecialCharAndLength(det.blockno, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.blockno].szDataBaseName).Caption, det.rowNo, 200);//批号检查
                this.CheckSpecialCharAndLength(det.freedom01, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom1].szDataBaseName).Caption, det.rowNo, 60);//自定义项1检查
                this.CheckSpecialCharAndLength(det.freedom02, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom2].szDataBaseName).Caption, det.rowNo, 60);//自定义项2检查
                this.CheckSpecialCharAndLength(det.freedom03, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom3].szDataBaseName).Caption, det.rowNo, 60);//自定义项3检查
                this.CheckSpecialCharAndLength(det.freedom04, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom4].szDataBaseName).Caption, det.rowNo, 60);//自定义项4检查
                this.CheckSpecialCharAndLength(det.freedom05, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom5].szDataBaseName).Caption, det.rowNo, 60);//自定义项5检查
                this.CheckSpecialCharAndLength(det.freedom06, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom6].szDataBaseName).Caption, det.rowNo, 60);//自定义项6检查
                this.CheckSpecialCharAndLength(det.freedom07, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom7].szDataBaseName).Caption, det.rowNo, 60);//自定义项7检查
                this.CheckSpecialCharAndLength(det.freedom08, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom8].szDataBaseName).Caption, det.rowNo, 60);//自定义项8检查
                this.CheckSpecialCharAndLength(det.freedom09, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom9].szDataBaseName).Caption, det.rowNo, 60);//自定义项9检查
                this.CheckSpecialCharAndLength(det.freedom10, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom10].szDataBaseName).Caption, det.rowNo, 60);//自定义项10检查
                // freedom11 to freedom13 are checked as dates, and freedom14 to freedom16 with the
                // numeric bounds above.
                this.CheckDate(det.freedom11, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom11].szDataBaseName).Caption, det.rowNo);//自定义项11检查
                this.CheckDate(det.freedom12, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom12].szDataBaseName).Caption, det.rowNo);//自定义项12检查
                this.CheckDate(det.freedom13, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom13].szDataBaseName).Caption, det.rowNo);//自定义项13检查
                CheckMaxMinValue(det.freedom14, -100000000, 100000000, det.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom14].szDataBaseName).Caption);
                CheckMaxMinValue(det.freedom15, -100000000, 100000000, det.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom15].szDataBaseName).Caption);
                CheckMaxMinValue(det.freedom16, -100000000, 100000000, det.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom16].szDataBaseName).Caption);
                // The sign and zero rules below are skipped in billManage mode and apply in every
                // other process type.
                if (BillProcessType != TBillProcessType.billManage)
                {
                    if (det.price < 0)
                        FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[单位成本]不能为负数。", det.rowNo));
                    // The small tolerance keeps floating-point noise from counting as negative. A
                    // quantity of -0.0000000005 is not flagged here, though the zero check below
                    // still flags it.
                    if (det.qty <= -0.000000001)
                        FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[基本数量]不能为负数。", det.rowNo));
                    // Anything within 0.00001 of zero counts as zero; for example, a quantity of
                    // 0.000005 is reported as 0.
                    if (Math.Abs(det.qty) <= 0.00001)
                        FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[基本数量]不能为0。", det.rowNo));
                    if (det.qtyother <= -0.000000001)
                        FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[副单位数量]不能为负数。", det.rowNo));
                }
                count++;
            }
            // Reached with count 0 when the bill has no usedtype 1 row with a product.
            if (count <= 0)
                FBatchErrorMsg.AddMsg("请至少录入一行数据。");
        }
    }
}
