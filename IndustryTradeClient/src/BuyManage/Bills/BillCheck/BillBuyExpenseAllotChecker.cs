/*
 * Validates the detail rows of a purchase expense-allocation bill and adds any problems to the
 * base checker's batch error list. Rows with usedtype 1 and a positive orec are counted and
 * checked for a non-zero allocation amount and for comment text. Rows with usedtype 2 and a
 * positive sourcevchcode only switch the current grid and field map.
 */
using System;
using System.Collections.Generic;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Bills.Common;
using CommonClient.Bills.BillCheck;
using Grasp.IndustryTrade.Controls;

namespace IndustryTradeClient.BuyManage.Bills.BillCheck
{
    /// <summary>
    /// Returns 0 when both fee items share an fpTypeID and -1 otherwise, whichever argument comes
    /// first.
    /// </summary>
    public class DoCompare : IComparer<TFeeProperty>
    {
        #region IComparer 成员

        //用于对一个泛型进行排序方法
        public int Compare(TFeeProperty feeProperty1, TFeeProperty feeProperty2)
        {
            if (feeProperty1.fpTypeID.Equals(feeProperty2.fpTypeID))
                return 0;
            return -1;
        }
        #endregion
    }
    public class BillBuyExpenseAllotChecker : BillBaseChecker
    {

        /// <summary>
        /// Default grids keep the fields non-null for the single-argument constructor; the
        /// four-argument constructor replaces them.
        /// </summary>
        private XWGrid maingrid = new XWGrid();
        private XWGrid othergrid = new XWGrid();
        List<TFeeProperty> feePropertyList = new List<TFeeProperty>();

        public BillBuyExpenseAllotChecker(TBills ABills)
            : base(ABills)
        {
        }

        public BillBuyExpenseAllotChecker(TBills ABills, XWGrid maingrid, XWGrid othergrid, List<TFeeProperty> feePropertyList)
            : base(ABills)
        {
            this.maingrid = maingrid;
            this.othergrid = othergrid;
            this.feePropertyList = feePropertyList;
        }
        #region 检查费用项目列表

        /// <summary>
        /// 在费用项目列表中查找指定费用项目
        /// </summary>
        /// <param name="feeproperty">需要查找的TFeeProperty</param>
        /// <returns>属性行数，若未找到返回-1</returns>
        private int FindFeeList(TFeeProperty feeproperty)
        {
            // Matches on fpTypeID only; with duplicate type IDs, the index of the first match is
            // returned.
            for (int i = 0; i < feePropertyList.Count; i++)
            {
                TFeeProperty temp = feePropertyList[i];
                if (temp.fpTypeID.Equals(feeproperty.fpTypeID)) return i;
            }
            return -1;
        }

        #endregion
        protected override void CheckDetail()
        {
            // The base checks run first, so their messages come before the ones added here.
            base.CheckDetail();
            int i = 0;
            XWGrid xwgrid = new XWGrid();
            Dictionary<TBillColumnNumField, BillColumn> FieldsList = new Dictionary<TBillColumnNumField, BillColumn>();
            //检查明细数据是否为空
            foreach (BillDetail d in ABillData.Details)
            {
                if (d.usedtype == 1)
                {
                    // A row with orec of zero or less counts as blank and is skipped without
                    // checks.
                    if (d.orec <= 0) continue;
                    //检查明细数据
                    i++;
                    xwgrid = maingrid;
                    FieldsList = FBills.BillMainFields;
                    // Abs(total) <= 0 holds only for a total of exactly 0, so negative amounts
                    // pass; for example, row 3 with total 0 adds a message naming row 3.
                    if (Math.Abs(d.total) <= 0) FBatchErrorMsg.AddMsg(string.Format("第{0}行数据的[本次分配金额]不能为0。", d.rowNo));
                    // The caption comes from the main grid column bound to the comment field's
                    // database name; 255 is the length limit.
                    CheckSpecialCharAndLength(d.comment, xwgrid.FindColumn(FBills.BillMainFields[TBillColumnNumField.szComment].szDataBaseName).Caption, d.rowNo, 255);
                }
                else if (d.usedtype == 2)
                {
                    if (d.sourcevchcode <= 0) continue;
                    //检查备库明细
                    xwgrid = othergrid;
                    FieldsList = FBills.BillOtherFields;
                }
            }
            // i stays 0 when Details is empty or no usedtype 1 row has a positive orec.
            if (i <= 0) FBatchErrorMsg.AddMsg("请至少录入一行数据。");
        }
    }
}
