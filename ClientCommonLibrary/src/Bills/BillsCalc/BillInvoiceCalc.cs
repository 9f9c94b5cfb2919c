/*
 * Recalculates the money columns of an invoice bill grid row after the user edits a total,
 * quantity or price cell. The public event handlers first rebuild the row as it was before the
 * edit. The Self methods then read the live row from the owning grid, validate the edited value
 * and derive the dependent fields btotal, invoiceprice and ltotal. CheckRange is the last step: it
 * either writes the recalculated row back or restores the pre-edit snapshot. The limit in every
 * check is ±100,000,000.
 */
using System;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using Carpa.Collections;

namespace ClientCommonLibrary.Bills.BillsCalc
{
    public class BillInvoiceCalc
    {
        /// <summary>
        /// Routes a recalculation for a given row by the column's data field. Only "btotal" does
        /// any work here. The column itself is passed on as the sender so the callee can reach its
        /// owning grid.
        /// </summary>
        public static void CalcBillRow(int nRow, Column column, ColumnChangeEventArgs e, IHashObject oldData)
        {            
            switch (column.DataField)
            {
                case "btotal":
                    GridSelfTotalBillColumnChange(column, e, nRow, false, oldData);
                    break;
            }
        }
        //表头票据
        public static void CalcBillPtypeRow(int nRow, Column column, ColumnChangeEventArgs e, IHashObject oldData)
        {
            // Same routing for rows that carry quantity and price. A change to btotal derives the
            // price, a change to invoiceqty or invoiceprice derives btotal, and any other field is
            // ignored.
            switch (column.DataField)
            {
                case "btotal":
                    GridSelfTotalBillPtypeColumnChange(column, e, nRow, false, oldData);
                    break;
                case "invoiceqty":
                    GridSelfQtyBillPtypeColumnChange(column, e, nRow, false, oldData);
                    break;
                case "invoiceprice":
                    GridSelfPriceBillPtypeColumnChange(column, e, nRow, false, oldData);
                    break;
                default:
                    break;
            }
        }

        //=== 通用计算方法 ==========
        //通过Module统一事件绑定
        public static void GridTotalColumnChange(object sender, ColumnChangeEventArgs e)
        {
            // Clones the current row and puts e.OldValue back into the edited field, which
            // rebuilds the row as it was before the edit. CheckRange can restore that snapshot if
            // a derived total goes out of range. Rows without data are skipped.
            IHashObject oldData = e.RowData == null ? null : (e.RowData as IHashObject).Clone();
            if (oldData == null) return;
            oldData[e.Column.DataField] = e.OldValue;
            GridSelfTotalBillColumnChange(sender, e, e.RowIndex, false, oldData);
        }
        //单元格实际计算方法。sender为绑定事件的(DataGrid。Column)对象，rowIndex为手工指定行号，如为-1则为SelectedRowIndex，mustCalc表示无论如何都必须计算
        public static void GridSelfTotalBillColumnChange(object sender, ColumnChangeEventArgs e,
            int rowIndex, bool mustCalc, IHashObject oldData)
        {
            DataGrid grid = ((Column)sender).OwningGrid;
            int row;
            if (rowIndex < 0)
                row = grid.SelectedRowIndex;
            else
                row = rowIndex;
            IHashObject data = grid.GetRowData(row);
            if (data == null) return;
            // The edited value is clamped to ±100,000,000 rather than reverted, so entering
            // 250,000,000 stores 100,000,000. The comparison uses the value after Func.ToTotal.
            if (Func.ToTotal(data.GetValue<double>(e.Column.DataField)) > 1e+08)
                data[e.Column.DataField] = 1e+08;
            if (Func.ToTotal(data.GetValue<double>(e.Column.DataField)) < -1e+08)
                data[e.Column.DataField] = -1e+08;
            // ltotal is the remainder wtotal minus btotal, so wtotal 500 and btotal 120 give 380.
            // This path commits directly through ModifyRowData without the CheckRange revert step.
            data["ltotal"] = Func.ToTotal(data.GetValue<double>("wtotal") - data.GetValue<double>("btotal"));
            grid.ModifyRowData(row, data, true);
        }

        //通过Module统一事件绑定
        public static void GridQtyColumnChange(object sender, ColumnChangeEventArgs e)
        {
            IHashObject oldData = e.RowData == null ? null : (e.RowData as IHashObject).Clone();
            if (oldData == null) return;
            oldData[e.Column.DataField] = e.OldValue;
            GridSelfQtyBillPtypeColumnChange(sender, e, e.RowIndex, false, oldData);
        }
        //单元格实际计算方法。sender为绑定事件的(DataGrid。Column)对象，rowIndex为手工指定行号，如为-1则为SelectedRowIndex，mustCalc表示无论如何都必须计算
        public static void GridSelfQtyBillPtypeColumnChange(object sender, ColumnChangeEventArgs e,
            int rowIndex, bool mustCalc, IHashObject oldData)
        {
            DataGrid grid = ((Column)sender).OwningGrid;
            int row;
            if (rowIndex < 0)
                row = grid.SelectedRowIndex;
            else
                row = rowIndex;
            IHashObject data = grid.GetRowData(row);
            if (data == null) return;
            // Stops when the value is unchanged or over the limit. In the over-limit case the
            // check has already restored the old value and queued or shown the message.
            if (!CheckQtyInputValueValidity(grid, row, data, oldData, e, false))
                return;
            // btotal is quantity times price, and ltotal then reads the new btotal, so this order
            // matters. For example, qty 3 and price 12.5 give btotal 37.5, and with wtotal 100
            // ltotal becomes 62.5.
            data["btotal"] = Func.ToTotal(data.GetValue<double>("invoiceqty") * data.GetValue<double>("invoiceprice"));
            data["ltotal"] = Func.ToTotal(data.GetValue<double>("wtotal") - data.GetValue<double>("btotal"));
            // Nothing is written to the grid before this call. CheckRange either commits data or
            // restores oldData.
            CheckRange(grid, row, oldData, data, e);
        }

        //通过Module统一事件绑定
        public static void GridPriceColumnChange(object sender, ColumnChangeEventArgs e)
        {
            IHashObject oldData = e.RowData == null ? null : (e.RowData as IHashObject).Clone();
            if (oldData == null) return;
            oldData[e.Column.DataField] = e.OldValue;
            GridSelfPriceBillPtypeColumnChange(sender, e, e.RowIndex, false, oldData);
        }
        //单元格实际计算方法。sender为绑定事件的(DataGrid。Column)对象，rowIndex为手工指定行号，如为-1则为SelectedRowIndex，mustCalc表示无论如何都必须计算
        public static void GridSelfPriceBillPtypeColumnChange(object sender, ColumnChangeEventArgs e,
            int rowIndex, bool mustCalc, IHashObject oldData)
        {
            DataGrid grid = ((Column)sender).OwningGrid;
            int row;
            if (rowIndex < 0)
                row = grid.SelectedRowIndex;
            else
                row = rowIndex;
            IHashObject data = grid.GetRowData(row);
            if (data == null) return;
            if (!CheckQtyInputValueValidity(grid, row, data, oldData, e, false))
                return;
            // Identical to the quantity path, so an edit to either operand produces the same two
            // derived totals.
            data["btotal"] = Func.ToTotal(data.GetValue<double>("invoiceqty") * data.GetValue<double>("invoiceprice"));
            data["ltotal"] = Func.ToTotal(data.GetValue<double>("wtotal") - data.GetValue<double>("btotal"));
            CheckRange(grid, row, oldData, data, e);
        }

        //通过Module统一事件绑定
        public static void GridBTotalColumnChange(object sender, ColumnChangeEventArgs e)
        {
            IHashObject oldData = e.RowData == null ? null : (e.RowData as IHashObject).Clone();
            if (oldData == null) return;
            oldData[e.Column.DataField] = e.OldValue;
            GridSelfTotalBillPtypeColumnChange(sender, e, e.RowIndex, false, oldData);
        }
        //单元格实际计算方法。sender为绑定事件的(DataGrid。Column)对象，rowIndex为手工指定行号，如为-1则为SelectedRowIndex，mustCalc表示无论如何都必须计算
        public static void GridSelfTotalBillPtypeColumnChange(object sender, ColumnChangeEventArgs e,
            int rowIndex, bool mustCalc, IHashObject oldData)
        {
            DataGrid grid = ((Column)sender).OwningGrid;
            int row;
            if (rowIndex < 0)
                row = grid.SelectedRowIndex;
            else
                row = rowIndex;
            IHashObject data = grid.GetRowData(row);
            if (data == null) return;
            if (!CheckInputValueValidity(grid, row, data, oldData, e, false))
                return;
            double invoiceqty = data.GetValue<double>("invoiceqty");
            // Price is derived backwards from the total. A quantity within 0.00001 of zero would
            // make the division explode, so the price is set to 0 instead. For example, btotal 100
            // and qty 4 give 25 through Func.ToPrice.
            if (Math.Abs(invoiceqty) > 1e-05)
                data["invoiceprice"] = Func.ToPrice(data.GetValue<double>("btotal") / invoiceqty);
            else
                data["invoiceprice"] = 0;
            data["ltotal"] = Func.ToTotal(data.GetValue<double>("wtotal") - data.GetValue<double>("btotal"));
            CheckRange(grid, row, oldData, data, e);
        }

        #region 相关的函数

        /// <summary>
        /// Runs before any recalculation. It returns false when row data is missing, when the value
        /// is unchanged (compared as doubles, unless mustCalc is set), or when the value is beyond
        /// ±100,000,000. In that last case the edit is undone in both the row data and the event
        /// args. On success it records the old value in oldData. When e is null, every check is
        /// skipped and the result is true.
        /// </summary>
        private static bool CheckQtyInputValueValidity(DataGrid grid, int row,
            IHashObject data, IHashObject oldData, ColumnChangeEventArgs e, bool mustCalc)
        {
            if (data == null) return false;
            if (e != null)
            {
                if (!mustCalc && e.Value.ToDouble() == e.OldValue.ToDouble())
                    return false;
                if (Math.Abs(e.Value.ToDouble()) > 1e+08)
                {
                    data[e.Column.DataField] = e.OldValue;
                    e.Value = e.OldValue;
                    // If the row isn't the selected one, it is selected and the column focused
                    // before the message appears. Otherwise the message is queued on the grid's
                    // dispatcher to run later, rather than during the current edit event.
                    if (!(grid.SelectedRowIndex == row))
                    {
                        grid.SelectedRowIndex = row;
                        grid.FocusSelectedRowColumn(e.Column.DataField);
                        CommonFunc.ThrowErrorMsg("超过允许的值，系统自动还原为修改前的值。");
                    }
                    else
                        grid.Dispatcher.BeginInvoke(new Action(delegate
                        {
                            CommonFunc.ThrowErrorMsg("超过允许的值，系统自动还原为修改前的值。");
                        }));
                    return false;
                }
                oldData[e.Column.DataField] = e.OldValue;
            }
            return true;
        }

        /// <summary>
        /// Same rules as CheckQtyInputValueValidity, used on the btotal path.
        /// </summary>
        private static bool CheckInputValueValidity(DataGrid grid, int row,
            IHashObject data, IHashObject oldData, ColumnChangeEventArgs e, bool mustCalc)
        {
            if (data == null) return false;
            if (e != null)
            {
                if (!mustCalc && e.Value.ToDouble() == e.OldValue.ToDouble())
                {
                    return false;
                }
                if (Math.Abs(e.Value.ToDouble()) > 1e+08)
                {
                    data[e.Column.DataField] = e.OldValue;
                    e.Value = e.OldValue;
                    if (!(grid.SelectedRowIndex == row))
                    {
                        grid.SelectedRowIndex = row;
                        grid.FocusSelectedRowColumn(e.Column.DataField);
                        CommonFunc.ThrowErrorMsg("超过允许的值，系统自动还原为修改前的值。");
                    }
                    else
                        grid.Dispatcher.BeginInvoke(new Action(delegate
                        {
                            CommonFunc.ThrowErrorMsg("超过允许的值，系统自动还原为修改前的值。");
                        }));
                    return false;
                }
                oldData[e.Column.DataField] = e.OldValue;
            }
            return true;
        }

        /// <summary>
        /// btotal is checked before ltotal, so at most one message appears. The first total whose
        /// absolute value after Func.ToTotal exceeds 100,000,000, and whose column exists in the
        /// grid, restores the whole row from oldData. A message then names that column's caption.
        /// For example, qty 20,000 at price 10,000 gives btotal 200,000,000, and the row reverts.
        /// If a column isn't found, its check is passed over.
        /// </summary>
        private static void CheckRange(DataGrid grid, int rowIndex,
            IHashObject oldData, IHashObject newData, ColumnChangeEventArgs e)
        {
            Column cell = new Column();
            string columnCaption = "";
            if (Math.Abs(Func.ToTotal(newData.GetValue<double>("btotal"))) > 1e+08)
            {
                cell = grid.FindColumn("btotal");
                if (cell != null)
                {
                    columnCaption = cell.Caption;
                    grid.ModifyRowData(rowIndex, oldData, true);
                    if (!(grid.SelectedRowIndex == rowIndex))
                    {
                        grid.SelectedRowIndex = rowIndex;
                        grid.FocusSelectedRowColumn(e.Column.DataField);
                        CommonFunc.ThrowErrorMsg(string.Format("运算结果{0}列超过允许的值，系统自动还原为修改前的值。", columnCaption));
                    }
                    else
                        grid.Dispatcher.BeginInvoke(new Action(delegate
                        {
                            CommonFunc.ThrowErrorMsg(string.Format("运算结果{0}列超过允许的值，系统自动还原为修改前的值。", columnCaption));
                        }));
                    return;
                }
            }
            if (Math.Abs(Func.ToTotal(newData.GetValue<double>("ltotal"))) > 1e+08)
            {
                cell = grid.FindColumn("ltotal");
                if (cell != null)
                {
                    columnCaption = cell.Caption;
                    grid.ModifyRowData(rowIndex, oldData, true);
                    if (!(grid.SelectedRowIndex == rowIndex))
                    {
                        grid.SelectedRowIndex = rowIndex;
                        grid.FocusSelectedRowColumn(e.Column.DataField);
                        CommonFunc.ThrowErrorMsg(string.Format("运算结果{0}列超过允许的值，系统自动还原为修改前的值。", columnCaption));
                    }
                    else
                        grid.Dispatcher.BeginInvoke(new Action(delegate
                        {
                            CommonFunc.ThrowErrorMsg(string.Format("运算结果{0}列超过允许的值，系统自动还原为修改前的值。", columnCaption));
                        }));
                    return;
                }
            }
            // Reached when neither total is out of range, or an out-of-range total's column is
            // missing; the recalculated row is committed.
            grid.ModifyRowData(rowIndex, newData, true);
        }
        #endregion
    }
}
