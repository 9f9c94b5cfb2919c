/*
 * Validates a payment bill before it is processed. CheckDetail walks the bill's detail rows and
 * applies range, text-length and date checks to each, adding every failure to FBatchErrorMsg
 * instead of stopping at the first. Rows are split by usedtype into main rows and other rows. Each
 * kind is checked against its own field map (BillMainFields or BillOtherFields) and its own grid,
 * whose column captions name the field in each message. The grids come from the BillPayMentForm
 * passed to the two-argument constructor. After the loop, the counts of kept rows decide whether
 * the bill has any content at all.
 */
using System;
using System.Collections.Generic;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Bills.Common;
using Grasp.IndustryTrade.Controls;
using CommonClient.Bills.BillCheck;

namespace IndustryTradeClient.CAManage.Bills.BillCheck
{
    /// <summary>
    /// 收付款单检测器
    /// </summary>
    public class BillPayMentChecker : BillBaseChecker
    {
        /// <summary>
        /// Captions for main rows are read from maingrid and those for other rows from othergrid.
        /// The one-argument constructor keeps these newly created grids.
        /// </summary>
        Galbenia.Windows.Controls.XWGrid maingrid = new Galbenia.Windows.Controls.XWGrid();
        Galbenia.Windows.Controls.XWGrid othergrid = new Galbenia.Windows.Controls.XWGrid();
        BillPayMentForm form = new BillPayMentForm();
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ABills">需要检测的单据</param>
        public BillPayMentChecker(TBills ABills)
            : base(ABills)
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="form">单据界面，提供所使用的表格控件</param>
        /// <param name="ABills">单据</param>
        public BillPayMentChecker(TBills ABills,BillPayMentForm form)
            : base(ABills)
        {
            this.form = form;
            maingrid = form.MainGrid;
            othergrid = form.OtherGrid;
        }

        /// <summary>
        ///  单据明细数量大于等于1检测
        /// </summary>
        protected override void CheckDetail()
        {
            base.CheckDetail();
            int MainCount = 0;
            int OtherCount = 0;
            // Sum of the totals of the kept other rows; it is only consulted when the bill has no
            // main rows.
            double CostTotal = 0;  //其他项金额合计
            XWGrid LGrid = new XWGrid();
            Dictionary<TBillColumnNumField, BillColumn> BillFields = new Dictionary<TBillColumnNumField, BillColumn>();
            foreach (BillDetail LBillDetail in FBillData.Details)
            {
                //主体项
                if (LBillDetail.usedtype == BillDetailUsedType.TitleItem)
                {
                    // Main rows without an account id are skipped and not counted, so blank lines
                    // do not count as entered data.
                    if (string.IsNullOrEmpty(LBillDetail.atypeid))
                        continue;
                    MainCount += 1;
                    LGrid = maingrid;
                    // LGrid and BillFields are switched per row kind, so the caption lookups use
                    // the matching grid. The zero-amount check that follows runs for every process
                    // type except BSave.
                    BillFields = FBills.BillMainFields;
                    //保存时检查金额
                    if (this.BillProcessType != TBillProcessType.BSave)
                    {
                        //金额为0
                        if (LBillDetail.total == 0)
                            FBatchErrorMsg.AddMsg(string.Format("第{0}行数据的[金额]不能为0。", LBillDetail.rowNo));
                    }
                    //两个宇段排列：
                    //显示主体行－金额
                    CheckMaxMinValue(LBillDetail.total, -100000000, 100000000, LBillDetail.rowNo, LGrid.FindColumn(BillFields[TBillColumnNumField.total_money].szDataBaseName).Caption);
                    //显示主体行－备注
                    CheckSpecialCharAndLength(LBillDetail.comment, LGrid.FindColumn(BillFields[TBillColumnNumField.comment].szDataBaseName).Caption, LBillDetail.rowNo, 255);

                    //显示主体行－12个自定义宇段
                    CheckSpecialCharAndLength(LBillDetail.freedom01, LGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom01].szDataBaseName).Caption, LBillDetail.rowNo, 60);
                    // Custom text fields 1 to 10 each allow up to 60 characters, against 255 for
                    // the comment.
                    CheckSpecialCharAndLength(LBillDetail.freedom02, LGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom02].szDataBaseName).Caption, LBillDetail.rowNo, 60);
                    CheckSpecialCharAndLength(LBillDetail.freedom03, LGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom03].szDataBaseName).Caption, LBillDetail.rowNo, 60);
                    CheckSpecialCharAndLength(LBillDetail.freedom04, LGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom04].szDataBaseName).Caption, LBillDetail.rowNo, 60);
                    CheckSpecialCharAndLength(LBillDetail.freedom05, LGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom05].szDataBaseName).Caption, LBillDetail.rowNo, 60);
                    CheckSpecialCharAndLength(LBillDetail.freedom06, LGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom06].szDataBaseName).Caption, LBillDetail.rowNo, 60);
                    CheckSpecialCharAndLength(LBillDetail.freedom07, LGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom07].szDataBaseName).Caption, LBillDetail.rowNo, 60);
                    CheckSpecialCharAndLength(LBillDetail.freedom08, LGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom08].szDataBaseName).Caption, LBillDetail.rowNo, 60);
                    CheckSpecialCharAndLength(LBillDetail.freedom09, LGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom09].szDataBaseName).Caption, LBillDetail.rowNo, 60);
                    CheckSpecialCharAndLength(LBillDetail.freedom10, LGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom10].szDataBaseName).Caption, LBillDetail.rowNo, 60);
                    // Custom fields 11 to 13 are validated as dates rather than as text.
                    CheckDate(LBillDetail.freedom11, LGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom11].szDataBaseName).Caption, LBillDetail.rowNo);
                    CheckDate(LBillDetail.freedom12, LGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom12].szDataBaseName).Caption, LBillDetail.rowNo);
                    CheckDate(LBillDetail.freedom13, LGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom13].szDataBaseName).Caption, LBillDetail.rowNo);

                    // Custom fields 14 to 16 get the same -100000000 to 100000000 range check as
                    // the amount.
                    CheckMaxMinValue(LBillDetail.freedom14, -100000000, 100000000, LBillDetail.rowNo, LGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom14].szDataBaseName).Caption);
                    CheckMaxMinValue(LBillDetail.freedom15, -100000000, 100000000, LBillDetail.rowNo, LGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom15].szDataBaseName).Caption);
                    CheckMaxMinValue(LBillDetail.freedom16, -100000000, 100000000, LBillDetail.rowNo, LGrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.freedom16].szDataBaseName).Caption);
                }

                //其他项
                if (LBillDetail.usedtype == BillDetailUsedType.OtherItem) 
                {
                    // Other rows with no source bill (sourcevchcode zero or negative) are skipped
                    // and left out of both the count and CostTotal.
                    if (LBillDetail.sourcevchcode <= 0) continue;
                    OtherCount += 1;
                    CostTotal += LBillDetail.total;
                    LGrid = othergrid;
                    BillFields = FBills.BillOtherFields;
                    // Only the amount is range-checked on other rows.
                    CheckMaxMinValue(LBillDetail.total, -100000000, 100000000, LBillDetail.rowNo, LGrid.FindColumn(BillFields[TBillColumnNumField.total].szDataBaseName).Caption);
                }
            }
            // With no counted main rows, a BSave bill always gets the at-least-one-row message.
            // For any other process type, the message is added when there are no counted other
            // rows, or when there are some but their totals do not net to zero (beyond 0.00001).
            // Example: other rows of 100 and -100 give a CostTotal of 0 and no message, while a
            // single row of 50 gives the message.
            if (MainCount <= 0)
            {
                if (this.BillProcessType != TBillProcessType.BSave)
                {
                    if (OtherCount <= 0)
                        FBatchErrorMsg.AddMsg("请至少录入一行数据。");
                    else
                    {
                        if (Math.Abs(CostTotal) > 0.00001)
                        FBatchErrorMsg.AddMsg("请至少录入一行数据。");
                    }
                }
                else
                    FBatchErrorMsg.AddMsg("请至少录入一行数据。");
            }
        }
    }
}

namespace IndustryTradeClient.CAManage.Bills.BillCheck
{
    /// <summary>
    /// 收付款单明细行的类别（BillDetail.usedtype）：1 是账户行（表头项目，主表格），3 是结算单据行（其他项，
    /// 结算表格），见 BillPayMentAction/BillGatheringAction 按 usedtype 分行
    /// </summary>
    internal static class BillDetailUsedType
    {
        public const int TitleItem = 1;
        public const int OtherItem = 3;
    }
}
