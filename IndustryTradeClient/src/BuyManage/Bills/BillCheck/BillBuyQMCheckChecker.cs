/*
 * Validates a purchase quality-check bill before it is saved. It first runs the base detail
 * checks, then checks each product row of the main grid for numeric ranges, text length and
 * special characters, dates, non-negative passed and failed quantities, and extra rules for rows
 * whose mode is the sampling value. It flags a bill with no usable rows, then walks the lower-grid
 * rows in otherGridData and checks processing quantity, comment, reason and, for concession rows,
 * the discount. Every problem is added to FBatchErrorMsg, so one pass collects all messages, and
 * each message takes its label from the caption of the matching grid column.
 */
using System;
using System.Collections.Generic;

using ClientCommonLibrary.Bills.Common;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls;
using CommonClient.Bills.BillCheck;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.BuyManage.Bills.BillCheck
{
    public class BillBuyQMCheckChecker : BillBaseChecker
    {
        /// <summary>
        /// Lower-grid rows grouped under an int key, one list per group; only the values are read.
        /// The one-argument constructor leaves this null, and CheckDetail treats null as having no
        /// lower rows.
        /// </summary>
        private Dictionary<int, IHashObjectList> otherGridData;
        /// <summary>
        /// With the one-argument constructor these stay as freshly created instances; the
        /// three-argument constructor replaces both.
        /// </summary>
        private XWGrid grid = new XWGrid();
        private BillBuyQMCheckForm form = new BillBuyQMCheckForm();

        public BillBuyQMCheckChecker(TBills ABills)
            :base(ABills)
        {
        }

        public BillBuyQMCheckChecker(TBills ABills, BillBuyQMCheckForm form, Dictionary<int, IHashObjectList> otherGridData)
            : base(ABills)
        {
            this.form = form;
            // Captions used in error messages are read from the form's own main grid, so they
            // match the column headers the user sees.
            this.grid = form.MainGrid;
            this.otherGridData = otherGridData;
        }

        protected override void CheckDetail()
        {
            base.CheckDetail();

            // Counts only rows that get past the skip filter below; it drives the empty-bill
            // message after the loop.
            int n = 0;
            foreach (BillDetail detail in FBillData.Details)
            {
                // Rows with a blank product id or with usedtype 2 are neither validated nor
                // counted.
                if ((detail.ptypeid.Trim().Equals(string.Empty)) || (detail.usedtype == 2)) continue;

                CheckCustom3AndCustom4(grid as CMXWGrid, detail);

                 // Quantity fields must lie within ±1e8; each column is found by the database name
                 // that BillMainFields maps to the field.
                 CheckMaxMinValue(detail.qty, -1e+08, 1e+08, detail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.Qty].szDataBaseName).Caption);
                 CheckMaxMinValue(detail.fzqty, -1e+08, 1e+08, detail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FzQty].szDataBaseName).Caption);
                 CheckMaxMinValue(detail.fzqty2, -1e+08, 1e+08, detail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.FzQty2].szDataBaseName).Caption);

                 // Length limits are 255 for the comment, 200 for the batch number and 60 for each
                 // of freedom01 to freedom10; freedom11 to 13 are checked as dates and freedom14
                 // to 16 as numbers.
                 CheckSpecialCharAndLength(detail.comment, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.Comment].szDataBaseName).Caption, detail.rowNo, 255);
                 CheckSpecialCharAndLength(detail.blockno, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.BlockNo].szDataBaseName).Caption, detail.rowNo, 200);

                 CheckSpecialCharAndLength(detail.freedom01, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.Freedom1].szDataBaseName).Caption, detail.rowNo, 60);
                 CheckSpecialCharAndLength(detail.freedom02, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.Freedom2].szDataBaseName).Caption, detail.rowNo, 60);
                 CheckSpecialCharAndLength(detail.freedom03, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.Freedom3].szDataBaseName).Caption, detail.rowNo, 60);
                 CheckSpecialCharAndLength(detail.freedom04, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.Freedom4].szDataBaseName).Caption, detail.rowNo, 60);
                 CheckSpecialCharAndLength(detail.freedom05, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.Freedom5].szDataBaseName).Caption, detail.rowNo, 60);
                 CheckSpecialCharAndLength(detail.freedom06, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.Freedom6].szDataBaseName).Caption, detail.rowNo, 60);
                 CheckSpecialCharAndLength(detail.freedom07, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.Freedom7].szDataBaseName).Caption, detail.rowNo, 60);
                 CheckSpecialCharAndLength(detail.freedom08, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.Freedom8].szDataBaseName).Caption, detail.rowNo, 60);
                 CheckSpecialCharAndLength(detail.freedom09, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.Freedom9].szDataBaseName).Caption, detail.rowNo, 60);
                 CheckSpecialCharAndLength(detail.freedom10, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.Freedom10].szDataBaseName).Caption, detail.rowNo, 60);
                 CheckDate(detail.freedom11, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.Freedom11].szDataBaseName).Caption, detail.rowNo);
                 CheckDate(detail.freedom12, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.Freedom12].szDataBaseName).Caption, detail.rowNo);
                 CheckDate(detail.freedom13, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.Freedom13].szDataBaseName).Caption, detail.rowNo);
                 CheckMaxMinValue(detail.freedom14, -1e+08, 1e+08, detail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.Freedom14].szDataBaseName).Caption);
                 CheckMaxMinValue(detail.freedom15, -1e+08, 1e+08, detail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.Freedom15].szDataBaseName).Caption);
                 CheckMaxMinValue(detail.freedom16, -1e+08, 1e+08, detail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.Freedom16].szDataBaseName).Caption);

                // The -1e-09 threshold lets tiny floating-point noise pass: -1e-12 is accepted,
                // -0.001 is reported.
                if (detail.qty4 <= -1e-09) FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[合格量]不能为负数。", detail.rowNo));
                if (detail.qty3 <= -1e-09) FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[不合格量]不能为负数。", detail.rowNo));

                if (detail.mode == "抽检")
                {
                    if (detail.qty2 <= -1e-09) FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[验货量]不能为负数。", detail.rowNo));
                    // This is an exact comparison with zero, so a value such as 1e-12 is not
                    // reported here.
                    if (detail.qty2 == 0) FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[验货量]不能为0。", detail.rowNo));
                    // The inspected quantity may equal the submitted quantity but not exceed it,
                    // e.g. sumqty 10 with qty2 10 passes and with qty2 11 fails.
                    if (detail.sumqty < detail.qty2) FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[验货量]不能大于[送检数]。", detail.rowNo));
                }

                n++;
            }

            // A bill whose rows were all skipped, or that has no detail rows, gets this one
            // message.
            if (n <= 0) FBatchErrorMsg.AddMsg("请至少录入一行数据。");

            // A null dictionary is replaced by an empty array, so no lower rows are checked.
            foreach (IHashObjectList hashList in otherGridData == null ? new IHashObjectList[0] : (IEnumerable<IHashObjectList>)otherGridData.Values)
            {
                foreach (IHashObject rowData in hashList)
                {
                    // A row with no "qty" key falls back to 0 and is reported as zero; missing row
                    // numbers show as 0 in the message.
                    if (rowData.GetValue<double>("qty", 0) == 0) FBatchErrorMsg.AddMsg(string.Format("上表格第{0}行对应的下表格第{1}行[处理数量]不能为0。", rowData.GetValue<int>("_mainRowNo", 0), rowData.GetValue<int>("rowNo", 0)));
                    if (rowData.GetValue<double>("qty", 0) <= -1e-09) FBatchErrorMsg.AddMsg(string.Format("上表格第{0}行对应的下表格第{1}行[处理数量]不能为负数。", rowData.GetValue<int>("_mainRowNo", 0), rowData.GetValue<int>("rowNo", 0)));

                    // This overload reports both the upper-grid row and the lower-grid row; the
                    // limits are 255 for the line comment and 256 for the defect reason.
                    CheckSpecialCharAndLength(rowData.GetValue<string>("comment", ""), "行摘要", rowData.GetValue<int>("_mainRowNo", 0), rowData.GetValue<int>("rowNo", 0), 255);
                    CheckSpecialCharAndLength(rowData.GetValue<string>("qmreason", ""), "不合格原因", rowData.GetValue<int>("_mainRowNo", 0), rowData.GetValue<int>("rowNo", 0), 256);

                    //检测折扣率
                    if (rowData.GetValue<string>("mode") == "让步接收") CheckDiscount(rowData.GetValue<double>("discount", 0), 0, 10,
                    rowData.GetValue<int>("_mainRowNo", 0), rowData.GetValue<int>("rowNo", 0), "折扣");
                }
            }
        }
    }
}
