/*
 * Validates the detail rows of a buy-fee list bill and collects every problem as a message in the
 * shared FBatchErrorMsg list, so it does not stop at the first error. After the base class runs
 * its own detail checks, the loop walks FBillData.Details and skips rows whose usedtype is not 1
 * or whose orec is not positive. Each remaining row has its total and custom fields checked.
 * Messages use grid column captions, found through each field's database name, and the check ends
 * by requiring at least one counted row.
 */
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Bills.Common;
using CommonClient.Bills.BillCheck;
using Grasp.IndustryTrade.Controls;

namespace IndustryTradeClient.BuyManage.Bills.BillCheck
{
    public class BillBuyFeeListChecker : BillBaseChecker
    {
        private XWGrid grid = new XWGrid();

        private BillBuyFeeListForm form = new BillBuyFeeListForm();


        public BillBuyFeeListChecker(TBills ABills)
            : base(ABills)
        {

        }

        /// <summary>
        /// The one-argument constructor keeps the new XWGrid and form created by the field
        /// initialisers. This overload replaces both with the caller's form and its MainGrid, which
        /// supplies the column captions used in messages.
        /// </summary>
        public BillBuyFeeListChecker(TBills ABills, BillBuyFeeListForm form)
            : base(ABills)
        {
            this.form = form;
            this.grid = form.MainGrid;
        }

        protected override void CheckDetail()
        {
            base.CheckDetail();
            int len = 0;
            foreach (BillDetail detail in this.FBillData.Details)
            {
                // Only rows with usedtype 1 are checked and counted, so other rows never satisfy
                // the at-least-one-row rule.
                if (detail.usedtype != 1)
                {
                    continue;
                }

                // Rows with orec of zero or less are skipped in the same way. For example, a row
                // with orec 0 is neither validated nor counted.
                if (detail.orec <= 0)
                {
                    continue;
                }

                // A zero total is accepted only during a price change. Otherwise a counted row
                // with total 0 adds an "amount cannot be 0" message for its rowNo.
                if (this.BillProcessType != TBillProcessType.efPricechange)
                {
                    if (detail.total == 0)
                        FBatchErrorMsg.AddMsg(string.Format("第{0}行数据的[金额]不能为0。", detail.rowNo));
                }
                // The total must lie between -100000000 and 100000000, and the message names the
                // total column by its grid caption.
                CheckMaxMinValue(detail.total, -100000000, 100000000, detail.rowNo, this.grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcnf_total].szDataBaseName).Caption);
                // The remark is limited to 255 characters and custom fields 1 to 10 to 60
                // characters each, with special characters also checked.
                CheckSpecialCharAndLength(detail.comment,grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcnf_DetailComment].szDataBaseName).Caption, detail.rowNo, 255);         //备注
                CheckSpecialCharAndLength(detail.freedom01,grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcnf_Freedom01].szDataBaseName).Caption, detail.rowNo, 60);          //自定义1
                CheckSpecialCharAndLength(detail.freedom02,grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcnf_Freedom02].szDataBaseName).Caption, detail.rowNo, 60);          //自定义2
                CheckSpecialCharAndLength(detail.freedom03,grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcnf_Freedom03].szDataBaseName).Caption, detail.rowNo, 60);          //自定义3
                CheckSpecialCharAndLength(detail.freedom04,grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcnf_Freedom04].szDataBaseName).Caption, detail.rowNo, 60);          //自定义4
                CheckSpecialCharAndLength(detail.freedom05, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcnf_Freedom05].szDataBaseName).Caption, detail.rowNo, 60);          //自定义5
                CheckSpecialCharAndLength(detail.freedom06,grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcnf_Freedom06].szDataBaseName).Caption, detail.rowNo, 60);          //自定义6
                CheckSpecialCharAndLength(detail.freedom07, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcnf_Freedom07].szDataBaseName).Caption, detail.rowNo, 60);          //自定义7
                CheckSpecialCharAndLength(detail.freedom08,grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcnf_Freedom08].szDataBaseName).Caption, detail.rowNo, 60);          //自定义8
                CheckSpecialCharAndLength(detail.freedom09, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcnf_Freedom09].szDataBaseName).Caption, detail.rowNo, 60);          //自定义9
                CheckSpecialCharAndLength(detail.freedom10, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcnf_Freedom10].szDataBaseName).Caption, detail.rowNo, 60);          //自定义10
                // Custom fields 11 to 13 are checked as dates, and 14 to 16 as numbers in the same
                // range as the total.
                CheckDate(detail.freedom11, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcnf_Freedom11].szDataBaseName).Caption, detail.rowNo);          //自定义11
                CheckDate(detail.freedom12, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcnf_Freedom12].szDataBaseName).Caption, detail.rowNo);          //自定义12
                CheckDate(detail.freedom13, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcnf_Freedom13].szDataBaseName).Caption, detail.rowNo);          //自定义13
                CheckMaxMinValue(detail.freedom14, -100000000, 100000000, detail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcnf_Freedom14].szDataBaseName).Caption);      //自定义14
                CheckMaxMinValue(detail.freedom15, -100000000, 100000000, detail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcnf_Freedom15].szDataBaseName).Caption);      //自定义15
                CheckMaxMinValue(detail.freedom16, -100000000, 100000000, detail.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.bcnf_Freedom16].szDataBaseName).Caption);      //自定义16
                // len counts rows that passed both filters, whether or not they produced errors.
                len++;
            }
            // When no row was counted, one message asks the user to enter at least one row.
            if (len <= 0)
                this.FBatchErrorMsg.AddMsg("请至少录入一行数据。");
        }
    }
}
