/*
 * Recalculates one row of a bill grid after a cell in it changes, keeping the order quantity, base
 * quantity, the two auxiliary quantities, price, total and unsettled amount consistent with one
 * another. Edits reach a per-column handler either from the grid event through GridColumnChange or
 * from code through CalcBillRow. Each handler reads the live row from the grid, rejects unchanged
 * or oversized input, and then rewrites the dependent fields in place. It always finishes in
 * CheckRange, which either commits the row or puts back a snapshot taken before the edit. Unit
 * code 1 stands for the base quantity, 2 for quantities converted by unitrate1 and 3 for those
 * converted by unitrate2.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using ClientCommonLibrary.Common;

namespace ClientCommonLibrary.Bills.BillsCalc
{
    /// <summary>
    /// Holds only static methods and keeps no state between calls; the grid row itself and the
    /// oldData snapshot passed in are the only data the handlers share.
    /// </summary>
    public class BillIniSettleCalc
    {
        /// <summary>
        /// Entry point for code that changes a cell without a grid event. The given column is
        /// passed on as the sender, so it must belong to the grid (its OwningGrid is used). oldData
        /// comes from the caller unchanged, and mustCalc is always false. A DataField not listed
        /// here changes nothing.
        /// </summary>
        public static void CalcBillRow(int nRow, Column column, ColumnChangeEventArgs e, IHashObject oldData)
        {
            // The recalculated fields and some unlisted ones, such as discount and unsettletotal,
            // are not in this switch. Changing them through here triggers no recalculation.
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
        //单元格数据发生变更时，
        //计算：
        //数量，契数1，契数2，基本数量（库存，收发存统一依据基本数量进行），单价，总价，未结算金额，
        //检查数量、各契数、单价是否超过允许的长度。
        public static void GridColumnChange(object sender, ColumnChangeEventArgs e)
        {
            // The clone is taken after the grid has written the new value, so it becomes a
            // pre-edit snapshot only once the edited field is set back to OldValue. CheckRange
            // uses it to undo the whole row when a result is out of range.
            IHashObject oldData = e.RowData == null ? null : (e.RowData as IHashObject).Clone();
            // Without row data there is nothing to recalculate or restore, so the event is
            // ignored.
            if (oldData == null) return;
            oldData[e.Column.DataField] = e.OldValue; //未修改的值
            // sender is passed on as it is and is later cast to Column, so this handler must be
            // attached to a column's change event. mustCalc is false, so re-entering the same
            // value does not recalculate.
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
        /// <summary>
        /// Runs when the unit code changes. For codes 1 to 3 it keeps qty as entered and converts
        /// the price into the new unit. For -1 it switches back to the previous unit and
        /// recalculates qty from baseqty. This handler does not call an input check, so the
        /// recalculation runs even when the value did not change.
        /// </summary>
        public static void GridUnitColumnChange(object sender, ColumnChangeEventArgs e, int rowIndex, bool mustCalc, IHashObject oldData)
        {
            NumberColumn nuc;
            DataGrid grid = ((Column)sender).OwningGrid;
            int row = 0;
            // A negative rowIndex means the currently selected row; every handler below resolves
            // the row the same way.
            if (rowIndex < 0) row = grid.SelectedRowIndex;
            else row = rowIndex;

            IHashObject data = grid.GetRowData(row);
            // oldData already holds the unit from before the edit, because the snapshot was built
            // with the old value of the edited field.
            int unit = data.GetValue<int>("unit");
            int oldUnit = oldData.GetValue<int>("unit");
            // 4 is used only when the grid has no NumberColumn named "price"; otherwise prices
            // follow that column's DecimalScale.
            int decimalScale = 4;
            nuc = grid.FindColumn("price") as NumberColumn;
            if (nuc != null) decimalScale = nuc.DecimalScale;
            double baseQty = 0;
            // -1 is a request to return to the previous unit. The old code becomes the target, and
            // oldUnit is forced to 1 because the quantities are rebuilt from baseqty rather than
            // converted from another unit.
            if (unit == -1)
            {
                unit = oldUnit;
                oldUnit = 1;
                // In this branch baseqty is read from the row and not written back, so the base
                // quantity stays as it was.
                baseQty = Func.ToQty(data.GetValue<double>("baseqty"));
                if (unit == 1)
                {
                    data["qty"] = baseQty;
                    data["billunit"] = data.GetValue<string>("baseunit");
                }
                else if (unit == 2)
                {
                    // Example: baseqty 24 and unitrate1 12 give qty 2 for unit 2.
                    data["qty"] = Func.ToQty(baseQty / data.GetValue<double>("unitrate1"));
                    data["billunit"] = data.GetValue<string>("billunitfz");
                }
                else if (unit == 3)
                {
                    data["qty"] = Func.ToQty(baseQty / data.GetValue<double>("unitrate2"));
                    data["billunit"] = data.GetValue<string>("billunitfz2");
                }
                // For units 2 and 3 the price is worked out again from the kept total. With total
                // 240 and qty 2 the price becomes 120, so the total does not change. For unit 1
                // the price is left as it is.
                if (unit == 2 || unit == 3)
                {
                    // qty was just written above, so this divides by the converted quantity. A
                    // zero qty is not guarded against here.
                    data["price"] = Func.ToBillPrice(data.GetValue<double>("total", 0d) / data.GetValue<double>("qty"), decimalScale);
                }

            }
            else
            {
                // In this branch qty keeps the number the user sees and only its meaning changes.
                // baseqty and price are converted to match the new unit.
                double qty = Func.ToQty(data.GetValue<double>("qty", 0d));
                if (unit == 1)
                {
                    baseQty = qty;
                    data["billunit"] = data.GetValue<string>("baseunit");
                    // Going from unit 2 to unit 1 divides the price by unitrate1. Example: 120 per
                    // unit-2 item with unitrate1 12 gives 10 per base unit.
                    if (oldUnit == 2)
                    {
                        // Prices pass through Func.ToBillPrice with the price column's scale at
                        // each conversion, so repeated unit switches can drift by that scale.
                        data["price"] = Func.ToBillPrice(data.GetValue<double>("price", 0d) / data.GetValue<double>("unitrate1"), decimalScale);
                    }
                    else if (oldUnit == 3)
                    {
                        data["price"] = Func.ToBillPrice(data.GetValue<double>("price", 0d) / data.GetValue<double>("unitrate2"), decimalScale);
                    }
                }
                else if (unit == 2)
                {
                    // Example: qty 5 switched from unit 1 to unit 2 with unitrate1 12 gives
                    // baseqty 60, price 10 × 12 = 120 and total 600, where the total was 50
                    // before.
                    baseQty = qty * data.GetValue<double>("unitrate1");
                    data["billunit"] = data.GetValue<string>("billunitfz");
                    if (oldUnit == 1)
                    {
                        // Going up from the base unit multiplies the price by the rate. Going
                        // between units 3 and 2 first divides by the rate of the old unit and then
                        // multiplies by the rate of the new one.
                        data["price"] = Func.ToBillPrice(data.GetValue<double>("price", 0d) * data.GetValue<double>("unitrate1"), decimalScale);
                    }
                    else if (oldUnit == 3)
                    {
                        // Example: price 1440 per unit-3 item, unitrate2 144 and unitrate1 12 give
                        // 1440 / 144 × 12 = 120.
                        data["price"] = Func.ToBillPrice(data.GetValue<double>("price", 0d) / data.GetValue<double>("unitrate2") * data.GetValue<double>("unitrate1"), decimalScale);
                    }
                }
                else if (unit == 3)
                {
                    baseQty = qty * data.GetValue<double>("unitrate2");
                    data["billunit"] = data.GetValue<string>("billunitfz2");
                    if (oldUnit == 1)
                    {
                        data["price"] = Func.ToBillPrice(data.GetValue<double>("price", 0d) * data.GetValue<double>("unitrate2"), decimalScale);
                    }
                    else if (oldUnit == 2)
                    {
                        data["price"] = Func.ToBillPrice(data.GetValue<double>("price", 0d) / data.GetValue<double>("unitrate1") * data.GetValue<double>("unitrate2"), decimalScale);
                    }
                }
                // An unknown unit code leaves baseQty at 0, so baseqty, fzqty and fzqty2 all
                // become 0 below.
                data["baseqty"] = baseQty;
            }
            // Both auxiliary quantities are always derived from baseqty. Example: baseqty 60,
            // unitrate1 12 and unitrate2 144 give fzqty 5 and fzqty2 about 0.4167 after
            // Func.ToQty.
            data["fzqty"] = Func.ToQty(baseQty / data.GetValue<double>("unitrate1"));
            data["fzqty2"] = Func.ToQty(baseQty / data.GetValue<double>("unitrate2"));
            // When this system setting check returns false, an auxiliary quantity whose rate
            // normalizes to 1 is stored as 0 instead of repeating the base quantity. The same rule
            // follows every quantity recalculation below.
            if (!GlobalStaticParams.CheckSysCon(SystemConSettingUsageType.UnitRate_Editable_144))
            {
                if (Func.ToUnitRate(data.GetValue<double>("unitrate1")) == 1) data["fzqty"] = 0;
                if (Func.ToUnitRate(data.GetValue<double>("unitrate2")) == 1) data["fzqty2"] = 0;
            }
            // assemblageqty is rebuilt by CommonFunc.ComputeFz2 from the three unit names, baseqty
            // and both rates, after baseqty has been updated.
            data["assemblageqty"] = CommonFunc.ComputeFz2(data.GetValue<string>("baseunit", ""), data.GetValue<string>("billunitfz", ""), data.GetValue<string>("billunitfz2", ""),
                                        data.GetValue<double>("baseqty"), data.GetValue<double>("unitrate1"), data.GetValue<double>("unitrate2"));
            // A zero discount is replaced by 1. Every handler below does this before it
            // recalculates.
            if (Func.ToQty(data.GetValue<double>("discount")) == 0) data["discount"] = 1;
            // The price is brought to the price column's scale again before it is multiplied, so
            // the stored total matches the price that is shown.
            nuc = grid.FindColumn("price") as NumberColumn;
            if (nuc != null) data["price"] = Func.ToBillPrice(data.GetValue<double>("price"), nuc.DecimalScale);
            // total depends only on qty and price; discount is not used in it.
            data["total"] = Func.ToTotal(data.GetValue<double>("qty") * data.GetValue<double>("price"));
            // unsettletotal is always total minus settletotal, each passed through Func.ToTotal
            // first.
            data["unsettletotal"] = Func.ToTotal(data.GetValue<double>("total")) - Func.ToTotal(data.GetValue<double>("settletotal"));
            // The changes so far are made directly on the grid's row object. CheckRange either
            // commits them or puts back oldData.
            CheckRange(grid, row, oldData, data, e);
        }
        /// <summary>
        /// Runs when qty is edited. It recalculates total from qty × price and rebuilds baseqty and
        /// both auxiliary quantities for the row's unit.
        /// </summary>
        public static void GridQtyColumnChange(object sender, ColumnChangeEventArgs e, int rowIndex, bool mustCalc, IHashObject oldData)
        {
            NumberColumn nuc;
            DataGrid grid = ((Column)sender).OwningGrid;
            int row = 0;
            if (rowIndex < 0) row = grid.SelectedRowIndex;
            else row = rowIndex;
            IHashObject data = grid.GetRowData(row);
            // Returns early when the value did not change, or when it was over the limit and has
            // already been restored.
            if (!CheckQtyInputValueValidity(grid, row, data, oldData, e, mustCalc)) return;
            if (Func.ToQty(data.GetValue<double>("discount")) == 0) data["discount"] = 1;
            nuc = grid.FindColumn("price") as NumberColumn;
            if (nuc != null) data["price"] = Func.ToBillPrice(data.GetValue<double>("price"), nuc.DecimalScale);
            // A zero quantity clears total and the derived quantities to null, not to 0, so they
            // show as blank. A stale unsettletotal is then worked out from an empty total.
            if (Func.ToQty(data.GetValue<double>("qty")) == 0)
            {
                data["total"] = null;
                data["fzqty"] = null;
                data["fzqty2"] = null;
                data["baseqty"] = null;
                data["assemblageqty"] = null;
            }
            else
            {
                // The total is calculated before the unit branch. It uses the raw qty field, not
                // the normalized copy read below.
                data["total"] = Func.ToTotal(data.GetValue<double>("qty") * data.GetValue<double>("price"));

                // Example: unit 2, qty 3, unitrate1 12 and unitrate2 144 give baseqty 36, fzqty 3
                // and fzqty2 36 / 144 = 0.25.
                int unit = data.GetValue<int>("unit");
                double qty = Func.ToQty(data.GetValue<double>("qty"));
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
                    // This reads the baseqty written just above, so the two lines must stay in
                    // this order.
                    data["fzqty2"] = Func.ToQty(data.GetValue<double>("baseqty") /data.GetValue<double>("unitrate2"));
                }
                else if (unit == 3)
                {
                    data["baseqty"] = Func.ToQty(qty * data.GetValue<double>("unitrate2"));
                    data["fzqty"] = Func.ToQty(data.GetValue<double>("baseqty") / data.GetValue<double>("unitrate1"));
                    data["fzqty2"] = qty;
                }
                // The zeroing comes after the unit branch, so even the quantity the user typed is
                // stored as 0 when its rate normalizes to 1.
                if (!GlobalStaticParams.CheckSysCon(SystemConSettingUsageType.UnitRate_Editable_144))
                {
                    if (Func.ToUnitRate(data.GetValue<double>("unitrate1")) == 1) data["fzqty"] = 0;
                    if (Func.ToUnitRate(data.GetValue<double>("unitrate2")) == 1) data["fzqty2"] = 0;
                }
                data["assemblageqty"] = CommonFunc.ComputeFz2(data.GetValue<string>("baseunit", ""), data.GetValue<string>("billunitfz", ""), data.GetValue<string>("billunitfz2", ""),
                                        data.GetValue<double>("baseqty"), data.GetValue<double>("unitrate1"), data.GetValue<double>("unitrate2"));
            }
            data["unsettletotal"] = Func.ToTotal(data.GetValue<double>("total")) - Func.ToTotal(data.GetValue<double>("settletotal"));
            CheckRange(grid, row, oldData, data, e);
        }
        /// <summary>
        /// Runs when baseqty is edited. It works back to qty through the rate of the current unit,
        /// then recalculates the total and both auxiliary quantities.
        /// </summary>
        public static void GridBaseQtyColumnChange(object sender, ColumnChangeEventArgs e, int rowIndex, bool mustCalc, IHashObject oldData)
        {
            NumberColumn nuc;
            DataGrid grid = ((Column)sender).OwningGrid;
            int row = 0;
            if (rowIndex < 0) row = grid.SelectedRowIndex;
            else row = rowIndex;
            IHashObject data = grid.GetRowData(row);
            if (!CheckQtyInputValueValidity(grid, row, data, oldData, e, mustCalc)) return;
            if (Func.ToQty(data.GetValue<double>("discount")) == 0) data["discount"] = 1;
            nuc = grid.FindColumn("price") as NumberColumn;
            if (nuc != null) data["price"] = Func.ToBillPrice(data.GetValue<double>("price"), nuc.DecimalScale);
            // As in the qty handler, a zero base quantity clears qty, total and the derived
            // quantities to null.
            if (Func.ToQty(data.GetValue<double>("baseqty")) == 0)
            {
                data["total"] = null;
                data["fzqty"] = null;
                data["fzqty2"] = null;
                data["qty"] = null;
                data["assemblageqty"] = null;
            }
            else
            {
                // Example: baseqty 36 with unit 3 and unitrate2 144 gives qty 0.25. An unknown
                // unit code leaves qty as it was.
                int unit = data.GetValue<int>("unit");
                double baseqty = Func.ToQty(data.GetValue<double>("baseqty"));
                if (unit == 1) data["qty"] = baseqty;
                else if (unit == 2) data["qty"] = Func.ToQty(baseqty / data.GetValue<double>("unitrate1"));
                else if (unit == 3) data["qty"] = Func.ToQty(baseqty / data.GetValue<double>("unitrate2"));
                // qty must be updated before this line, because total is qty × price.
                data["total"] = Func.ToTotal(data.GetValue<double>("qty") * data.GetValue<double>("price"));

                // Here assemblageqty is calculated before the rate-1 zeroing. This does not affect
                // it, because ComputeFz2 receives baseqty and the rates, not fzqty.
                data["fzqty"] = Func.ToQty(baseqty / data.GetValue<double>("unitrate1"));
                data["fzqty2"] = Func.ToQty(baseqty / data.GetValue<double>("unitrate2"));
                data["assemblageqty"] = CommonFunc.ComputeFz2(data.GetValue<string>("baseunit", ""), data.GetValue<string>("billunitfz", ""), data.GetValue<string>("billunitfz2", ""),
                                        data.GetValue<double>("baseqty"), data.GetValue<double>("unitrate1"), data.GetValue<double>("unitrate2"));
                if (!GlobalStaticParams.CheckSysCon(SystemConSettingUsageType.UnitRate_Editable_144))
                {
                    if (Func.ToUnitRate(data.GetValue<double>("unitrate1")) == 1) data["fzqty"] = 0;
                    if (Func.ToUnitRate(data.GetValue<double>("unitrate2")) == 1) data["fzqty2"] = 0;
                }
            }
            data["unsettletotal"] = Func.ToTotal(data.GetValue<double>("total")) - Func.ToTotal(data.GetValue<double>("settletotal"));
            CheckRange(grid, row, oldData, data, e);
        }
        /// <summary>
        /// Runs when fzqty is edited. baseqty becomes fzqty × unitrate1, and qty and fzqty2 are
        /// worked out from that. This handler does not bring the price to the column's scale first.
        /// </summary>
        public static void GridFZQty1ColumnChange(object sender, ColumnChangeEventArgs e, int rowIndex, bool mustCalc, IHashObject oldData)
        {
            DataGrid grid = ((Column)sender).OwningGrid;
            int row = 0;
            if (rowIndex < 0) row = grid.SelectedRowIndex;
            else row = rowIndex;
            IHashObject data = grid.GetRowData(row);
            if (!CheckQtyInputValueValidity(grid, row, data, oldData, e, mustCalc)) return;
            if (Func.ToQty(data.GetValue<double>("discount")) == 0) data["discount"] = 1;


            // The normalized value drives the conversion, and the same normalization is checked
            // for zero just below.
            double qty = Func.ToQty(data.GetValue<double>("fzqty"));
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
                // Example: fzqty 2 with unitrate1 12 gives baseqty 24. With unit 3 and unitrate2
                // 144 this makes qty 24 / 144.
                double baseqty = Func.ToQty(qty * data.GetValue<double>("unitrate1"));
                data["baseqty"] = baseqty;
                int unit = data.GetValue<int>("unit");
                // For unit 2 qty is simply the typed fzqty, because qty is already measured in
                // that unit.
                if (unit == 1) data["qty"] = baseqty;
                else if (unit == 2) data["qty"] = qty;
                else if (unit == 3) data["qty"] = Func.ToQty(baseqty / data.GetValue<double>("unitrate2"));
                // In the non-zero branch this handler does not recompute assemblageqty.
                data["fzqty2"] = Func.ToQty(baseqty / data.GetValue<double>("unitrate2"));
                // When the setting check returns false and unitrate1 normalizes to 1, the fzqty
                // just typed is itself reset to 0, but baseqty and qty keep the converted value.
                if (!GlobalStaticParams.CheckSysCon(SystemConSettingUsageType.UnitRate_Editable_144))
                {
                    if (Func.ToUnitRate(data.GetValue<double>("unitrate1")) == 1) data["fzqty"] = 0;
                    if (Func.ToUnitRate(data.GetValue<double>("unitrate2")) == 1) data["fzqty2"] = 0;
                }
                // The total is calculated last, so it uses the qty derived above.
                data["total"] = Func.ToTotal(data.GetValue<double>("qty") * data.GetValue<double>("price"));
             }
            data["unsettletotal"] = Func.ToTotal(data.GetValue<double>("total")) - Func.ToTotal(data.GetValue<double>("settletotal"));
            CheckRange(grid, row, oldData, data, e);
        }
        /// <summary>
        /// Mirror of the fzqty handler for fzqty2: baseqty becomes fzqty2 × unitrate2, and qty and
        /// fzqty come from it.
        /// </summary>
        public static void GridFZQty2ColumnChange(object sender, ColumnChangeEventArgs e, int rowIndex, bool mustCalc, IHashObject oldData)
        {
            DataGrid grid = ((Column)sender).OwningGrid;
            int row = 0;
            if (rowIndex < 0) row = grid.SelectedRowIndex;
            else row = rowIndex;
            IHashObject data = grid.GetRowData(row);
            if (!CheckQtyInputValueValidity(grid, row, data, oldData, e, mustCalc)) return;
            if (Func.ToQty(data.GetValue<double>("discount")) == 0) data["discount"] = 1;


            double qty = Func.ToQty(data.GetValue<double>("fzqty2"));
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
                // Example: fzqty2 0.5 with unitrate2 144 gives baseqty 72, and fzqty becomes 72 /
                // unitrate1.
                double baseqty = Func.ToQty(qty * data.GetValue<double>("unitrate2"));
                data["baseqty"] = baseqty;
                int unit = data.GetValue<int>("unit");
                // For unit 3 qty is the typed fzqty2 itself.
                if (unit == 1) data["qty"] = baseqty;
                else if (unit == 2) data["qty"] = Func.ToQty(baseqty / data.GetValue<double>("unitrate1"));
                else if (unit == 3) data["qty"] = qty;
                data["fzqty"] = Func.ToQty(baseqty / data.GetValue<double>("unitrate1"));
                if (!GlobalStaticParams.CheckSysCon(SystemConSettingUsageType.UnitRate_Editable_144))
                {
                    if (Func.ToUnitRate(data.GetValue<double>("unitrate1")) == 1) data["fzqty"] = 0;
                    if (Func.ToUnitRate(data.GetValue<double>("unitrate2")) == 1) data["fzqty2"] = 0;
                }
                data["total"] = Func.ToTotal(data.GetValue<double>("qty") * data.GetValue<double>("price"));
             }
            data["unsettletotal"] = Func.ToTotal(data.GetValue<double>("total")) - Func.ToTotal(data.GetValue<double>("settletotal"));
            CheckRange(grid, row, oldData, data, e);
        }
        /// <summary>
        /// Runs when price is edited. The price is brought to the column's scale, and the total
        /// follows qty × price unless there is effectively no quantity.
        /// </summary>
        public static void GridPriceColumnChange(object sender, ColumnChangeEventArgs e, int rowIndex, bool mustCalc, IHashObject oldData)
        {
            NumberColumn nuc = new NumberColumn(); 
            DataGrid grid = ((Column)sender).OwningGrid;
            int row = 0;
            if (rowIndex < 0) row = grid.SelectedRowIndex;
            else row = rowIndex;
            IHashObject data = grid.GetRowData(row);
            // Uses the general input check because price is not a quantity field. That check
            // behaves the same way as the quantity check.
            if (!CheckInputValueValidity(grid, row, data, oldData, e, mustCalc)) return;
            nuc = grid.FindColumn("price") as NumberColumn;
            if (nuc != null) data["price"] = Func.ToBillPrice(data.GetValue<double>("price"), nuc.DecimalScale);
            if (Func.ToQty(data.GetValue<double>("discount")) == 0) data["discount"] = 1;
            // A quantity within 0.0000001 of zero counts as none, so no total is calculated from
            // it.
            if (System.Math.Abs(Func.ToQty(data.GetValue<double>("qty"))) <= 0.0000001)
            {
                // With no quantity but a non-zero total, the new price is discarded (set to 0) and
                // the total is kept. When the total is also zero, the typed price stays.
                if (!(System.Math.Abs(data.GetValue<double>("total")) <= 0.0000001)) data["price"] = 0;
            }
            else
            {
                data["total"] = Func.ToTotal(data.GetValue<double>("qty") * data.GetValue<double>("price"));
            }
            data["unsettletotal"] = Func.ToTotal(data.GetValue<double>("total")) - Func.ToTotal(data.GetValue<double>("settletotal"));
           CheckRange(grid, row, oldData, data, e);
        }

        /// <summary>
        /// Runs when total is edited. The price is worked out backwards as total / qty, and qty is
        /// never changed.
        /// </summary>
        public static void GridTotalColumnChange(object sender, ColumnChangeEventArgs e, int rowIndex, bool mustCalc, IHashObject oldData)
        {
            NumberColumn nuc = new NumberColumn(); 
            DataGrid grid = ((Column)sender).OwningGrid;
            int row = 0;
            if (rowIndex < 0) row = grid.SelectedRowIndex;
            else row = rowIndex;
            IHashObject data = grid.GetRowData(row);
            if (!CheckInputValueValidity(grid, row, data, oldData, e, mustCalc)) return;
            if (Func.ToQty(data.GetValue<double>("discount")) == 0) data["discount"] = 1;
            // With no quantity there is nothing to divide by, so the price becomes 0 and the typed
            // total stays.
            if (System.Math.Abs(Func.ToQty(data.GetValue<double>("qty"))) <= 0.0000001)
            {
                data["price"] = 0;
            }
            else
            {
                // Example: total 100 and qty 3 give 33.333… from Func.ToTaxPrice, which is then
                // brought to the price column's DecimalScale. qty × price may then differ slightly
                // from the typed total.
                data["price"] = Func.ToTaxPrice(data.GetValue<double>("total") / data.GetValue<double>("qty"));
                nuc = grid.FindColumn("price") as NumberColumn;
                if (nuc != null) data["price"] = Func.ToBillPrice(data.GetValue<double>("price"), nuc.DecimalScale);
            }
            data["unsettletotal"] = Func.ToTotal(data.GetValue<double>("total")) - Func.ToTotal(data.GetValue<double>("settletotal"));
            CheckRange(grid,row,oldData,data, e);
        }

        /// <summary>
        /// Runs when settletotal is edited. Only the unsettled amount depends on it.
        /// </summary>
        public static void GridSettleTotalColumnChange(object sender, ColumnChangeEventArgs e, int rowIndex, bool mustCalc, IHashObject oldData)
        {
            NumberColumn nuc = new NumberColumn(); 
            DataGrid grid = ((Column)sender).OwningGrid;
            int row = 0;
            if (rowIndex < 0) row = grid.SelectedRowIndex;
            else row = rowIndex;
             IHashObject data = grid.GetRowData(row);
            if (!CheckInputValueValidity(grid, row, data, oldData, e, mustCalc)) return;
            if (Func.ToQty(data.GetValue<double>("discount")) == 0) data["discount"] = 1;
            // Example: total 500 and settletotal 120 give unsettletotal 380.
            data["unsettletotal"] = Func.ToTotal(data.GetValue<double>("total")) - Func.ToTotal(data.GetValue<double>("settletotal"));
            CheckRange(grid, row, oldData, data, e);
        }
        /// <summary>
        /// Shared guard for the quantity handlers. A true result means go on recalculating. A false
        /// result means stop, either because there is nothing to do or because the value has
        /// already been restored.
        /// </summary>
        private static bool CheckQtyInputValueValidity(DataGrid grid, int row, IHashObject data, IHashObject oldData,
            ColumnChangeEventArgs e, bool mustCalc)
        {
            // Without row data there is nothing to check, so nothing is recalculated.
            if (data == null) return false;
            // When the change has no event arguments, the value checks are skipped and the handler
            // always goes on.
            if (e != null)
            {
                if (!mustCalc && AppUtils.ToDouble(e.Value) == AppUtils.ToDouble(e.OldValue)) return false;
                // The limit is 100,000,000 in absolute value. Example: 150000000 or -150000000 is
                // rejected, while exactly 100000000 is accepted.
                if (System.Math.Abs(AppUtils.ToDouble(e.Value)) > 100000000)
                {
                    // The old value is written back both to the row and to the event, so the grid
                    // keeps the pre-edit value.
                    data[e.Column.DataField] = e.OldValue;
                    e.Value = e.OldValue;
                    // If the edited row is not the selected one, it is selected and the column
                    // focused before the message is shown. Otherwise the message is posted through
                    // the dispatcher so that it appears after the current edit handling finishes.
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
                // Makes sure the snapshot holds the pre-edit value of the edited field even when
                // the caller came through CalcBillRow, so CheckRange can undo to it.
                oldData[e.Column.DataField] = e.OldValue;
            }
            return true;
        }
        /// <summary>
        /// Same checks and the same restore behaviour as the quantity guard, used by the price,
        /// total and settletotal handlers.
        /// </summary>
        private static bool CheckInputValueValidity(DataGrid grid, int row, IHashObject data,IHashObject oldData, 
            ColumnChangeEventArgs e, bool mustCalc)
        {
            if (data == null) return false;
            if (e != null)
            {
                if (!mustCalc && AppUtils.ToDouble(e.Value) == AppUtils.ToDouble(e.OldValue)) return false;
                if (System.Math.Abs(AppUtils.ToDouble(e.Value)) > 100000000)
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
        /// Last step of every handler: it checks the results against the same 100,000,000 limit and
        /// then either commits the recalculated row or restores the snapshot.
        /// </summary>
        private static void CheckRange(DataGrid grid, int rowIndex, IHashObject oldData, IHashObject newData, ColumnChangeEventArgs e)
        {
            Column column = new Column();
            string columnCaption = "";
            // Fields are checked in the order total, settletotal, unsettletotal. Only the first
            // one over the limit is reported. Example: qty 20000 × price 10000 = 200,000,000 trips
            // the total check.
            if (Math.Abs(Func.ToTotal(newData.GetValue<double>("total"))) > 100000000)
            {
                column = grid.FindColumn("total");
                // A field over the limit whose column is not in the grid is not acted on, and the
                // check moves on to the next field or to the commit.
                if (column != null)
                {
                    columnCaption = column.Caption;
                    // The whole row is replaced with oldData, which undoes every field the handler
                    // changed, not just the edited one.
                    grid.ModifyRowData(rowIndex, oldData, true);
                    // Focus goes to the column the user edited, while the message names the
                    // caption of the column whose result was too large.
                    if (grid.SelectedRowIndex != rowIndex)
                    {
                        grid.SelectedRowIndex = rowIndex;
                        grid.FocusSelectedRowColumn(e.Column.DataField);
                        CommonFunc.ThrowErrorMsg(string.Format("运算结果{0}列超过允许的值，系统自动还原为修改前的值。", columnCaption));
                    }
                    else
                    {
                        grid.Dispatcher.BeginInvoke(() =>
                        {
                            CommonFunc.ThrowErrorMsg(string.Format("运算结果{0}列超过允许的值，系统自动还原为修改前的值。", columnCaption));
                        });
                    }
                    return;
                }
            }
            // Only the settletotal handler changes settletotal, but all handlers run this check on
            // the row's current value.
            if (Math.Abs(Func.ToTotal(newData.GetValue<double>("settletotal"))) > 100000000)
            {
                column = grid.FindColumn("settletotal");
                if (column != null)
                {
                    columnCaption = column.Caption;
                    grid.ModifyRowData(rowIndex, oldData, true);
                    if (grid.SelectedRowIndex != rowIndex)
                    {
                        grid.SelectedRowIndex = rowIndex;
                        grid.FocusSelectedRowColumn(e.Column.DataField);
                        CommonFunc.ThrowErrorMsg(string.Format("运算结果{0}列超过允许的值，系统自动还原为修改前的值。", columnCaption));
                    }
                    else
                    {
                        grid.Dispatcher.BeginInvoke(() =>
                        {
                            CommonFunc.ThrowErrorMsg(string.Format("运算结果{0}列超过允许的值，系统自动还原为修改前的值。", columnCaption));
                        });
                    }
                    return;
                }
            }
            // unsettletotal is normalized with Func.ToQty here, where the other two fields use
            // Func.ToTotal.
            if (Math.Abs(Func.ToQty(newData.GetValue<double>("unsettletotal"))) > 100000000)
            {
                column = grid.FindColumn("unsettletotal");
                if (column != null)
                {
                    columnCaption = column.Caption;
                    grid.ModifyRowData(rowIndex, oldData, true);
                    if (grid.SelectedRowIndex != rowIndex)
                    {
                        grid.SelectedRowIndex = rowIndex;
                        grid.FocusSelectedRowColumn(e.Column.DataField);
                        CommonFunc.ThrowErrorMsg(string.Format("运算结果{0}列超过允许的值，系统自动还原为修改前的值。", columnCaption));
                    }
                    else
                    {
                        grid.Dispatcher.BeginInvoke(() =>
                        {
                            CommonFunc.ThrowErrorMsg(string.Format("运算结果{0}列超过允许的值，系统自动还原为修改前的值。", columnCaption));
                        });
                    }
                    return;
                }
            }
            // No result is over the limit, so the row changed in place is written back to the grid
            // as the new row data.
            grid.ModifyRowData(rowIndex, newData, true);
        }
    }
}
