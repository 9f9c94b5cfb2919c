/*
 * Grid column selector for the amount-based expense-sharing bill: it writes each picked expense
 * object into the selected grid row and appends a row, then moves focus to the next editable
 * column.
 */
using System.Collections.Generic;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using CommonClient.Bills.BillSelector;

namespace IndustryTradeClient.StockManage.Bills.BillSelector
{
    /// <summary>
    /// 【按金额】分摊，分担费用单 基本分担单价选择框
    /// </summary>
    public class BillSplitExpenseAllotGridSelector : GridColumnSelector
    {
        public BillSplitExpenseAllotGridSelector(CMXWGrid grid, TBills fbills)
            : base(grid, fbills)
        {
        }

        /// <summary>
        /// 根据选择的费用对象，多行时，追加网格行
        /// </summary>
        /// <param name="records">选择的费用对象</param>
        protected override void SetOtypeColumn(List<BaseInfo> records)
        {
            for (int i = 0; i < records.Count; i++)
            {
                // The row is read again on each pass because the call at the end of the loop
                // modifies the selected row and appends another. A null row gets a fresh
                // HashObject.
                IHashObject selData = grid.SelectedRowData;
                if (selData == null)
                    selData = new HashObject();
                selData.Clear();
                // The cast expects every record to be an Otype. Any other BaseInfo throws
                // InvalidCastException.
                Otype otype = (Otype)records[i];
                selData["ofullname"] = otype.FullName;
                selData["atypeid"] = otype.ATypeId;
                selData["ausercode"] = otype.UserCode;
                selData["afullname"] = otype.AFullName;
                selData["orec"] = otype.Rec;
                selData["feetypeid"] = otype.GTypeId;
                grid.ModifySelRowDataAndAppendRow(selData);
            }

            // Focus moves once, after all records are written. A null column leaves focus where it
            // is.
            Galbenia.Windows.Controls.Column column = FindNextEditColumn(this.grid, grid.FocusedColumn.DataField);
            if (column != null)
                column.Focus();
        }

    }
}
