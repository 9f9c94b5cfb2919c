/*
 * Handles a change to a numeric bill grid cell. It finds the affected row and lets a hook take
 * over for certain bill forms; otherwise it clamps the edited field to the range -1e+08 to 1e+08
 * and writes the row back to the grid. GridTotalColumnChange is the event-handler entry point and
 * builds a copy of the row that holds the pre-edit value. CalcBillRow is the entry point for
 * callers that already have a row index, and it only proceeds for NumberColumn columns.
 */
using System;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Bills.BillsCalc;

namespace ClientCommonLibrary.Bills.BillsCalc
{
    /// <summary>
    /// 单据表格合计计算部分
    /// </summary>
    public class BillNotCalcGridCalc
    {
        public static void CalcBillRow(int nRow, Column column,
    ColumnChangeEventArgs e, IHashObject oldData)
        {
            // Non-numeric columns are ignored. The column itself is passed on as the sender
            // because the worker reads the grid from it.
            NumberColumn col = column as NumberColumn;
            if (col != null)
                GridTotalBillColumnChange(col, e, nRow, false, oldData);
        }

        public static void GridTotalColumnChange(object sender, ColumnChangeEventArgs e)
        {
            //被改变的列必须先做还原，防止覆盖变小时--不能进行正确覆盖问题
            IHashObject oldData;
            if (e.RowData == null)
            {
                oldData = null;
            }
            else
            {
                // The old value is written over the edited field in the clone, so oldData is the
                // row as it was before this edit while e.RowData keeps the new value.
                oldData = (e.RowData as IHashObject).Clone();
                oldData[e.Column.DataField] = e.OldValue;
            }
            GridTotalBillColumnChange(sender, e, e.RowIndex, false, oldData);

        }

        public static void GridTotalBillColumnChange(object sender,
            ColumnChangeEventArgs e, int rowIndex, bool mustCalc, IHashObject oldData)
        {
            DataGrid grid = ((Column)sender).OwningGrid;
            int nRow = 0;
            // A negative row index means the grid's selected row is used instead.
            if (rowIndex < 0)
                nRow = grid.SelectedRowIndex;
            else
                nRow = rowIndex;

            IHashObject rowData = grid.GetRowData(nRow);
            if (rowData == null)
                return;

            //先修改被影响的列，然后再计算被改变的列
            if (grid.Form.Action is ClientCommonLibrary.Common.BillFillFuncs)
            {
                
#region  经营保函有填下顺序问题需要单独的计算公式
                TBills Bills=(grid.Form.Action as ClientCommonLibrary.Common.BillFillFuncs).GetBills();
                // When the hook returns true for this bill's vchtype, billType, grid and edited
                // field, the method returns before any clamping or write-back.
                if (ClientCommonLibrary.Common.HookObject.HookBillFormulaTakeOverControl(Bills.vchtype,Bills.billType, grid as Grasp.IndustryTrade.Controls.CMControls.CMXWGrid, e.Column.DataField))
                {
                    return;
                } 
#endregion
            }
            
            // The value passed through Func.ToTotal is compared with the limits. For example, an
            // entered 150000000 becomes 100000000 and -200000000 becomes -100000000; values inside
            // the range are left as they are.
            if (Func.ToTotal(rowData.GetValue<double>(e.Column.DataField)) > 1e+08)
            {
                rowData[e.Column.DataField] = 1e+08;
            }
            if (Func.ToTotal(rowData.GetValue<double>(e.Column.DataField)) < -1e+08)
            {
                rowData[e.Column.DataField] = -1e+08;
            }

            grid.ModifyRowData(nRow, rowData, true);
        }
    }
}
