/*
 * Keeps a grid row's "total" equal to the sum of its manpower, produce, make and other cost
 * columns after one of them is edited. CalcBillRow reacts only to those four fields, and the grid
 * event handler first snapshots the pre-edit row. Both end in GridTotalColumnChange, which clamps
 * the edited value, recomputes the sum and writes the row back.
 */
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using Carpa.Collections;

namespace ClientCommonLibrary.Bills.BillsCalc
{
    public class BillSplitExpenseAllotCalc
    {

        public static void CalcBillRow(int nRow, Column column, ColumnChangeEventArgs e, IHashObject oldData)
        {
            //合计
            if (column.DataField == "totalmanpower" || column.DataField == "totalproduce" || 
                column.DataField == "totalmake" || column.DataField == "totalother") GridTotalColumnChange(column, e, nRow, false, oldData);
        }

        public static void GridAllotTotalColumnChange(object sender, ColumnChangeEventArgs e)
        {
            // The clone gets the old value restored, so it reflects the row before the edit while
            // the grid row keeps the new value.
            IHashObject oldData = e.RowData == null ? null : (e.RowData as IHashObject).Clone();
            if (oldData != null) oldData[e.Column.DataField] = e.OldValue;
            GridTotalColumnChange(sender, e, e.RowIndex, false, oldData);
        }

        public static void GridTotalColumnChange(object sender, ColumnChangeEventArgs e, int rowIndex, bool mustCalc, IHashObject oldData)
        {
            DataGrid grid = (sender as Column).OwningGrid;
            int nRow = 0;
            // A negative index falls back to the grid's selected row.
            if (rowIndex < 0) nRow = grid.SelectedRowIndex;
            else nRow = rowIndex;

            IHashObject row = grid.GetRowData(nRow);
            if (row == null) return;
            // Values are bounded to ±10000000000, so an entry of 20000000000 is stored as
            // 10000000000 before summing.
            if (row.GetValue<double>(e.Column.DataField).ToTotal() > 10000000000) row[e.Column.DataField] = 10000000000d;
            if (row.GetValue<double>(e.Column.DataField).ToTotal() < -10000000000) row[e.Column.DataField] = -10000000000d;
            row["total"] = row.GetValue<double>("totalmanpower").ToTotal() + row.GetValue<double>("totalproduce").ToTotal() + row.GetValue<double>("totalmake").ToTotal() + row.GetValue<double>("totalother").ToTotal();
            // Writing the row back is what makes the recomputed total appear in the grid.
            grid.ModifyRowData(nRow, row, true);
        }

    }

}
