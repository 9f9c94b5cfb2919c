/*
 * Copies or clears the focused column's value across the rows of a bill grid. FillAll and
 * FillEmpty read the value from the selected row and then walk every other row, while ClearAll
 * walks every row. Each row that is touched goes through the same steps. IsRowEmpty and
 * CellCanModify filter it, the cell is written and saved through ModifyRowData, CalcOneRow
 * recalculates it, and the column's change event is raised. A cancelled event puts back the
 * snapshot taken before the write; otherwise the form's column formulas run. Grid must be set
 * before any of these calls, and the form's Action supplies the empty-row, recalculation, formula
 * and permission logic.
 */
using System;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Bills.BillsCalc;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace ClientCommonLibrary.Bills.BillsFill
{
    public class BillFill
    {
        /// <summary>
        /// Grid that every fill method works on. It is assigned only through the Grid property, and
        /// nothing here checks it for null.
        /// </summary>
        private CMXWGrid grid;
        /// <summary>
        /// Bill passed to the constructor, kept protected so derived classes can reach it.
        /// </summary>
        protected TBills FBills;

        public BillFill(TBills fBills)
        {
            FBills = fBills;
        }

        public CMXWGrid Grid
        {
            get { return grid; }
            set
            {
                grid = value;
            }
        }

        /// <summary>
        /// Asks the form's BillFillFuncs action whether row nRow counts as empty. When the action
        /// is not a BillFillFuncs, every row reports empty, so the fill and clear loops then change
        /// nothing.
        /// </summary>
        public bool IsRowEmpty(int nRow, bool checkFocusColumn = true)
        {
            if ((((DataGrid)grid).Form.Action is BillFillFuncs))
                return ((DataGrid)grid).Form.Action as BillFillFuncs == null ? true : (((DataGrid)grid).Form.Action as BillFillFuncs).IsRowEmpty(nRow, grid, checkFocusColumn);
            else
                return true;
        }

        /// <summary>
        /// Recalculates one changed row. It uses the action's own CalcOneRow when the form action
        /// is a BillFillFuncs, and the shared BillCalc.CalcBillRow otherwise. oldData is the row
        /// snapshot taken before the write.
        /// </summary>
        protected virtual void CalcOneRow(int nRow, Column column, ColumnChangeEventArgs e, IHashObject oldData)
        {
            if ((((DataGrid)grid).Form.Action is BillFillFuncs))
            {
                var act = (((DataGrid)grid).Form.Action as BillFillFuncs);
                if (act != null)
                    act.CalcOneRow(nRow, column, e, oldData);                
            }
            else
                BillCalc.CalcBillRow(nRow, column, e, oldData);             
        }

        /// <summary>
        /// Copies the focused cell of the selected row into the same column of every other
        /// non-empty row the user may edit. Nothing is copied when there is no selected row or the
        /// source value is blank. For number columns, a value that converts to 0 also counts as
        /// blank.
        /// </summary>
        public virtual void FillAll()
        {
            int row = ((DataGrid)grid).SelectedRowIndex;
            bool isNumberColumn;
            string szValue = "";
            double doubleValue = 0;

            IHashObject rowData = ((DataGrid)grid).SelectedRowData;
            if (rowData == null) return;

            Column column = ((DataGrid)grid).FocusedColumn;
            if (column is NumberColumn)
            {
                isNumberColumn = true;
                doubleValue = AppUtils.ToDouble(rowData.GetValue<string>(column.DataField));
                
                if (doubleValue == 0) return;
            }
            else if (column is CMFreeDomDateColumn)
            {
                isNumberColumn = false;
                szValue = rowData.GetValue<string>(column.DataField);
                if (string.IsNullOrEmpty(szValue) || string.IsNullOrEmpty(szValue.Substring(0, 10))) return;
            }
            else if (column is DateColumn)
            {
                isNumberColumn = false;
                szValue = rowData.GetValue<string>(column.DataField);
                if (string.IsNullOrEmpty(szValue)) return;
            }
            else
            {
                isNumberColumn = false;
                szValue = rowData.GetValue<string>(column.DataField);
                if (string.IsNullOrEmpty(szValue))                
                    return;                 
            }



            for (int i = 0; i <= ((DataGrid)grid).RecordCount - 1; i++)
            {
                // The source row itself is skipped, as are rows the form action reports empty.
                if (IsRowEmpty(i, true) || (i == row))
                    continue;

                if (!CellCanModify(grid, i)) continue;

                IHashObject curRowData = ((DataGrid)grid).GetRowData(i);
                // Snapshot of the row before the write. It is passed to CalcOneRow as the old data
                // and written back if a change handler cancels.
                IHashObject oldRowData = curRowData.Clone();
                object oldv;
                if (column is CMFreeDomDateColumn)
                {
                    curRowData[column.DataField] = szValue;
                    oldv = oldRowData.GetValue<string>(column.DataField);
                    // In this branch, a missing old string is reported as an empty string, so
                    // change handlers receive "" rather than null.
                    if (oldv == null) oldv = "";
                }
                else
                {
                    if (isNumberColumn)
                    {
                        curRowData[column.DataField] = doubleValue;                        
                        oldv = oldRowData.GetValue<double>(column.DataField);
                    }
                    else
                    {
                        curRowData[column.DataField] = szValue;
                        oldv = oldRowData.GetValue<string>(column.DataField);
                        if (oldv == null) oldv = "";
                    }
                }
                ((DataGrid)grid).ModifyRowData(i, curRowData, true);
                // The same event-argument instance is passed to CalcOneRow and to RaiseChange, and
                // its Cancel flag is read afterwards.
                ColumnChangeEventArgs e = new ColumnChangeEventArgs(curRowData, i, column, curRowData[column.DataField], oldv);
                CalcOneRow(i, column, e, oldRowData);
                column.RaiseChange(column, e);
                // A cancelled change restores the whole row from the snapshot. Otherwise the
                // BillForm runs CalcGridColumnFormula for this field and row.
                if (e.Cancel)
                    ((DataGrid)grid).ModifyRowData(i, oldRowData, true);
                else
                    (((DataGrid)grid).Form.Action as BillForm).CalcGridColumnFormula(grid, column.DataField, i, false);

            }

        }

        /// <summary>
        /// Same flow as FillAll, but a target row is changed only when its cell in the focused
        /// column is still empty, so values already entered are kept.
        /// </summary>
        public virtual void FillEmpty()
        {
            int row = ((DataGrid)grid).SelectedRowIndex;
            bool isNumberColumn;
            string szValue = "";
            double doubleValue = 0;

            IHashObject rowData = ((DataGrid)grid).SelectedRowData;
            if (rowData == null)
                return;

            Column column = ((DataGrid)grid).FocusedColumn;
            if (column is NumberColumn)
            {
                isNumberColumn = true;
                doubleValue = AppUtils.ToDouble(rowData.GetValue<string>(column.DataField));

                if (doubleValue == 0) return;
            }
            else if (column is CMFreeDomDateColumn)
            {
                isNumberColumn = false;
                szValue = rowData.GetValue<string>(column.DataField);
                if (string.IsNullOrEmpty(szValue) || string.IsNullOrEmpty(szValue.Substring(0, 10)))
                    return;
            }
            else if (column is DateColumn)
            {
                isNumberColumn = false;
                szValue = rowData.GetValue<string>(column.DataField);
                if (string.IsNullOrEmpty(szValue) || string.IsNullOrEmpty(szValue.Substring(0, 10)))
                    return;
            }
            else
            {
                isNumberColumn = false;
                szValue = rowData.GetValue<string>(column.DataField);
                if (string.IsNullOrEmpty(szValue))
                    return;
            }


            for (int i = 0; i <= ((DataGrid)grid).RecordCount - 1; i++)
            {
                if (IsRowEmpty(i, true) || (i == row))
                    continue;

                if (!CellCanModify(grid, i)) continue;

                IHashObject curRowData = ((DataGrid)grid).GetRowData(i);
                IHashObject oldRowData = curRowData.Clone();
                object oldv;
                if (column is CMFreeDomDateColumn)
                {
                    // Text and date targets count as empty when they are null or the empty string.
                    if (!string.IsNullOrEmpty(curRowData.GetValue<string>(column.DataField)))
                        continue;
                    curRowData[column.DataField] = szValue;
                    oldv = oldRowData.GetValue<string>(column.DataField);
                    if (oldv == null) oldv = "";
                }
                else
                {
                    if (isNumberColumn)
                    {
                        // A numeric target counts as empty when its magnitude is at most 1e-9. For
                        // example, 0.0000000005 is overwritten and 0.00001 is kept.
                        if ((Math.Abs(curRowData.GetValue<double>(column.DataField))) > 0.000000001)
                            continue;                       
                        curRowData[column.DataField] = doubleValue;
                        oldv = oldRowData.GetValue<double>(column.DataField);
                    }
                    else if (column is CMXWExpressionNumberColumn)
                    {
                        // An expression number column is not a NumberColumn, so the source was
                        // read as text. Emptiness is still tested numerically, the text is
                        // written, and the old value is reported as a double.
                        if ((Math.Abs(curRowData.GetValue<double>(column.DataField))) > 0.000000001)
                            continue;
                        curRowData[column.DataField] = szValue;
                        oldv = oldRowData.GetValue<double>(column.DataField);
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(curRowData.GetValue<string>(column.DataField)))
                            continue;
                        curRowData[column.DataField] = szValue;
                        oldv = oldRowData.GetValue<string>(column.DataField);
                        if (oldv == null) oldv = "";
                    }
                }
                ((DataGrid)grid).ModifyRowData(i, curRowData, true);
                ColumnChangeEventArgs e = new ColumnChangeEventArgs(curRowData, i, column, curRowData[column.DataField], oldv);
                CalcOneRow(i, column, e, oldRowData);
                column.RaiseChange(column, e);
                if (e.Cancel)
                    ((DataGrid)grid).ModifyRowData(i, oldRowData, true);
                else
                    (((DataGrid)grid).Form.Action as BillForm).CalcGridColumnFormula(grid, column.DataField, i, false);
            }

            
        }

        /// <summary>
        /// Blanks the focused column in every non-empty, editable row, including the selected row.
        /// Unlike the fill methods it needs no source value and never returns early.
        /// </summary>
        public virtual void ClearAll()
        {
            Column column = ((DataGrid)grid).FocusedColumn;
            for (int i = 0; i <= ((DataGrid)grid).RecordCount - 1; i++)
            {
                IHashObject rowData = ((DataGrid)grid).GetRowData(i);
                if (IsRowEmpty(i, true))
                    continue;

                if (!CellCanModify(grid, i)) continue;

                // Here the live row is written, and the clone is the pre-change copy used for the
                // old value and for rollback.
                IHashObject modifyRow = rowData.Clone();
                object oldv;
                if (column is CMFreeDomDateColumn)
                {
                    rowData[column.DataField] = "";
                    oldv = modifyRow.GetValue<string>(column.DataField);
                    if (oldv == null) oldv = "";
                }
                else
                {
                    // Numeric and expression columns are reset to 0. Every other column, free-form
                    // dates included, gets an empty string.
                    if (column is NumberColumn || column is CMXWExpressionNumberColumn)
                    {
                        rowData[column.DataField] = 0;
                        oldv = modifyRow.GetValue<double>(column.DataField);
                    }
                    else
                    {
                        rowData[column.DataField] = "";
                        oldv = modifyRow.GetValue<string>(column.DataField);
                        if (oldv == null) oldv = "";
                    }
                }
                ((DataGrid)grid).ModifyRowData(i, rowData, true);
                ColumnChangeEventArgs e = new ColumnChangeEventArgs(rowData, i, column, rowData[column.DataField], oldv);
                CalcOneRow(i, column, e, modifyRow);

                column.RaiseChange(column, e);

                if (e.Cancel)
                    ((DataGrid)grid).ModifyRowData(i, modifyRow, true);
                else
                    (((DataGrid)grid).Form.Action as BillForm).CalcGridColumnFormula(grid, column.DataField, i, false);
            }
        }

        /// <summary>
        /// A read-only grid or column refuses at once, without raising any event. Otherwise a
        /// CellBeginEdit handler can veto by setting Cancel. Finally the BillForm's ColumnCanModify
        /// decides for the row.
        /// </summary>
        private bool CellCanModify(Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid, int row)
        {
            if (grid.IsReadOnly || grid.FocusedColumn.IsReadOnly)
                return false;

            DataGridCellBeginEditEventArgs e = new DataGridCellBeginEditEventArgs(grid.GetRowData(row), row, grid.FocusedColumn);
            grid.RaiseCellBeginEdit(e);
            if (e.Cancel)
                return false;

            var bill = grid.Form.Action as BillForm;
            return bill.ColumnCanModify(grid.FocusedColumn, row, grid.GetRowData(row));

        }
    }
}
