/*
 * Validates the detail rows of a commission price-adjustment bill. Each row with usedtype 1 and a
 * non-blank ptypeid is checked: the adjustment amount must be nonzero (unless processing is
 * red-blue) and within ±1e8, the text fields must fit their length limits, freedom11 to freedom13
 * must be dates, and freedom14 to freedom16 must be within ±1e8. Messages name each field by the
 * caption of the grid column bound to its database name. Errors collect in FBatchErrorMsg, and a
 * bill with no qualifying row gets a message asking for at least one row.
 */
using System;
using System.Windows.Browser;
using CommonClient.Common;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using CommonClient.Bills;
using CommonClient.Bills.BillCheck;
using Grasp.IndustryTrade.Controls;
using Newtonsoft.Json;

namespace IndustryTradeClient.SaleManage.Bills.BillCheck
{
    public class BillCommissionChangePriceChecker : BillBaseChecker
    {
        /// <summary>
        /// These default instances serve the one-argument constructor. The two-argument constructor
        /// replaces them with the given form and its MainGrid, so captions then come from the
        /// visible grid.
        /// </summary>
        XWGrid grid = new XWGrid();
        BillCommissionChangePriceForm form = new BillCommissionChangePriceForm();
            
        public BillCommissionChangePriceChecker(ClientCommonLibrary.Bills.Common.TBills ABills)
            : base(ABills)
        {

        }

        public BillCommissionChangePriceChecker(ClientCommonLibrary.Bills.Common.TBills ABills, BillCommissionChangePriceForm form)
            : base(ABills)
        {
            this.form = form;
            grid = form.MainGrid;

        }

        protected override void CheckDetail()
        {
            base.CheckDetail();

            int rowCount = 0;
            foreach (BillDetail detail in FBillData.Details)
            {
                // Rows that are not usedtype 1, or that have a blank ptypeid, are skipped entirely
                // and do not count toward rowCount.
                if (detail.usedtype != 1)
                {
                    continue;
                }
                if (detail.ptypeid.Trim().Equals(string.Empty))
                {
                    continue;
                }

                // Red-blue processing allows a zero amount. Otherwise only an exact zero is
                // flagged; for example, a total of -5 passes and 0 fails.
                if (this.BillProcessType != TBillProcessType.bpt_RedBlue)
                {
                    if (Math.Abs(detail.total) <= 0)
                        FBatchErrorMsg.AddMsg(string.Format("第{0}行存货的[调价金额]不能为0。", detail.rowNo));
                }
                // The -1e+08 to 1e+08 bound applies to the amount for every process type.
                CheckMaxMinValue(detail.total, -1e+08, 1e+08, detail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcn_Total].szDataBaseName).Caption);

                //【商品备注】商品栏位必须小于255
                //【生产批号】
                //【自由项1】 商品栏位必须小于60
                CheckSpecialCharAndLength(detail.comment, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcn_Comment].szDataBaseName).Caption, detail.rowNo, 255);
                // The batch number allows 200 characters, while the free-text fields freedom01 to
                // freedom10 allow 60.
                CheckSpecialCharAndLength(detail.blockno, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcn_BlockNo].szDataBaseName).Caption, detail.rowNo, 200);
                CheckSpecialCharAndLength(detail.freedom01, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcn_freedom01].szDataBaseName).Caption, detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom02, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcn_freedom02].szDataBaseName).Caption, detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom03, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcn_freedom03].szDataBaseName).Caption, detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom04, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcn_freedom04].szDataBaseName).Caption, detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom05, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcn_freedom05].szDataBaseName).Caption, detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom06, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcn_freedom06].szDataBaseName).Caption, detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom07, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcn_freedom07].szDataBaseName).Caption, detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom08, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcn_freedom08].szDataBaseName).Caption, detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom09, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcn_freedom09].szDataBaseName).Caption, detail.rowNo, 60);
                CheckSpecialCharAndLength(detail.freedom10, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcn_freedom10].szDataBaseName).Caption, detail.rowNo, 60);
               
                // freedom11 to freedom13 are checked as dates rather than as text length.
                CheckDate(detail.freedom11, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcn_freedom11].szDataBaseName).Caption, detail.rowNo);
                CheckDate(detail.freedom12, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcn_freedom12].szDataBaseName).Caption, detail.rowNo);
                CheckDate(detail.freedom13, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcn_freedom13].szDataBaseName).Caption, detail.rowNo);
                
                CheckMaxMinValue(detail.freedom14, -1e+08, 1e+08, detail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcn_freedom14].szDataBaseName).Caption);
                CheckMaxMinValue(detail.freedom15, -1e+08, 1e+08, detail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcn_freedom15].szDataBaseName).Caption);
                CheckMaxMinValue(detail.freedom16, -1e+08, 1e+08, detail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcn_freedom16].szDataBaseName).Caption);

                rowCount++;
            }
            // rowCount counts only rows that got past the skip filters. A bill whose rows all lack
            // a ptypeid therefore gets the at-least-one-row message.
            if (rowCount <= 0)
                FBatchErrorMsg.AddMsg("请至少录入一行数据。");
        }
    }
}
