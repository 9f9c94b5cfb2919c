/*
 * Checks the detail rows of a receipt-type bill before saving. Main rows (`usedtype` 1) with an
 * account are checked against the main grid: the amount must be nonzero and within range, the
 * comment and free-text fields have length limits, and the date and numeric free fields are
 * checked. Other rows (`usedtype` 3) that carry a source bill are counted, summed and
 * range-checked against the other grid. Every problem is added to `FBatchErrorMsg`, with column
 * captions taken from the grids, instead of stopping the check. At the end, a rule decides whether
 * enough rows were entered.
 */
using System;
using System.Collections.Generic;
using Grasp.IndustryTrade.Controls;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using Carpa.Collections;
using CommonClient.Bills;
using ClientCommonLibrary;

namespace IndustryTradeClient.CAManage.Bills.BillCheck
{
    /// <summary>
    /// 收款类单据检查器
    /// </summary>
    public class BillGatheringChecker : CommonClient.Bills.BillCheck.BillBaseChecker
    {
        /// <summary>
        /// The one-argument constructor keeps these newly created grids. The two-argument
        /// constructor swaps in the form's `MainGrid` and `OtherGrid`, whose columns supply the
        /// captions used in error messages.
        /// </summary>
        XWGrid maingrid = new XWGrid();
        XWGrid othergrid = new XWGrid();
        BillGatheringForm form = new BillGatheringForm();

        public BillGatheringChecker(TBills ABills)
            : base(ABills)
        {
            
        }

        public BillGatheringChecker(TBills ABills,BillGatheringForm form)
            : base(ABills)
        {
            this.form = form;
            maingrid = form.MainGrid;
            othergrid = form.OtherGrid;
        }

        protected override void CheckDetail()
        {
            // The base checks run first; the checks below only add more messages to the same
            // collector.
            base.CheckDetail();

            int nCount = 0;
            int nOtherCount = 0;
            double otherTotal = 0;
            XWGrid FGrid;
            Dictionary<TBillColumnNumField, BillColumn> FBillFields;

            foreach (BillDetail billDetail in FBillData.Details)//此方法中Details就是billDetail
            {
                if (billDetail.usedtype == 1)
                {
                    // Rows without an account are treated as blank: they are neither checked nor
                    // counted towards `nCount`.
                    if (String.IsNullOrEmpty(billDetail.atypeid))
                    {
                        continue;
                    }

                    nCount++;
                    FGrid = maingrid;
                    FBillFields = FBills.BillMainFields;

                    // The nonzero-amount rule is skipped while the bill is in definition mode
                    // (`BillDefine`).
                    if (!(BillProcessType == TBillProcessType.BillDefine))
                    {
                        if (billDetail.total == 0)
                            FBatchErrorMsg.AddMsg(string.Format("第{0}行数据的[金额]不能为0。",
                                            billDetail.rowNo));
                    }

                    // The amount is range-checked between -100000000 and 100000000. The caption
                    // comes from the main-grid column whose name matches `F_total`'s database
                    // field.
                    CheckMaxMinValue(billDetail.total, -100000000,
                                                       100000000, billDetail.rowNo,
                                                       FGrid.FindColumn(FBillFields[TBillColumnNumField.F_total].szDataBaseName).Caption);

                    // The comment is limited to 255 characters, and free fields 01 to 10 are
                    // limited to 60 each.
                    CheckSpecialCharAndLength(billDetail.comment,
                                              FGrid.FindColumn(FBillFields[TBillColumnNumField.F_comment].szDataBaseName).Caption,
                                              billDetail.rowNo,
                                              255);

                    CheckSpecialCharAndLength(billDetail.freedom01,
                                              FGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.F_m_freedom01].szDataBaseName).Caption,
                                              billDetail.rowNo,
                                              60);

                    CheckSpecialCharAndLength(billDetail.freedom02,
                                              FGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.F_m_freedom02].szDataBaseName).Caption,
                                              billDetail.rowNo,
                                              60);

                    CheckSpecialCharAndLength(billDetail.freedom03,
                                              FGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.F_m_freedom03].szDataBaseName).Caption,
                                              billDetail.rowNo,
                                              60);

                    CheckSpecialCharAndLength(billDetail.freedom04,
                                              FGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.F_m_freedom04].szDataBaseName).Caption,
                                              billDetail.rowNo,
                                              60);

                    CheckSpecialCharAndLength(billDetail.freedom05,
                                              FGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.F_m_freedom05].szDataBaseName).Caption,
                                              billDetail.rowNo,
                                              60);
                    CheckSpecialCharAndLength(billDetail.freedom06,
                                              FGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.F_m_freedom06].szDataBaseName).Caption,
                                              billDetail.rowNo,
                                              60);
                    CheckSpecialCharAndLength(billDetail.freedom07,
                                              FGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.F_m_freedom07].szDataBaseName).Caption,
                                              billDetail.rowNo,
                                              60);
                    CheckSpecialCharAndLength(billDetail.freedom08,
                                              FGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.F_m_freedom08].szDataBaseName).Caption,
                                              billDetail.rowNo,
                                              60);
                    CheckSpecialCharAndLength(billDetail.freedom09,
                                              FGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.F_m_freedom09].szDataBaseName).Caption,
                                              billDetail.rowNo,
                                              60);
                    CheckSpecialCharAndLength(billDetail.freedom10,
                                              FGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.F_m_freedom10].szDataBaseName).Caption,
                                              billDetail.rowNo,
                                              60);

                    // Free fields 11 to 13 are checked as dates, and 14 to 16 get the same numeric
                    // range as the amount.
                    CheckDate(billDetail.freedom11, 
                              FGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.F_m_freedom11].szDataBaseName).Caption,
                              billDetail.rowNo);

                    CheckDate(billDetail.freedom12,
                              FGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.F_m_freedom12].szDataBaseName).Caption,
                              billDetail.rowNo);

                    CheckDate(billDetail.freedom13,
                              FGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.F_m_freedom13].szDataBaseName).Caption,
                              billDetail.rowNo);

                    CheckMaxMinValue(billDetail.freedom14, -100000000,
                                                       100000000, billDetail.rowNo,
                                                       FGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.F_m_freedom14].szDataBaseName).Caption);
                    CheckMaxMinValue(billDetail.freedom15, -100000000,
                                                       100000000, billDetail.rowNo,
                                                       FGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.F_m_freedom15].szDataBaseName).Caption);
                    CheckMaxMinValue(billDetail.freedom16, -100000000,
                                                       100000000, billDetail.rowNo,
                                                       FGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.F_m_freedom16].szDataBaseName).Caption);
                }
                else if (billDetail.usedtype == 3)
                {
                    // Other rows without a source bill are skipped. Every remaining row adds to
                    // both `nOtherCount` and `otherTotal`.
                    if (billDetail.sourcevchcode <= 0)
                    {
                        continue;
                    }

                    nOtherCount++;
                    otherTotal +=  billDetail.total ;
                    FGrid = othergrid;
                    FBillFields = FBills.BillOtherFields;

                    // The row's total is checked using the caption of the other grid's `F_amounts`
                    // column.
                    CheckMaxMinValue(billDetail.total,-100000000,
                                                        100000000, billDetail.rowNo,
                                                        FGrid.FindColumn(FBillFields[TBillColumnNumField.F_amounts].szDataBaseName).Caption);
                }
            }

            // With no main rows, outside definition mode, the message is added unless some other
            // rows exist and their totals sum to within 0.00001 of zero. For example, other rows
            // of 50 and -50 pass, while 50 and -30 give 20 and add the message. In definition
            // mode, an empty main section always adds the message.
            if (nCount <= 0)
            {
                if(!(BillProcessType == TBillProcessType.BillDefine))
                {
                    if (nOtherCount <= 0)
                        FBatchErrorMsg.AddMsg("请至少录入一行数据。");
                    else
                    {
                        if (Math.Abs(otherTotal) > 0.00001)
                            FBatchErrorMsg.AddMsg("请至少录入一行数据。");
                    }
                    return;
                }

                FBatchErrorMsg.AddMsg("请至少录入一行数据。");
            }
        }
    }
}
