/*
 * Recalculates the linked fields of one bill grid row after a cell change: quantities in the bill
 * unit, the base unit and two auxiliary units, plus price, total, settle price and settle total.
 * GridColumnChange handles grid events, and CalcBillRow and FieldColumnChange handle calls from
 * code; all three dispatch on the column's DataField to one handler per field. Most handlers first
 * validate the edited value, then rewrite the dependent fields. Every handler that gets past
 * validation ends in CheckRange, which either writes the row back with ModifyRowData or restores
 * the oldData snapshot and cancels the event. Unit codes 1, 2 and 3 pair with baseunit, unitrate1
 * and unitrate2, and baseqty is a unit's quantity times its rate.
 */
using System;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using ClientCommonLibrary.Common;

namespace ClientCommonLibrary.Bills.BillsCalc
{
    /// <summary>
    /// Has no fields and every member is static. The only state is the row data held by the grid
    /// and the oldData snapshot that callers pass down to the handlers and to CheckRange.
    /// </summary>
    public class BillIniCommissionCalc
    {
        #region 单行表格计算

        /// <summary>
        /// 表格行计算(一行表格计算时用)
        /// </summary>
        /// <param name="nRow"></param>
        /// <param name="column"></param>
        /// <param name="e"></param>
        /// <param name="oldData"></param>
        public static void CalcBillRow(int nRow, Column column, ColumnChangeEventArgs e, IHashObject oldData)
        {
            // The column is passed as the sender because each handler casts sender to Column to
            // reach OwningGrid. Fields other than the nine listed are ignored. mustCalc is false,
            // so when e is given, an edit that leaves the numeric value unchanged stops in the
            // validity check.
            switch (column.DataField)
            {
                case "qty":
                    GridQtyColumnChange(column, e, nRow, false, oldData);
                    break;
                case "price":
                    GridPriceColumnChange(column, e, nRow, false, oldData);
                    break;
                case "total":
                    GridTotalColumnChange(column, e, nRow, false, oldData);
                    break;
                case "settleprice":
                    GridSettlePriceColumnChange(column, e, nRow, false, oldData);
                    break;
                case "settletotal":
                    GridSettleTotalColumnChange(column, e, nRow, false, oldData);
                    break;
                case "fzqty":
                    GridFZQty1ColumnChange(column, e, nRow, false, oldData);
                    break;
                case "baseqty":
                    GridBaseQtyColumnChange(column, e, nRow, false, oldData);
                    break;
                case "fzqty2":
                    GridFZQty2ColumnChange(column, e, nRow, false, oldData);
                    break;
                case "unit":
                    GridUnitColumnChange(column, e, nRow, false, oldData);
                    break;
            }
        }

        /// <summary>
        /// 一列的重算（如选择批号后填了数量）：按列的字段分派，同 CalcBillRow；nRow 小于 0 时是 e 的行，
        /// isCalc 为 true 时即使值没变也重算
        /// </summary>
        public static void FieldColumnChange(Column column, ColumnChangeEventArgs e, int nRow, bool isCalc, IHashObject oldData)
        {
            // A negative nRow falls back to e.RowIndex, and the handlers fall back again to the
            // grid's selected row if that is negative too. Unlike CalcBillRow, isCalc is
            // forwarded, so a caller can force a recalculation when the value has not changed.
            int row = nRow >= 0 ? nRow : e.RowIndex;
            switch (column.DataField)
            {
                case "qty": GridQtyColumnChange(column, e, row, isCalc, oldData); break;
                case "price": GridPriceColumnChange(column, e, row, isCalc, oldData); break;
                case "total": GridTotalColumnChange(column, e, row, isCalc, oldData); break;
                case "settleprice": GridSettlePriceColumnChange(column, e, row, isCalc, oldData); break;
                case "settletotal": GridSettleTotalColumnChange(column, e, row, isCalc, oldData); break;
                case "fzqty": GridFZQty1ColumnChange(column, e, row, isCalc, oldData); break;
                case "baseqty": GridBaseQtyColumnChange(column, e, row, isCalc, oldData); break;
                case "fzqty2": GridFZQty2ColumnChange(column, e, row, isCalc, oldData); break;
                case "unit": GridUnitColumnChange(column, e, row, isCalc, oldData); break;
            }
        }
        #endregion

        #region 单元格编辑完成后数据重算

        /// <summary>
        /// 单元格编辑完成后数据重算
        /// 算法依据：数量、计价数量、基本数量、数量辅助性单位1、数量辅助单位2、单价、金额、折前单价、折前金额、数量、折前含税单价、
        ///           折前含税金额、折扣、税率、含税单价、含税金额、折后单价、折后金额、结算数量、结算折前单价、结算折前金额、结算折扣、
        ///           结算折前含税单价、结算折前含税金额、结算单价、结算金额、结算折后含税单价、结算折后含税金额、基本单位、计价单位、
        ///           数量辅助单位1、数量辅助单位2和单位的关系；
        /// </summary>
        public static void GridColumnChange(object sender, ColumnChangeEventArgs e)
        {
            //为了在数据有误而回退数量时能回退到修改数量之前的其他值，将修改数量之前的数据都保留下来
            IHashObject oldData = e.RowData == null ? null : (e.RowData as IHashObject).Clone();
            // Rows without data are skipped, because there is nothing to snapshot and the handlers
            // read oldData to roll back.
            if (oldData == null) return;
            // Writing e.OldValue into the clone makes oldData hold the pre-edit value of the
            // edited cell, whatever the clone contained. CheckRange restores this row if a result
            // overflows.
            oldData[e.Column.DataField] = e.OldValue;
            // sender must be the Column that raised the event, since the handlers cast it to
            // Column to find the grid. The row comes from e.RowIndex.
            switch (e.Column.DataField)
            {
                case "qty":
                    GridQtyColumnChange(sender, e, e.RowIndex, false, oldData);
                    break;
                case "price":
                    GridPriceColumnChange(sender, e, e.RowIndex, false, oldData);
                    break;
                case "total":
                    GridTotalColumnChange(sender, e, e.RowIndex, false, oldData);
                    break;
                case "settleprice":
                    GridSettlePriceColumnChange(sender, e, e.RowIndex, false, oldData);
                    break;
                case "settletotal":
                    GridSettleTotalColumnChange(sender, e, e.RowIndex, false, oldData);
                    break;
                case "fzqty":
                    GridFZQty1ColumnChange(sender, e, e.RowIndex, false, oldData);
                    break;
                case "baseqty":
                    GridBaseQtyColumnChange(sender, e, e.RowIndex, false, oldData);
                    break;
                case "fzqty2":
                    GridFZQty2ColumnChange(sender, e, e.RowIndex, false, oldData);
                    break;
                case "unit":
                    GridUnitColumnChange(sender, e, e.RowIndex, false, oldData);
                    break;
            }
        }
        #endregion

        #region 表格的相关计算逻辑

        /// <summary>
        /// 将数据重算方法开放出来，如果手动修改了数据后(比如调拆价功能)，需要使用该方法对拆分表格中的数据任一列执行重算
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <param name="rowIndex">需要重算的行</param>
        /// <param name="mustCalc">是否必须重算？true：重算；false：按通用方法，如果修改的数值和改变前相同就不重算了</param>
        /// <param name="oldData">已备份的最新的数据，即产生这次修改之前的正确数据，用于零界值出错时回退数据</param>
        public static void GridUnitColumnChange(object sender, ColumnChangeEventArgs e, int rowIndex, bool mustCalc, IHashObject oldData)
        {
            NumberColumn col = new NumberColumn();
            DataGrid grid = (sender as Column).OwningGrid;
            int row = 0;
            // A negative rowIndex means the grid's currently selected row is recalculated.
            if (rowIndex < 0)
                row = grid.SelectedRowIndex;
            else
                row = rowIndex;

            IHashObject data = grid.GetRowData(row);
            // unit is the new code in the row and oUnit is the code from the snapshot. A row value
            // of -1 gets its own branch below.
            int unit = data.GetValue<int>("unit");
            int oUnit = oldData.GetValue<int>("unit");
            // The price rounding scale defaults to 4 decimals when the grid has no NumberColumn
            // named price.
            int decimalScale = 4;
            col = grid.FindColumn("price") as NumberColumn;
            if (col != null) decimalScale = col.DecimalScale;
            double qty = 0.0;
            // When the row reports unit -1, the previous unit is kept and oUnit is forced to 1,
            // and the quantity is rebuilt from baseqty instead of being converted. For example,
            // baseqty 24 with old unit 2 and unitrate1 12 gives qty 2 and billunit from
            // billunitfz. The local qty holds the base quantity, which later feeds fzqty and
            // fzqty2.
            if (unit == -1)
            {
                unit = oUnit;
                oUnit = 1;
                qty = Func.ToQty(data.GetValue<double>("baseqty"));
                if (unit == 1)
                {
                    data["qty"] = qty;
                    data["billunit"] = data.GetValue<string>("baseunit");
                }
                else if (unit == 2)
                {
                    data["qty"] = Func.ToQty(qty / data.GetValue<double>("unitrate1"));
                    data["billunit"] = data.GetValue<string>("billunitfz");
                }
                else if (unit == 3)
                {
                    data["qty"] = Func.ToQty(qty / data.GetValue<double>("unitrate2"));
                    data["billunit"] = data.GetValue<string>("billunitfz2");
                }
                // For auxiliary units the prices are derived again from the existing totals, so
                // total and settletotal keep their values: total 120 over qty 2 gives price 60.
                // baseqty is not rewritten in this branch.
                if (unit == 2 || unit == 3)
                {
                    data["price"] = Func.ToBillPrice(data.GetValue<double>("total", 0) / data.GetValue<double>("qty"), decimalScale);
                    data["settleprice"] = Func.ToBillPrice(data.GetValue<double>("settletotal", 0) / data.GetValue<double>("qty"), decimalScale);
                }
            }
            else
            {
                // In this branch the quantity number is kept and read in the new unit. baseqty is
                // rebuilt from it, and the prices are converted by the rate ratio. Switching from
                // unit 1 to unit 2 with unitrate1 12, qty 2 and price 5 gives baseqty 24, price 60
                // and total 120. When unit equals oUnit, the prices are not converted.
                double oQty = Func.ToQty(data.GetValue<double>("qty", 0));
                if (unit == 1)
                {
                    qty = oQty;
                    data["billunit"] = data.GetValue<string>("baseunit");
                    if (oUnit == 2)
                    {
                        data["price"] = Func.ToBillPrice(data.GetValue<double>("price", 0) / data.GetValue<double>("unitrate1"), decimalScale);
                        data["settleprice"] = Func.ToBillPrice(data.GetValue<double>("settleprice", 0) / data.GetValue<double>("unitrate1"), decimalScale);
                    }
                    else if (oUnit == 3)
                    {
                        data["price"] = Func.ToBillPrice(data.GetValue<double>("price", 0) / data.GetValue<double>("unitrate2"), decimalScale);
                        data["settleprice"] = Func.ToBillPrice(data.GetValue<double>("settleprice", 0) / data.GetValue<double>("unitrate2"), decimalScale);
                    }
                }
                else if (unit == 2)
                {
                    qty = oQty * data.GetValue<double>("unitrate1");
                    data["billunit"] = data.GetValue<string>("billunitfz");
                    if (oUnit == 1)
                    {
                        data["price"] = Func.ToBillPrice(data.GetValue<double>("price", 0) * data.GetValue<double>("unitrate1"), decimalScale);
                        data["settleprice"] = Func.ToBillPrice(data.GetValue<double>("settleprice", 0) * data.GetValue<double>("unitrate1"), decimalScale);
                    }
                    else if (oUnit == 3)
                    {
                        // Going from unit 3 to unit 2 converts through the base price: with
                        // unitrate2 24 and unitrate1 12, a price of 48 becomes 48 / 24 * 12 = 24.
                        data["price"] = Func.ToBillPrice(data.GetValue<double>("price", 0) / data.GetValue<double>("unitrate2") * data.GetValue<double>("unitrate1"), decimalScale);
                        data["settleprice"] = Func.ToBillPrice(data.GetValue<double>("settleprice", 0) / data.GetValue<double>("unitrate2") * data.GetValue<double>("unitrate1"), decimalScale);
                    }
                }
                else if (unit == 3)
                {
                    qty = oQty * data.GetValue<double>("unitrate2");
                    data["billunit"] = data.GetValue<string>("billunitfz2");
                    if (oUnit == 1)
                    {
                        data["price"] = Func.ToBillPrice(data.GetValue<double>("price", 0) * data.GetValue<double>("unitrate2"), decimalScale);
                        data["settleprice"] = Func.ToBillPrice(data.GetValue<double>("settleprice", 0) * data.GetValue<double>("unitrate2"), decimalScale);
                    }
                    else if (oUnit == 2)
                    {
                        data["price"] = Func.ToBillPrice(data.GetValue<double>("price", 0) / data.GetValue<double>("unitrate1") * data.GetValue<double>("unitrate2"), decimalScale);
                        data["settleprice"] = Func.ToBillPrice(data.GetValue<double>("settleprice", 0) / data.GetValue<double>("unitrate1") * data.GetValue<double>("unitrate2"), decimalScale);
                    }
                }
                // For a unit code outside 1 to 3, the local qty stays 0, so baseqty becomes 0.
                data["baseqty"] = qty;
            }
            // qty is the base quantity from either branch, so each auxiliary quantity comes from
            // dividing it by that unit's rate.
            data["fzqty"] = Func.ToQty(qty / data.GetValue<double>("unitrate1"));
            data["fzqty2"] = Func.ToQty(qty / data.GetValue<double>("unitrate2"));
            //0222銷售系統新增參數按照20100310的小結里面添加的規則處理[1]
            if (!GlobalStaticParams.CheckSysCon(144))
            {
                // When GlobalStaticParams.CheckSysCon(144) is false, an auxiliary quantity whose
                // rate is 1 is stored as 0 instead of repeating the base quantity.
                if (Func.ToUnitRate(data.GetValue<double>("unitrate1")) == 1)
                    data["fzqty"] = 0;
                if (Func.ToUnitRate(data.GetValue<double>("unitrate2")) == 1)
                    data["fzqty2"] = 0;
            }

            // assemblageqty is recomputed by CommonFunc.ComputeFz2 from the three unit names,
            // baseqty and both rates, so it must come after baseqty has its final value.
            data["assemblageqty"] = CommonFunc.ComputeFz2(data.GetValue<string>("baseunit", ""),
                 data.GetValue<string>("billunitfz", ""), data.GetValue<string>("billunitfz2", ""),
                 data.GetValue<double>("baseqty"), data.GetValue<double>("unitrate1"),
                 data.GetValue<double>("unitrate2"));
            // Each price is passed through Func.ToBillPrice with its own column's DecimalScale.
            // settleprice uses the settleprice column's scale, which can differ from the price
            // scale used earlier in this method.
            col = grid.FindColumn("price") as NumberColumn;
            if (col != null)
                data["price"] = Func.ToBillPrice(data.GetValue<double>("price"), col.DecimalScale);
            col = grid.FindColumn("settleprice") as NumberColumn;
            if (col != null)
                data["settleprice"] = Func.ToBillPrice(data.GetValue<double>("settleprice"), col.DecimalScale);
            // Totals are recomputed only for a non-zero qty; with zero qty the previous total and
            // settletotal stay in the row.
            if (Func.ToQty(data.GetValue<double>("qty")) != 0)
            {
                data["total"] = Func.ToTotal(data.GetValue<double>("qty") * data.GetValue<double>("price"));
                data["settletotal"] = Func.ToTotal(data.GetValue<double>("qty") * data.GetValue<double>("settleprice"));
            }
            // abort true makes CheckRange report an overflow through CommonFunc.ThrowErrorMsg
            // instead of a message box.
            CheckRange(grid, row, oldData, data, e, true);
        }

        /// <summary>
        /// 将数据重算方法开放出来，如果手动修改了数据后(比如调拆价功能)，需要使用该方法对拆分表格中的数据任一列执行重算
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <param name="rowIndex">需要重算的行</param>
        /// <param name="mustCalc">是否必须重算？true：重算；false：按通用方法，如果修改的数值和改变前相同就不重算了</param>
        /// <param name="oldData">已备份的最新的数据，即产生这次修改之前的正确数据，用于零界值出错时回退数据</param>
        public static void GridQtyColumnChange(object sender, ColumnChangeEventArgs e, int rowIndex, bool mustCalc, IHashObject oldData)
        {
            NumberColumn col = new NumberColumn();
            DataGrid grid = (sender as Column).OwningGrid;
            int row = 0;
            if (rowIndex < 0)
                row = grid.SelectedRowIndex;
            else
                row = rowIndex;
            IHashObject data = grid.GetRowData(row);
            // Stops early when e carries an unchanged value (and mustCalc is false) or an
            // out-of-range value. In the out-of-range case the cell has already been reverted and
            // the error shown.
            if (!CheckQtyInputValueValidity(grid, row, data, oldData, e, mustCalc)) return;
            // Both prices are normalised to their column scales before any total is built from
            // them.
            col = grid.FindColumn("price") as NumberColumn;
            if (col != null)
                data["price"] = Func.ToBillPrice(data.GetValue<double>("price"), col.DecimalScale);
            col = grid.FindColumn("settleprice") as NumberColumn;
            if (col != null)
                data["settleprice"] = Func.ToBillPrice(data.GetValue<double>("settleprice"), col.DecimalScale);
            double qty = 0;
            // A zero quantity clears every dependent amount and quantity to null rather than 0.
            if (Func.ToQty(data.GetValue<double>("qty")) == 0)
            {
                data["total"] = null;
                data["settletotal"] = null;
                data["fzqty"] = null;
                data["fzqty2"] = null;
                data["baseqty"] = null;
                data["assemblageqty"] = null;
            }
            else
            {
                data["total"] = Func.ToTotal(data.GetValue<double>("qty") * data.GetValue<double>("price"));
                data["settletotal"] = Func.ToTotal(data.GetValue<double>("qty") * data.GetValue<double>("settleprice"));
                // The typed qty is in the row's unit. baseqty is that qty times the unit's rate,
                // and the other auxiliary quantity is baseqty divided by its rate. For example,
                // unit 2 with unitrate1 12, unitrate2 24 and qty 3 gives baseqty 36, fzqty 3 and
                // fzqty2 1.5.
                int unit = data.GetValue<int>("unit");
                qty = Func.ToQty(data.GetValue<double>("qty"));
                if (unit == 1)
                {
                    data["baseqty"] = qty;
                    data["fzqty"] = Func.ToQty(qty / data.GetValue<double>("unitrate1"));
                    data["fzqty2"] = Func.ToQty(qty / data.GetValue<double>("unitrate2"));
                }
                else if (unit == 2)
                {
                    data["baseqty"] = Func.ToQty(qty * data.GetValue<double>("unitrate1"));
                    data["fzqty"] = qty;
                    // Reads the baseqty written just above, so these two assignments must stay in
                    // this order.
                    data["fzqty2"] = Func.ToQty(data.GetValue<double>("baseqty") / data.GetValue<double>("unitrate2"));
                }
                else if (unit == 3)
                {
                    data["baseqty"] = Func.ToQty(qty * data.GetValue<double>("unitrate2"));
                    data["fzqty"] = Func.ToQty(data.GetValue<double>("baseqty") / data.GetValue<double>("unitrate1"));
                    data["fzqty2"] = qty;
                }
                if (!GlobalStaticParams.CheckSysCon(144))//0222銷售系統新增參數按照20100310的小結里面添加的規則處理[1]
                {
                    if (Func.ToUnitRate(data.GetValue<double>("unitrate1")) == 1)
                        data["fzqty"] = 0;
                    if (Func.ToUnitRate(data.GetValue<double>("unitrate2")) == 1)
                        data["fzqty2"] = 0;
                }
                data["assemblageqty"] = CommonFunc.ComputeFz2(data.GetValue<string>("baseunit", ""),
                     data.GetValue<string>("billunitfz", ""), data.GetValue<string>("billunitfz2", ""),
                     data.GetValue<double>("baseqty"), data.GetValue<double>("unitrate1"),
                     data.GetValue<double>("unitrate2"));
            }
            // Without abort, an overflow found by CheckRange is shown in a message box after the
            // row is restored.
            CheckRange(grid, row, oldData, data, e);
        }

        /// <summary>
        /// 将数据重算方法开放出来，如果手动修改了数据后(比如调拆价功能)，需要使用该方法对拆分表格中的数据任一列执行重算
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <param name="rowIndex">需要重算的行</param>
        /// <param name="mustCalc">是否必须重算？true：重算；false：按通用方法，如果修改的数值和改变前相同就不重算了</param>
        /// <param name="oldData">已备份的最新的数据，即产生这次修改之前的正确数据，用于零界值出错时回退数据</param>
        public static void GridBaseQtyColumnChange(object sender, ColumnChangeEventArgs e, int rowIndex, bool mustCalc, IHashObject oldData)
        {
            NumberColumn col = new NumberColumn();
            DataGrid grid = (sender as Column).OwningGrid;
            int row = 0;
            if (rowIndex < 0)
                row = grid.SelectedRowIndex;
            else
                row = rowIndex;
            IHashObject data = grid.GetRowData(row);
            // Uses the quantity bound: a magnitude above 100000000 reverts the edit.
            if (!CheckQtyInputValueValidity(grid, row, data, oldData, e, mustCalc)) return;
            col = grid.FindColumn("price") as NumberColumn;
            if (col != null)
                data["price"] = Func.ToBillPrice(data.GetValue<double>("price"), col.DecimalScale);
            col = grid.FindColumn("settleprice") as NumberColumn;
            if (col != null)
                data["settleprice"] = Func.ToBillPrice(data.GetValue<double>("settleprice"), col.DecimalScale);
            double qty = 0;
            // A zero base quantity also clears qty, and baseqty itself is set to null.
            if (Func.ToQty(data.GetValue<double>("baseqty")) == 0)
            {
                data["qty"] = null;
                data["total"] = null;
                data["settletotal"] = null;
                data["fzqty"] = null;
                data["fzqty2"] = null;
                data["baseqty"] = null;
                data["assemblageqty"] = null;
            }
            else
            {
                // qty is baseqty divided by the row unit's rate: baseqty 36 with unit 3 and
                // unitrate2 24 gives qty 1.5. A unit code outside 1 to 3 leaves qty as it was.
                int unit = data.GetValue<int>("unit");
                qty = Func.ToQty(data.GetValue<double>("baseqty"));
                if (unit == 1)
                    data["qty"] = qty;
                else if (unit == 2)
                    data["qty"] = Func.ToQty(qty / data.GetValue<double>("unitrate1"));
                else if (unit == 3)
                    data["qty"] = Func.ToQty(qty / data.GetValue<double>("unitrate2"));
                data["fzqty"] = Func.ToQty(qty / data.GetValue<double>("unitrate1"));
                data["fzqty2"] = Func.ToQty(qty / data.GetValue<double>("unitrate2"));
                data["assemblageqty"] = CommonFunc.ComputeFz2(data.GetValue<string>("baseunit", ""),
                     data.GetValue<string>("billunitfz", ""), data.GetValue<string>("billunitfz2", ""),
                     data.GetValue<double>("baseqty"), data.GetValue<double>("unitrate1"),
                     data.GetValue<double>("unitrate2"));

                if (!GlobalStaticParams.CheckSysCon(144))//0222銷售系統新增參數按照20100310的小結里面添加的規則處理[1]
                {
                    if (Func.ToUnitRate(data.GetValue<double>("unitrate1")) == 1)
                        data["fzqty"] = 0;
                    if (Func.ToUnitRate(data.GetValue<double>("unitrate2")) == 1)
                        data["fzqty2"] = 0;
                }
                // Totals use the qty just derived from baseqty, so they are computed last.
                data["total"] = Func.ToTotal(data.GetValue<double>("qty") * data.GetValue<double>("price"));
                data["settletotal"] = Func.ToTotal(data.GetValue<double>("qty") * data.GetValue<double>("settleprice"));
            }
            CheckRange(grid, row, oldData, data, e);
        }

        /// <summary>
        /// 将数据重算方法开放出来，如果手动修改了数据后(比如调拆价功能)，需要使用该方法对拆分表格中的数据任一列执行重算
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <param name="rowIndex">需要重算的行</param>
        /// <param name="mustCalc">是否必须重算？true：重算；false：按通用方法，如果修改的数值和改变前相同就不重算了</param>
        /// <param name="oldData">已备份的最新的数据，即产生这次修改之前的正确数据，用于零界值出错时回退数据</param>
        public static void GridFZQty1ColumnChange(object sender, ColumnChangeEventArgs e, int rowIndex, bool mustCalc, IHashObject oldData)
        {
            DataGrid grid = (sender as Column).OwningGrid;
            int row = 0;
            if (rowIndex < 0)
                row = grid.SelectedRowIndex;
            else
                row = rowIndex;

            IHashObject data = grid.GetRowData(row);
            // Validation uses the same quantity check as qty and baseqty.
            if (!CheckQtyInputValueValidity(grid, row, data, oldData, e, mustCalc)) return;
            double fzqty = Func.ToQty(data.GetValue<double>("fzqty"));
            // A zero fzqty clears total, qty, fzqty2, baseqty and assemblageqty. This handler does
            // not touch settletotal.
            if (Func.ToQty(data.GetValue<double>("fzqty")) == 0)
            {
                data["total"] = null;
                data["qty"] = null;
                data["fzqty2"] = null;
                data["baseqty"] = null;
                data["assemblageqty"] = null;
            }
            else
            {
                // fzqty is a unit 2 quantity, so baseqty is fzqty times unitrate1. fzqty 2 with
                // unitrate1 12 gives baseqty 24, and with unit 3 and unitrate2 24, qty becomes 1.
                double qty = Func.ToQty(fzqty * data.GetValue<double>("unitrate1"));
                data["baseqty"] = qty;
                int unit = data.GetValue<int>("unit");
                if (unit == 1)
                    data["qty"] = qty;
                else if (unit == 2)
                    data["qty"] = fzqty;
                else if (unit == 3)
                    data["qty"] = Func.ToQty(qty / data.GetValue<double>("unitrate2"));
                data["fzqty2"] = Func.ToQty(qty / data.GetValue<double>("unitrate2"));
                // This runs after the edited fzqty is stored, so with the rule active and
                // unitrate1 equal to 1, the value just typed is replaced by 0.
                if (!GlobalStaticParams.CheckSysCon(144))//0222銷售系統新增參數按照20100310的小結里面添加的規則處理[1]
                {
                    if (Func.ToUnitRate(data.GetValue<double>("unitrate1")) == 1)
                        data["fzqty"] = 0;
                    if (Func.ToUnitRate(data.GetValue<double>("unitrate2")) == 1)
                        data["fzqty2"] = 0;
                }
                // Only total is recomputed here, from qty and price. settletotal keeps its value.
                data["total"] = Func.ToTotal(data.GetValue<double>("qty") * data.GetValue<double>("price"));
                data["assemblageqty"] = CommonFunc.ComputeFz2(data.GetValue<string>("baseunit", ""),
                     data.GetValue<string>("billunitfz", ""), data.GetValue<string>("billunitfz2", ""),
                     data.GetValue<double>("baseqty"), data.GetValue<double>("unitrate1"),
                     data.GetValue<double>("unitrate2"));
            }
            CheckRange(grid, row, oldData, data, e);
        }

        /// <summary>
        /// 将数据重算方法开放出来，如果手动修改了数据后(比如调拆价功能)，需要使用该方法对拆分表格中的数据任一列执行重算
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <param name="rowIndex">需要重算的行</param>
        /// <param name="mustCalc">是否必须重算？true：重算；false：按通用方法，如果修改的数值和改变前相同就不重算了</param>
        /// <param name="oldData">已备份的最新的数据，即产生这次修改之前的正确数据，用于零界值出错时回退数据</param>
        public static void GridFZQty2ColumnChange(object sender, ColumnChangeEventArgs e, int rowIndex, bool mustCalc, IHashObject oldData)
        {
            DataGrid grid = (sender as Column).OwningGrid;
            int row = 0;
            if (rowIndex < 0)
                row = grid.SelectedRowIndex;
            else
                row = rowIndex;
            IHashObject data = grid.GetRowData(row);
            if (!CheckQtyInputValueValidity(grid, row, data, oldData, e, mustCalc)) return;
            // The local fzqty holds fzqty2, a unit 3 quantity, and is the source for every other
            // quantity below.
            double fzqty = Func.ToQty(data.GetValue<double>("fzqty2"));
            if (Func.ToQty(data.GetValue<double>("fzqty2")) == 0)
            {
                data["total"] = null;
                data["qty"] = null;
                data["fzqty"] = null;
                data["baseqty"] = null;
                data["assemblageqty"] = null;
            }
            else
            {
                // baseqty is fzqty2 times unitrate2: fzqty2 1 with unitrate2 24 gives baseqty 24,
                // and with unit 2 and unitrate1 12, qty becomes 2.
                double qty = Func.ToQty(fzqty * data.GetValue<double>("unitrate2"));
                data["baseqty"] = qty;
                int unit = data.GetValue<int>("unit");
                if (unit == 1)
                    data["qty"] = qty;
                else if (unit == 2)
                    data["qty"] = Func.ToQty(qty / data.GetValue<double>("unitrate1"));
                else if (unit == 3)
                    data["qty"] = fzqty;
                data["fzqty"] = Func.ToQty(qty / data.GetValue<double>("unitrate1"));

                if (!GlobalStaticParams.CheckSysCon(144))//0222銷售系統新增參數按照20100310的小結里面添加的規則處理[1]
                {
                    if (Func.ToUnitRate(data.GetValue<double>("unitrate1")) == 1)
                        data["fzqty"] = 0;
                    if (Func.ToUnitRate(data.GetValue<double>("unitrate2")) == 1)
                        data["fzqty2"] = 0;
                }

                // As in the fzqty handler, only total follows the new qty; settletotal is not
                // recomputed.
                data["total"] = Func.ToTotal(data.GetValue<double>("qty") * data.GetValue<double>("price"));
                data["assemblageqty"] = CommonFunc.ComputeFz2(data.GetValue<string>("baseunit", ""),
                     data.GetValue<string>("billunitfz", ""), data.GetValue<string>("billunitfz2", ""),
                     data.GetValue<double>("baseqty"), data.GetValue<double>("unitrate1"),
                     data.GetValue<double>("unitrate2"));
            }
            CheckRange(grid, row, oldData, data, e);
        }

        /// <summary>
        /// 将数据重算方法开放出来，如果手动修改了数据后(比如调拆价功能)，需要使用该方法对拆分表格中的数据任一列执行重算
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <param name="rowIndex">需要重算的行</param>
        /// <param name="mustCalc">是否必须重算？true：重算；false：按通用方法，如果修改的数值和改变前相同就不重算了</param>
        /// <param name="oldData">已备份的最新的数据，即产生这次修改之前的正确数据，用于零界值出错时回退数据</param>
        public static void GridPriceColumnChange(object sender, ColumnChangeEventArgs e, int rowIndex, bool mustCalc, IHashObject oldData)
        {
            NumberColumn col = new NumberColumn();
            DataGrid grid = (sender as Column).OwningGrid;
            int row = 0;
            if (rowIndex < 0)
                row = grid.SelectedRowIndex;
            else
                row = rowIndex;

            IHashObject data = grid.GetRowData(row);
            // Price and total edits use CheckInputValueValidity, which has the same 100000000
            // bound as the quantity check.
            if (!CheckInputValueValidity(grid, row, data, oldData, e, mustCalc)) return;

            col = grid.FindColumn("price") as NumberColumn;
            if (col != null)
                data["price"] = Func.ToBillPrice(data.GetValue<double>("price"), col.DecimalScale);

            // When qty is effectively zero (within 0.0000001), total cannot be rebuilt. price is
            // reset to 0 only if total is also zero; otherwise the typed price stays and total is
            // left alone.
            if (Math.Abs(Func.ToQty(data.GetValue<double>("qty"))) <= 0.0000001)
            {
                if (Math.Abs(Func.ToQty(data.GetValue<double>("total"))) <= 0.0000001)
                {
                    data["price"] = 0;
                }
            }
            else
            {
                // Only total follows a price change; settleprice and settletotal are not affected.
                data["total"] = Func.ToTotal(data.GetValue<double>("qty") * data.GetValue<double>("price"));
            }
            CheckRange(grid, row, oldData, data, e);
        }

        /// <summary>
        /// 将数据重算方法开放出来，如果手动修改了数据后(比如调拆价功能)，需要使用该方法对拆分表格中的数据任一列执行重算
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <param name="rowIndex">需要重算的行</param>
        /// <param name="mustCalc">是否必须重算？true：重算；false：按通用方法，如果修改的数值和改变前相同就不重算了</param>
        /// <param name="oldData">已备份的最新的数据，即产生这次修改之前的正确数据，用于零界值出错时回退数据</param>
        public static void GridTotalColumnChange(object sender, ColumnChangeEventArgs e, int rowIndex, bool mustCalc, IHashObject oldData)
        {
            NumberColumn col = new NumberColumn();
            DataGrid grid = (sender as Column).OwningGrid;
            int row = 0;
            if (rowIndex < 0)
                row = grid.SelectedRowIndex;
            else
                row = rowIndex;
            IHashObject data = grid.GetRowData(row);
            if (!CheckInputValueValidity(grid, row, data, oldData, e, mustCalc)) return;
            // A zero discount is replaced by 1. This handler does not otherwise use discount, but
            // CheckRange checks it against its 0 to 10 range.
            if (Func.ToQty(data.GetValue<double>("discount")) == 0)
                data["discount"] = 1;
            // With zero qty both prices are reset, including settleprice, even though only total
            // was edited.
            if (Math.Abs(Func.ToQty(data.GetValue<double>("qty"))) <= 0.0000001)
            {
                data["price"] = 0;
                data["settleprice"] = 0;
            }
            else
            {
                // price is total divided by qty, passed through Func.ToTaxPrice and then rounded
                // to the price column's scale: total 120 over qty 24 gives 5.
                data["price"] = Func.ToTaxPrice(data.GetValue<double>("total") / data.GetValue<double>("qty"));
                col = grid.FindColumn("price") as NumberColumn;
                if (col != null)
                    data["price"] = Func.ToBillPrice(data.GetValue<double>("price"), col.DecimalScale);
            }
            CheckRange(grid, row, oldData, data, e);
        }

        /// <summary>
        /// 将数据重算方法开放出来，如果手动修改了数据后(比如调拆价功能)，需要使用该方法对拆分表格中的数据任一列执行重算
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <param name="rowIndex">需要重算的行</param>
        /// <param name="mustCalc">是否必须重算？true：重算；false：按通用方法，如果修改的数值和改变前相同就不重算了</param>
        /// <param name="oldData">已备份的最新的数据，即产生这次修改之前的正确数据，用于零界值出错时回退数据</param>
        public static void GridSettlePriceColumnChange(object sender, ColumnChangeEventArgs e, int rowIndex, bool mustCalc, IHashObject oldData)
        {
            NumberColumn col = new NumberColumn();
            DataGrid grid = (sender as Column).OwningGrid;
            int row = 0;
            if (rowIndex < 0)
                row = grid.SelectedRowIndex;
            else
                row = rowIndex;
            IHashObject data = grid.GetRowData(row);
            if (!CheckInputValueValidity(grid, row, data, oldData, e, mustCalc)) return;
            col = grid.FindColumn("settleprice") as NumberColumn;
            if (col != null)
                data["settleprice"] = Func.ToBillPrice(data.GetValue<double>("settleprice"), col.DecimalScale);
            // Mirrors the price handler: with zero qty, settleprice is reset only when settletotal
            // is also zero, and otherwise settletotal is left as it was.
            if (Math.Abs(Func.ToQty(data.GetValue<double>("qty"))) <= 0.0000001)
            {
                if (Math.Abs(Func.ToQty(data.GetValue<double>("settletotal"))) <= 0.0000001)
                {
                    data["settleprice"] = 0;
                }
            }
            else
            {
                // Only settletotal follows a settle price change; price and total are left as they
                // were.
                data["settletotal"] = Func.ToTotal(data.GetValue<double>("qty") * data.GetValue<double>("settleprice"));
            }
            CheckRange(grid, row, oldData, data, e);
        }

        /// <summary>
        /// 将数据重算方法开放出来，如果手动修改了数据后(比如调拆价功能)，需要使用该方法对拆分表格中的数据任一列执行重算
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <param name="rowIndex">需要重算的行</param>
        /// <param name="mustCalc">是否必须重算？true：重算；false：按通用方法，如果修改的数值和改变前相同就不重算了</param>
        /// <param name="oldData">已备份的最新的数据，即产生这次修改之前的正确数据，用于零界值出错时回退数据</param>
        public static void GridSettleTotalColumnChange(object sender, ColumnChangeEventArgs e, int rowIndex, bool mustCalc, IHashObject oldData)
        {
            NumberColumn col = new NumberColumn();
            DataGrid grid = (sender as Column).OwningGrid;
            int row = 0;
            if (rowIndex < 0)
                row = grid.SelectedRowIndex;
            else
                row = rowIndex;
            IHashObject data = grid.GetRowData(row);
            if (!CheckInputValueValidity(grid, row, data, oldData, e, mustCalc)) return;
            if (Func.ToQty(data.GetValue<double>("discount")) == 0)
                data["discount"] = 1;
            // With zero qty both price and settleprice are reset to 0, even though only
            // settletotal was edited.
            if (Math.Abs(Func.ToQty(data.GetValue<double>("qty"))) <= 0.0000001)
            {
                data["price"] = 0;
                data["settleprice"] = 0;
            }
            else
            {
                // settleprice is settletotal divided by qty, then rounded to the settleprice
                // column's scale: settletotal 90 over qty 18 gives 5.
                data["settleprice"] = Func.ToTaxPrice(data.GetValue<double>("settletotal") / data.GetValue<double>("qty"));
                col = grid.FindColumn("settleprice") as NumberColumn;
                if (col != null)
                    data["settleprice"] = Func.ToBillPrice(data.GetValue<double>("settleprice"), col.DecimalScale);
            }
            CheckRange(grid, row, oldData, data, e);
        }
        #endregion 表格的相关计算逻辑

        #region 校验(功能完善)

        /// <summary>
        /// 验证数量输入值是否符合规则
        /// </summary>
        /// <param name="data"></param>
        /// <param name="oldData"></param>
        /// <param name="mustCalc"></param>
        /// <returns></returns>
        private static bool CheckQtyInputValueValidity(DataGrid grid, int row, IHashObject data, IHashObject oldData, ColumnChangeEventArgs e, bool mustCalc)
        {
            // Null row data rejects the recalculation.
            if (data == null) return false;
            // Without an event argument neither check runs and the method returns true, so calls
            // from code always recalculate.
            if (e != null)
            {
                if (!mustCalc)
                    if (AppUtils.ToDouble(e.Value) == AppUtils.ToDouble(e.OldValue))
                        return false;

                // A magnitude above 100000000 reverts both the row field and e.Value to
                // e.OldValue, so the grid shows the old value.
                if (Math.Abs(AppUtils.ToDouble(e.Value)) > 100000000)
                {
                    data[e.Column.DataField] = e.OldValue;
                    e.Value = e.OldValue;
                    // If the edited row is not the selected one, the grid moves to it and focuses
                    // the column before showing the error. Otherwise the error is queued with
                    // Dispatcher.BeginInvoke and runs after the current handler returns.
                    if (grid.SelectedRowIndex != row)
                    {
                        grid.SelectedRowIndex = row;
                        grid.FocusSelectedRowColumn(e.Column.DataField);
                        CommonFunc.ThrowErrorMsg("超过允许的值，系统自动还原为修改前的值。");
                    }
                    else
                    {
                        grid.Dispatcher.BeginInvoke(() =>
                        {
                            CommonFunc.ThrowErrorMsg("超过允许的值，系统自动还原为修改前的值。");
                        });
                    }
                    return false;
                }
                // Recording the old value makes oldData match the row as it was before this edit,
                // ready for CheckRange to restore if a derived result overflows.
                oldData[e.Column.DataField] = e.OldValue;
            }
            return true;
        }

        /// <summary>
        /// Same flow as the quantity check, but the allowed range is 0 to 10 inclusive, and
        /// negative values are rejected too.
        /// </summary>
        private static bool CheckDiscountInputValueValidity(DataGrid grid, int row, IHashObject data, IHashObject oldData, ColumnChangeEventArgs e, bool mustCalc)
        {
            if (data == null) return false;
            if (e != null)
            {
                if (!mustCalc)
                    if (AppUtils.ToDouble(e.Value) == AppUtils.ToDouble(e.OldValue))
                        return false;

                if (AppUtils.ToDouble(e.Value) > 10 || AppUtils.ToDouble(e.Value) < 0)
                {
                    data[e.Column.DataField] = e.OldValue;
                    e.Value = e.OldValue;
                    if (grid.SelectedRowIndex != row)
                    {
                        grid.SelectedRowIndex = row;
                        grid.FocusSelectedRowColumn(e.Column.DataField);
                        CommonFunc.ThrowErrorMsg("超过允许的值，系统自动还原为修改前的值。");
                    }
                    else
                    {
                        grid.Dispatcher.BeginInvoke(() =>
                        {
                            CommonFunc.ThrowErrorMsg("超过允许的值，系统自动还原为修改前的值。");
                        });
                    }
                    return false;
                }
                oldData[e.Column.DataField] = e.OldValue;
            }
            return true;
        }

        /// <summary>
        /// Same flow as the quantity check, but the allowed range is 0 to 100 inclusive.
        /// </summary>
        private static bool CheckTaxInputValueValidity(DataGrid grid, int row, IHashObject data, IHashObject oldData, ColumnChangeEventArgs e, bool mustCalc)
        {
            if (data == null) return false;
            if (e != null)
            {
                if (!mustCalc)
                    if (AppUtils.ToDouble(e.Value) == AppUtils.ToDouble(e.OldValue))
                        return false;

                if (AppUtils.ToDouble(e.Value) > 100 || AppUtils.ToDouble(e.Value) < 0)
                {
                    data[e.Column.DataField] = e.OldValue;
                    e.Value = e.OldValue;
                    if (grid.SelectedRowIndex != row)
                    {
                        grid.SelectedRowIndex = row;
                        grid.FocusSelectedRowColumn(e.Column.DataField);
                        CommonFunc.ThrowErrorMsg("超过允许的值，系统自动还原为修改前的值。");
                    }
                    else
                    {
                        grid.Dispatcher.BeginInvoke(() =>
                        {
                            CommonFunc.ThrowErrorMsg("超过允许的值，系统自动还原为修改前的值。");
                        });
                    }
                    return false;
                }
                oldData[e.Column.DataField] = e.OldValue;
            }
            return true;
        }

        /// <summary>
        /// Same flow and same 100000000 magnitude bound as the quantity check; the price, total,
        /// settle price and settle total handlers call this one.
        /// </summary>
        private static bool CheckInputValueValidity(DataGrid grid, int row, IHashObject data, IHashObject oldData, ColumnChangeEventArgs e, bool mustCalc)
        {
            if (data == null) return false;
            if (e != null)
            {
                if (!mustCalc)
                    if (AppUtils.ToDouble(e.Value) == AppUtils.ToDouble(e.OldValue))
                        return false;

                if (Math.Abs(AppUtils.ToDouble(e.Value)) > 100000000)
                {
                    data[e.Column.DataField] = e.OldValue;
                    e.Value = e.OldValue;
                    if (grid.SelectedRowIndex != row)
                    {
                        grid.SelectedRowIndex = row;
                        grid.FocusSelectedRowColumn(e.Column.DataField);
                        CommonFunc.ThrowErrorMsg("超过允许的值，系统自动还原为修改前的值。");
                    }
                    else
                    {
                        grid.Dispatcher.BeginInvoke(() =>
                        {
                            CommonFunc.ThrowErrorMsg("超过允许的值，系统自动还原为修改前的值。");
                        });
                    }
                    return false;
                }
                oldData[e.Column.DataField] = e.OldValue;
            }
            return true;
        }

        /// <summary>
        /// 校验各种金额和数值的范围是否溢出
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="rowIndex"></param>
        /// <param name="oldData"></param>
        /// <param name="newData"></param>
        /// <param name="e"></param>
        /// <param name="abort"></param>
        private static void CheckRange(DataGrid grid, int rowIndex, IHashObject oldData, IHashObject newData, ColumnChangeEventArgs e, bool abort = false)
        {
            Column col = new Column();
            string errorField = "";
            // Checks run in a fixed order and the first failure wins: total, tax_total,
            // settletotal, discount, tax, qtyother. Amounts and qtyother fail above 100000000 in
            // magnitude, discount fails outside 0 to 10, and tax fails outside 0 to 100.
            if (Math.Abs(Func.ToTotal(newData.GetValue<double>("total"))) > 100000000)
            {
                col = grid.FindColumn("total");
                // A failing value is acted on only when its column exists in the grid; otherwise
                // control falls through to the next check.
                if (col != null)
                {
                    // On failure the event is cancelled, the whole row is replaced by oldData, and
                    // the message names the column's caption.
                    if (e != null) e.Cancel = true;
                    errorField = col.Caption;
                    grid.ModifyRowData(rowIndex, oldData, true);
                    if (abort)
                        CommonFunc.ThrowErrorMsg(string.Format("运算结果{0}列超过允许的值，系统自动还原为修改前的值。", errorField));
                    else
                        Galbenia.Windows.Common.MessageBox.Show(string.Format("运算结果{0}列超过允许的值，系统自动还原为修改前的值。", errorField));
                    return;
                }
            }
            if (Math.Abs(Func.ToTotal(newData.GetValue<double>("tax_total"))) > 100000000)
            {
                col = grid.FindColumn("tax_total");

                if (col != null)
                {
                    if (e != null) e.Cancel = true;
                    errorField = col.Caption;
                    grid.ModifyRowData(rowIndex, oldData, true);
                    if (abort)
                        CommonFunc.ThrowErrorMsg(string.Format("运算结果{0}列超过允许的值，系统自动还原为修改前的值。", errorField));
                    else
                        Galbenia.Windows.Common.MessageBox.Show(string.Format("运算结果{0}列超过允许的值，系统自动还原为修改前的值。", errorField));
                    return;
                }
            }
            if (Math.Abs(Func.ToTotal(newData.GetValue<double>("settletotal"))) > 100000000)
            {
                col = grid.FindColumn("settletotal");
                if (col != null)
                {
                    if (e != null) e.Cancel = true;
                    errorField = col.Caption;
                    grid.ModifyRowData(rowIndex, oldData, true);
                    if (abort)
                        CommonFunc.ThrowErrorMsg(string.Format("运算结果{0}列超过允许的值，系统自动还原为修改前的值。", errorField));
                    else
                        Galbenia.Windows.Common.MessageBox.Show(string.Format("运算结果{0}列超过允许的值，系统自动还原为修改前的值。", errorField));
                    return;
                }
            }

            // Discount must lie between 0 and 10; the negative test is separate because Math.Abs
            // alone would let negative values pass.
            if (Math.Abs(Func.ToQty(newData.GetValue<double>("discount"))) > 10 || Func.ToQty(newData.GetValue<double>("discount")) < 0)
            {
                col = grid.FindColumn("discount");
                if (col != null)
                {
                    if (e != null) e.Cancel = true;
                    errorField = col.Caption;
                    grid.ModifyRowData(rowIndex, oldData, true);
                    if (abort)
                        CommonFunc.ThrowErrorMsg(string.Format("运算结果{0}列超过允许的值，系统自动还原为修改前的值。", errorField));
                    else
                        Galbenia.Windows.Common.MessageBox.Show(string.Format("运算结果{0}列超过允许的值，系统自动还原为修改前的值。", errorField));
                    return;
                }
            }
            // Tax must lie between 0 and 100, using the same two-sided test as discount.
            if (Math.Abs(Func.ToTotal(newData.GetValue<double>("tax"))) > 100 || Func.ToTotal(newData.GetValue<double>("tax")) < 0)
            {
                col = grid.FindColumn("tax");
                if (col != null)
                {
                    if (e != null) e.Cancel = true;
                    errorField = col.Caption;
                    grid.ModifyRowData(rowIndex, oldData, true);
                    if (abort)
                        CommonFunc.ThrowErrorMsg(string.Format("运算结果{0}列超过允许的值，系统自动还原为修改前的值。", errorField));
                    else
                        Galbenia.Windows.Common.MessageBox.Show(string.Format("运算结果{0}列超过允许的值，系统自动还原为修改前的值。", errorField));
                    return;
                }
            }

            // qtyother has the same 100000000 magnitude bound as the amounts.
            if (Math.Abs(Func.ToQty(newData.GetValue<double>("qtyother"))) > 100000000)
            {
                col = grid.FindColumn("qtyother");
                if (col != null)
                {
                    if (e != null) e.Cancel = true;
                    errorField = col.Caption;
                    grid.ModifyRowData(rowIndex, oldData, true);
                    if (abort)
                        CommonFunc.ThrowErrorMsg(string.Format("运算结果{0}列超过允许的值，系统自动还原为修改前的值。", errorField));
                    else
                        Galbenia.Windows.Common.MessageBox.Show(string.Format("运算结果{0}列超过允许的值，系统自动还原为修改前的值。", errorField));
                    return;
                }
            }
            // Reached only when no check failed (or a failing field has no column); only here is
            // the recalculated row written back to the grid.
            grid.ModifyRowData(rowIndex, newData, true);
        }
        #endregion
    }
}
