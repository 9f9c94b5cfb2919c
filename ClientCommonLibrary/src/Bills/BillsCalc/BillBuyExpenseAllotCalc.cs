/*
 * Keeps a bill grid row's expense total in step with its four expense columns. When traffic,
 * assemble, insure or other changes, the row is read from the grid, the edited cell is clamped,
 * bottomtotaltotal is rebuilt as the sum of the four columns, and the row is written back.
 * CalcBillRow and GridAllotTotalColumnChange are two entry points that both end in
 * GridTotalColumnChange. The first only reacts to those four column names. The second has the
 * shape of a column-change event handler and first builds a copy of the row that holds the value
 * from before the edit.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using ClientCommonLibrary.Common;
using System.Windows.Browser;
using Carpa.Common;
using Galbenia.Windows;

namespace ClientCommonLibrary.Bills.BillsCalc
{
    public class BillBuyExpenseAllotCalc
    {
        public static void CalcBillRow(int nRow, Column column, ColumnChangeEventArgs e, IHashObject oldData)
        {
            if ((column.DataField == "bottomtotaltraffic") || (column.DataField == "bottomtotalassemble") || (column.DataField == "bottomtotalinsure") || (column.DataField == "bottomtotalother")) GridTotalColumnChange(column, e, nRow, false, oldData);
        }

        public static void GridAllotTotalColumnChange(object sender, ColumnChangeEventArgs e)
        {
            // Cloning before putting back e.OldValue leaves the grid's live row untouched. A
            // missing row ends the handler without any recalculation.
            IHashObject oldData = e.RowData == null ? null : (e.RowData as IHashObject).Clone();
            if (oldData == null) return;
            oldData[e.Column.DataField] = e.OldValue;
            GridTotalColumnChange(sender, e, e.RowIndex, false, oldData);
        }

        public static void GridTotalColumnChange(object sender, ColumnChangeEventArgs e, int rowIndex, bool mustCalc, IHashObject oldData)
        {
            // sender must be a Column, and its owning grid supplies the row. A negative rowIndex
            // means the currently selected row is used.
            DataGrid grid = (sender as Column).OwningGrid;
            int rowIdx = 0;
            if (rowIndex < 0)
                rowIdx = grid.SelectedRowIndex;
            else
                rowIdx = rowIndex;
            IHashObject rowData = grid.GetRowData(rowIdx);
            if (rowData == null)
                return;

            // A value above 10,000,000,000 is reset to 10,000,000,000, and one below
            // -10,000,000,000 to -10,000,000,000, before the total is summed.
            if (ClientCommonLibrary.Common.Func.ToTotal(rowData.GetValue<double>(e.Column.DataField)) > 10000000000)
                rowData[e.Column.DataField] = 10000000000d;
            if (ClientCommonLibrary.Common.Func.ToTotal(rowData.GetValue<double>(e.Column.DataField)) < -10000000000)
                rowData[e.Column.DataField] = -10000000000d;

            // The clamp above writes into rowData first, so this sum reads the clamped value of
            // the edited column.
            rowData["bottomtotaltotal"] = ClientCommonLibrary.Common.Func.ToTotal(rowData.GetValue<double>("bottomtotaltraffic"))
                                        + ClientCommonLibrary.Common.Func.ToTotal(rowData.GetValue<double>("bottomtotalassemble"))
                                        + ClientCommonLibrary.Common.Func.ToTotal(rowData.GetValue<double>("bottomtotalinsure"))
                                        + ClientCommonLibrary.Common.Func.ToTotal(rowData.GetValue<double>("bottomtotalother"));

            grid.ModifyRowData(rowIdx, rowData, true);
        }
    }
}
