/*
 * Validates the detail lines of the other payment bill. CheckDetail runs the base checks, then
 * walks FBillData.Details, skipping lines whose usedtype is not 1 or whose atypeid is blank. It
 * adds one message to FBatchErrorMsg for each failed rule. Each message names the field by the
 * caption of its grid column, found through the bill's field mapping to a database name.
 */
using System;
using CommonClient.Bills.BillCheck;
using ClientCommonLibrary.Bills.Common;
using Grasp.IndustryTrade.Controls;
using Galbenia.Windows.Controls;
using CommonClient.Common;

namespace IndustryTradeClient.CAManage.Bills.BillCheck
{
    public class BillOtherPayMentChecker : BillBaseChecker
    {
        /// <summary>
        /// Both fields default to new instances. Only the two-argument constructor binds them to
        /// the real form, whose MainGrid supplies the captions used in messages.
        /// </summary>
        XWGrid grid = new XWGrid();
        BillOtherPayMentForm form = new BillOtherPayMentForm();
        public BillOtherPayMentChecker(TBills ABills)
            : base(ABills)
        {
        }
        public BillOtherPayMentChecker(TBills ABills, BillOtherPayMentForm form)
            : base(ABills)
        {
            this.form = form;
            grid = form.MainGrid;
        }
        protected override void CheckDetail()
        {
            base.CheckDetail();
            // Counts only lines that pass the skip checks, so a bill holding only unused or blank
            // lines gets the at-least-one-line message.
            int entryNum = 0;
            //单据明细的校验
            foreach (BillDetail temp in FBillData.Details)
            {
                if (temp.usedtype != 1)
                    continue;
                //空行的判断
                if (temp.atypeid.Trim().Equals(string.Empty))
                    continue;
                // A zero amount is an error except under the mtMemorialManyModify7 process type.
                // The range check below still applies in every case.
                if (BillProcessType != TBillProcessType.mtMemorialManyModify7)
                {
                    if (temp.total == 0)
                        FBatchErrorMsg.AddMsg(string.Format("第{0}行数据的[金额]不能为0。", temp.rowNo));
                }

                // The amount and free fields 14 to 16 are range-checked against -100000000 and
                // 100000000, with the row number and caption passed for the message.
                CheckMaxMinValue(temp.total, -100000000, 100000000, temp.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.intf_001_2].szDataBaseName).Caption);
                //备注
                CheckSpecialCharAndLength(temp.comment, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.vchexplain].szDataBaseName).Caption, temp.rowNo, 255);
                // Text free fields 1 to 10 allow up to 60 characters each, against 255 for the
                // comment above.
                CheckSpecialCharAndLength(temp.freedom01, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.idefine1].szDataBaseName).Caption, temp.rowNo, 60);
                CheckSpecialCharAndLength(temp.freedom02, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.idefine2].szDataBaseName).Caption, temp.rowNo, 60);
                CheckSpecialCharAndLength(temp.freedom03, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.idefine3].szDataBaseName).Caption, temp.rowNo, 60);
                CheckSpecialCharAndLength(temp.freedom04, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.idefine4].szDataBaseName).Caption, temp.rowNo, 60);
                CheckSpecialCharAndLength(temp.freedom05, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.idefine5].szDataBaseName).Caption, temp.rowNo, 60);

                CheckSpecialCharAndLength(temp.freedom06, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.idefine6].szDataBaseName).Caption, temp.rowNo, 60);
                CheckSpecialCharAndLength(temp.freedom07, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.idefine7].szDataBaseName).Caption, temp.rowNo, 60);
                CheckSpecialCharAndLength(temp.freedom08, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.idefine8].szDataBaseName).Caption, temp.rowNo, 60);
                CheckSpecialCharAndLength(temp.freedom09, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.idefine9].szDataBaseName).Caption, temp.rowNo, 60);
                CheckSpecialCharAndLength(temp.freedom10, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.idefine10].szDataBaseName).Caption, temp.rowNo, 60);

                // Free fields 11 to 13 are validated as dates.
                CheckDate(temp.freedom11, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.idefine11].szDataBaseName).Caption, temp.rowNo);
                CheckDate(temp.freedom12, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.idefine12].szDataBaseName).Caption, temp.rowNo);
                CheckDate(temp.freedom13, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.idefine13].szDataBaseName).Caption, temp.rowNo);

                CheckMaxMinValue(temp.freedom14, -100000000, 100000000, temp.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.idefine14].szDataBaseName).Caption);
                CheckMaxMinValue(temp.freedom15, -100000000, 100000000, temp.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.idefine15].szDataBaseName).Caption);
                CheckMaxMinValue(temp.freedom16, -100000000, 100000000, temp.rowNo, grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.idefine16].szDataBaseName).Caption);

                entryNum++;
            }
            // Runs after the loop, so an empty Details collection also produces this message.
            if (entryNum <= 0)
                FBatchErrorMsg.AddMsg("请至少录入一行数据。");
        }
    }
}
