/*
 * Recomputes a write-off row's undeducted total when a column changes. Both entry points resolve
 * the grid and row index, and GridDeductColumnChange then stores balance minus deduct and writes
 * the row back. The field names come from the grid's CMVchNumbers, so the code works on any
 * CMXWGrid configured with those three column numbers.
 */
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.CAManage.Bills
{
    /// <summary>
    /// 往来核销单的本次核销列计算：本次核销改变后，扣余额 = 核销金额 - 本次核销（同 BillWlhxAction.DoHX 的分摊）
    /// </summary>
    public class BillWlhxCalc
    {
        /// <summary>
        /// Only column and nRow are used; e and oldData are not read.
        /// </summary>
        public static void CalcBillRow(int nRow, Column column, ColumnChangeEventArgs e, IHashObject oldData)
        {
            GridDeductColumnChange(column, nRow);
        }

        public static void GridTotalColumnChange(object sender, ColumnChangeEventArgs e)
        {
            GridDeductColumnChange((Column)sender, e.RowIndex);
        }

        private static void GridDeductColumnChange(Column column, int rowIndex)
        {
            CMXWGrid grid = column.OwningGrid as CMXWGrid;
            // A column outside a CMXWGrid is ignored.
            if (grid == null) return;
            // 行号小于 0 时取当前选中行
            int nRow = rowIndex < 0 ? grid.SelectedRowIndex : rowIndex;
            IHashObject data = grid.GetRowData(nRow);
            if (data == null) return;
            string deductField = grid.CMVchNumbers[TBillColumnNumField.deductTotal].szDataBaseName;
            string balanceField = grid.CMVchNumbers[TBillColumnNumField.balanceTotal].szDataBaseName;
            string unDeductField = grid.CMVchNumbers[TBillColumnNumField.unDeductTotal].szDataBaseName;
            // Example: balance 500 and deduct 120 give 380, passed through Func.ToTotal before it
            // is stored.
            data[unDeductField] = Func.ToTotal(data.GetValue<double>(balanceField) - data.GetValue<double>(deductField));
            grid.ModifyRowData(nRow, data, true);
        }
    }
}
