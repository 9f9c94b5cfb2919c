/*
 * Recomputes a bill row's current balance when a grid's total column is edited.
 * GridTotalColumnChange, the grid event handler, and CalcBillRow, a direct entry used only for the
 * "total" field, both pass into GridSelfTotalColumnChange. That method clamps the edited value to
 * ±100,000,000, sets billcurbalancetotal to billbalancetotal minus total and writes the row back
 * to the grid. TOtherData separately holds sixteen user-defined titles and sixteen captions, all
 * starting as empty strings.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using Carpa.Collections;


namespace ClientCommonLibrary.Bills.BillsCalc
{
    public class BillGatherPayCalc
    {
        /// <summary>
        /// Only edits to the "total" field are recalculated; the column itself is passed as the
        /// sender, so the calculation reads its owning grid.
        /// </summary>
        public static void CalcBillRow(int nRow, Column column, ColumnChangeEventArgs e, IHashObject oldData)
        {
            if (column.DataField == "total")
                GridSelfTotalColumnChange(column, e, nRow, false, oldData);
        }

        public static void GridTotalColumnChange(object sender, ColumnChangeEventArgs e)
        {
            // The clone has the edited field reset to its pre-edit value, so the copy shows the
            // row as it stood before the change; a row with no data stops here.
            IHashObject oldData = e.RowData == null ? null : ((IHashObject)e.RowData).Clone();
            if (oldData == null) return;
            oldData[e.Column.DataField] = e.OldValue;

            GridSelfTotalColumnChange(sender, e, e.RowIndex, false, oldData);
        }

        public static void GridSelfTotalColumnChange(object sender, ColumnChangeEventArgs e, int rowIndex, bool mustCalc, IHashObject oldData)
        {
            // sender must be a Column or the cast throws; a negative rowIndex makes the grid's
            // selected row the target.
            Galbenia.Windows.Controls.DataGrid grid = ((Column)sender).OwningGrid;
            int nRow = 0;
            if (rowIndex < 0) nRow = grid.SelectedRowIndex;
            else nRow = rowIndex;
            IHashObject data = grid.GetRowData(nRow);
            if (data == null) return;
            // Both bounds test the edited column's value after Func.ToTotal and overwrite it with
            // the limit, e.g. 150000000 becomes 100000000 and -200000000 becomes -100000000.
            if (Func.ToTotal(data.GetValue<double>(e.Column.DataField)) > 100000000.0) data[e.Column.DataField] = (double)100000000;
            if (Func.ToTotal(data.GetValue<double>(e.Column.DataField)) < -100000000.0) data[e.Column.DataField] = (double)-100000000;

            // Worked case: billbalancetotal 500 and total 120 give billcurbalancetotal 380, passed
            // through Func.ToTotal before it is stored.
            data["billcurbalancetotal"] = Func.ToTotal(data.GetValue<double>("billbalancetotal") - data.GetValue<double>("total"));
            // The changed row, including any clamped value, is pushed back into the grid.
            grid.ModifyRowData(nRow, data, true);
        }
    }

}

namespace ClientCommonLibrary.Formula
{
    public class TOtherData
    {
        public string TitleUserDefined01 = "";
        public string TitleUserDefined02 = "";
        public string TitleUserDefined03 = "";
        public string TitleUserDefined04 = "";
        public string TitleUserDefined05 = "";
        public string TitleUserDefined06 = "";
        public string TitleUserDefined07 = "";
        public string TitleUserDefined08 = "";
        public string TitleUserDefined09 = "";
        public string TitleUserDefined10 = "";
        public string TitleUserDefined11 = "";
        public string TitleUserDefined12 = "";
        public string TitleUserDefined13 = "";
        public string TitleUserDefined14 = "";
        public string TitleUserDefined15 = "";
        public string TitleUserDefined16 = "";

        public string TitleUserDefined01Caption = "";
        public string TitleUserDefined02Caption = "";
        public string TitleUserDefined03Caption = "";
        public string TitleUserDefined04Caption = "";
        public string TitleUserDefined05Caption = "";
        public string TitleUserDefined06Caption = "";
        public string TitleUserDefined07Caption = "";
        public string TitleUserDefined08Caption = "";
        public string TitleUserDefined09Caption = "";
        public string TitleUserDefined10Caption = "";
        public string TitleUserDefined11Caption = "";
        public string TitleUserDefined12Caption = "";
        public string TitleUserDefined13Caption = "";
        public string TitleUserDefined14Caption = "";
        public string TitleUserDefined15Caption = "";
        public string TitleUserDefined16Caption = "";
    }
}
