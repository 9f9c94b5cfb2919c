/*
 * Recalculates the dependent fields of one bill row in a grid after a quantity, unit, price,
 * discount, tax, total or cost column is edited. GridColumnChange and CalcBillRow both switch on
 * the edited column's DataField and call one handler per column. Each handler resolves the row,
 * checks the new value with one of the Check*InputValueValidity helpers, rewrites the related
 * fields of the live row object in place, and hands the row and a pre-edit snapshot to CheckRange.
 * CheckRange either writes the snapshot back when a result leaves its allowed range, or writes the
 * new row and calls DealDiscountAndTaxrate to keep the price, discounted price and taxed price
 * columns equal when the tax is 0 or the discount is 1. Quantities exist in up to three units
 * linked by unitrate1 and unitrate2, and baseqty is the shared measure between them.
 */
using System;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Common;

namespace ClientCommonLibrary.Bills.BillsCalc
{
    /// <summary>
    /// 单据重新计算
    /// </summary>
    public class BillCalc
    {
        /// <summary>
        /// 重新计算单据某行数据
        /// </summary>
        /// <param name="nRow">行号</param>
        /// <param name="column">列</param>
        /// <param name="e">列事件参数</param>
        /// <param name="oldData">处理该列事件前新记录的旧记录</param>
        public static void CalcBillRow(int nRow, Column column, ColumnChangeEventArgs e, IHashObject oldData)
        {
            // Entry point for callers that already hold a column and a snapshot. DataFields not
            // listed reach the default case and leave the row untouched. The column is passed as
            // sender because every handler casts sender to Column to reach its OwningGrid.
            switch (column.DataField)
            {
                case "qty":
                    // mustCalc is passed as false in every case, so a handler returns without
                    // recalculating when the new value equals the old one numerically.
                    GridQtyColumnChange(column, e,nRow,false,oldData);
                    break;
                case "qtyother":
                    GridQtyOtherColumnChange(column, e,nRow,false,oldData);
                    break;
                case "discount":
                    GridDiscountColumnChange(column, e,nRow,false,oldData);
                    break;
                case "price":
                    GridPriceColumnChange(column, e,nRow,false,oldData);
                    break;
                case "discountprice":
                    GridDiscountPriceColumnChange(column, e,nRow,false,oldData);
                    break;
                case "total":
                    GridTotalColumnChange(column, e,nRow,false,oldData);
                    break;
                case "discounttotal":
                    GridDiscountTotalColumnChange(column, e,nRow,false,oldData);
                    break;
                case "taxprice":
                    GridTaxPriceColumnChange(column, e, nRow, false, oldData);
                    break;
                case "taxtotal":
                    GridTaxTotalColumnChange(column, e, nRow, false, oldData);
                    break;
                case "tax_total":
                    GridHaveTaxTotalColumnChange(column, e, nRow, false, oldData);
                    break;
                case "fzqty":
                    GridFZQty1ColumnChange(column, e, nRow, false, oldData);
                    break;
                case "tax":
                    GridTaxColumnChange(column, e, nRow, false, oldData);
                    break;
                case "offerqty":
                    GridOfferQtyColumnChange(column, e, nRow, false, oldData);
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
                case "costprice":
                    GridCostPriceColumnChange(column, e, nRow, false, oldData);
                    break;
                case "costtotal":
                    GridCostTotalColumnChange(column, e, nRow, false, oldData);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// DataGrid列改变函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void GridColumnChange(object sender, ColumnChangeEventArgs e)
        {
            // The row is cloned before any handler writes to it, so CheckRange has a copy to put
            // back if a computed result is out of range. A row event with no RowData does nothing.
            IHashObject oldData = e.RowData == null ? null : (e.RowData as IHashObject).Clone();
            if (oldData == null) return;
            // By the time this event fires, the row already holds the new value, so the snapshot's
            // copy of the edited field is set back to the old value. A null old value is stored as
            // 0, so a later restore writes a number rather than null.
            oldData[e.Column.DataField] = e.OldValue == null ? 0 : e.OldValue;

            // This is the same dispatch table as CalcBillRow. Handlers cast sender to Column, so
            // the grid must raise this event with the column as its sender. Here the row comes
            // from e.RowIndex, not from an explicit row number.
            switch (e.Column.DataField)
            {
                case "qty":
                    // A negative e.RowIndex makes the handler fall back to the grid's selected
                    // row.
                    GridQtyColumnChange(sender, e,e.RowIndex,false,oldData);
                    break;
                case "qtyother":
                    GridQtyOtherColumnChange(sender, e, e.RowIndex, false,oldData);
                    break;
                case "discount":
                    GridDiscountColumnChange(sender, e, e.RowIndex, false, oldData);
                    break;
                case "price":
                    GridPriceColumnChange(sender, e, e.RowIndex, false, oldData);
                    break;
                case "discountprice":
                    GridDiscountPriceColumnChange(sender, e, e.RowIndex, false, oldData);
                    break;
                case "total":
                    GridTotalColumnChange(sender, e, e.RowIndex, false, oldData);
                    break;
                case "discounttotal":
                    GridDiscountTotalColumnChange(sender, e, e.RowIndex, false, oldData);
                    break;
                case "taxprice":
                    GridTaxPriceColumnChange(sender, e, e.RowIndex, false, oldData);
                    break;
                case "taxtotal":
                    GridTaxTotalColumnChange(sender, e, e.RowIndex, false, oldData);
                    break;
                case "tax_total":
                    GridHaveTaxTotalColumnChange(sender, e, e.RowIndex, false, oldData);
                    break;
                case "fzqty":
                    GridFZQty1ColumnChange(sender, e, e.RowIndex, false, oldData);
                    break;
                case "tax":
                    GridTaxColumnChange(sender, e, e.RowIndex, false, oldData);
                    break;
                case "offerqty":
                    GridOfferQtyColumnChange(sender, e, e.RowIndex, false, oldData);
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
                case "costprice":
                    GridCostPriceColumnChange(sender, e, e.RowIndex, false, oldData);
                    break;
                case "costtotal":
                    GridCostTotalColumnChange(sender, e, e.RowIndex, false, oldData);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 单位列改变时的处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <param name="rowIndex">要处理的行号(传负数则使用已选中的行号)</param>
        /// <param name="mustClac">为真则强制进行重新计算</param>
        public static void GridUnitColumnChange(object sender, ColumnChangeEventArgs e, int rowIndex, bool mustCalc, IHashObject oldData)
        {
            // This row lookup repeats in every handler: a negative rowIndex means the currently
            // selected row, and any other value is used as it is.
            DataGrid dGrid = (sender as Column).OwningGrid;
            int n;
            if (rowIndex < 0)
                n = dGrid.SelectedRowIndex;
            else
                n = rowIndex;
            // GetRowData returns the row object the handlers edit in place. CheckRange later
            // writes either this object or the snapshot back to the grid.
            IHashObject rowData = dGrid.GetRowData(n);
            // The previous unit is read from oldData, where GridColumnChange stored e.OldValue,
            // and is passed to InternalSetUnit so prices can be rescaled from the old unit to the
            // new one. No input validity check runs here, so selecting the same unit again still
            // repeats the conversion.
            InternalSetUnit(oldData.GetValue<int>("unit"), dGrid, rowData);

            // abort is true only on this call. If a result is out of range, CheckRange calls
            // CommonFunc.ThrowErrorMsg instead of showing a message box.
            CheckRange(dGrid, n, oldData, rowData, e, sender as Column,true);
        }

        /// <summary>
        /// Converts a row between unit 1 (the main unit), unit 2 (the first auxiliary unit, where 1
        /// unit equals unitrate1 main units) and unit 3 (the second auxiliary unit, based on
        /// unitrate2). A real new unit keeps the typed qty and rescales the unit prices. The marker
        /// value -1 instead keeps baseqty, restores the old unit, and derives qty and the prices
        /// from the existing totals.
        /// </summary>
        private static void InternalSetUnit(int oldunit, DataGrid grid, IHashObject data)
        {
            // A zero discount is treated as 1, meaning no discount, so the products below do not
            // collapse the discounted price and totals to zero.
            if (Func.ToQty(data.GetValue<double>("discount")) == 0)
                data["discount"] = 1;            

            NumberColumn nc;
            int newUnit = data.GetValue<int>("unit");
            // The default scale is 4 when the grid has no NumberColumn named price. It is used for
            // every price rescaled inside the unit branches.
            int decScale = 4;
            nc = grid.FindColumn("price") as NumberColumn;
            if (nc != null)
                decScale = nc.DecimalScale;

            double baseQty = 0;
            // The -1 marker is captured before newUnit is overwritten. It decides at the end
            // whether prices and totals are rebuilt from qty.
            bool dataExistsField = newUnit == -1;

            //判断新的单位是售价单位
            if (newUnit == -1)
            {
                // On the marker path, oldunit carries the unit to keep, so it becomes the new
                // unit. oldunit is set to 1 but is not read again on this path.
                newUnit = oldunit;
                oldunit = 1;
                //修改单位为旧单位
                data["unit"] = newUnit;
                // On this path baseqty is the fixed figure, and qty, fzqty and fzqty2 are all
                // derived from it.
                baseQty = Func.ToQty(data.GetValue<double>("baseqty"));
                //判断是何种单位
                if (newUnit == 1)
                {
                    //为主单位
                    data["qty"] = baseQty;
                    data["billunit"] = data.GetValue<string>("baseunit");
                }
                else if (newUnit == 2)
                {
                    //第一辅助单位
                    data["qty"] = Func.ToQty(baseQty / data.GetValue<double>("unitrate1"));
                    // qty in unit 2 is baseqty / unitrate1. For example, baseqty 24 with unitrate1
                    // 12 gives qty 2.
                    data["billunit"] = data.GetValue<string>("billunitfz");
                }
                else if (newUnit == 3)
                {
                    //第二辅助单位
                    data["qty"] = Func.ToQty(baseQty / data.GetValue<double>("unitrate2"));
                    data["billunit"] = data.GetValue<string>("billunitfz2");
                }

                // Both auxiliary quantities are recomputed from baseqty whatever the unit is. With
                // baseqty 24, unitrate1 12 and unitrate2 6, this gives fzqty 2 and fzqty2 4.
                data["fzqty"] = Func.ToQty(baseQty / data.GetValue<double>("unitrate1"));
                data["fzqty2"] = Func.ToQty(baseQty / data.GetValue<double>("unitrate2"));
                // For an auxiliary unit, each unit price is set to its total divided by the new
                // qty, so the totals stay exactly as they were. For example, total 100 over qty 2
                // gives price 50. For unit 1, the prices are not changed here.
                if (newUnit == 2 || newUnit == 3)
                {
                    data["price"] = Func.ToBillPrice(data.GetValue<double>("total", 0) / data.GetValue<double>("qty"), decScale);
                    data["costprice"] = Func.ToBillPrice(data.GetValue<double>("costtotal", 0) / data.GetValue<double>("qty"), decScale);
                    data["discountprice"] = Func.ToBillPrice(data.GetValue<double>("discounttotal", 0) / data.GetValue<double>("qty"), decScale);
                    data["taxprice"] = Func.ToBillPrice(data.GetValue<double>("tax_total", 0) / data.GetValue<double>("qty"), decScale);
                    data["settleprice"] = Func.ToBillPrice(data.GetValue<double>("settletotal", 0) / data.GetValue<double>("qty"), decScale);
                }
            }
            else
            {

                // The normal path treats qty as entered in the new unit. baseqty and the auxiliary
                // quantities follow from it, and the prices are converted by the ratio of the
                // rates.
                double qty = Func.ToQty(data.GetValue<double>("qty", 0));
                if (newUnit == 1)
                {
                    baseQty = qty;
                    data["billunit"] = data.GetValue<string>("baseunit");
                    data["fzqty"] = Func.ToQty(baseQty / data.GetValue<double>("unitrate1"));
                    data["fzqty2"] = Func.ToQty(baseQty / data.GetValue<double>("unitrate2"));
                    // Moving from an auxiliary unit to the main unit divides the price by that
                    // unit's rate. For example, 60 per unit-2 item with unitrate1 12 becomes 5 per
                    // main unit.
                    if (oldunit == 2)
                    {
                        // price, costprice and settleprice are rescaled here. discountprice and
                        // taxprice are not, because the final block rebuilds them from price.
                        data["price"] = Func.ToBillPrice(data.GetValue<double>("price", 0) / data.GetValue<double>("unitrate1"), decScale);
                        data["costprice"] = Func.ToBillPrice(data.GetValue<double>("costprice", 0) / data.GetValue<double>("unitrate1"), decScale);
                        data["settleprice"] = Func.ToBillPrice(data.GetValue<double>("settleprice", 0) / data.GetValue<double>("unitrate1"), decScale);
                    }
                    else if (oldunit == 3)
                    {
                        data["price"] = Func.ToBillPrice(data.GetValue<double>("price", 0) / data.GetValue<double>("unitrate2"), decScale);
                        data["costprice"] = Func.ToBillPrice(data.GetValue<double>("costprice", 0) / data.GetValue<double>("unitrate2"), decScale);
                        data["settleprice"] = Func.ToBillPrice(data.GetValue<double>("settleprice", 0) / data.GetValue<double>("unitrate2"), decScale);
                    }

                }
                else if (newUnit == 2)
                {
                    // baseqty is qty times unitrate1. For example, qty 3 with unitrate1 12 gives
                    // baseqty 36. fzqty is the typed qty itself.
                    baseQty = Func.ToQty(qty * data.GetValue<double>("unitrate1"));
                    data["billunit"] = data.GetValue<string>("billunitfz");
                    data["fzqty"] = qty;
                    data["fzqty2"] = Func.ToQty(baseQty / data.GetValue<double>("unitrate2"));
                    if (oldunit == 1)
                    {
                        // Moving up from the main unit multiplies by the rate. For example, 5 per
                        // main unit with unitrate1 12 becomes 60.
                        data["price"] = Func.ToBillPrice(data.GetValue<double>("price", 0) * data.GetValue<double>("unitrate1"), decScale);
                        data["costprice"] = Func.ToBillPrice(data.GetValue<double>("costprice", 0) * data.GetValue<double>("unitrate1"), decScale);
                        data["settleprice"] = Func.ToBillPrice(data.GetValue<double>("settleprice", 0) * data.GetValue<double>("unitrate1"), decScale);
                    }
                    else if (oldunit == 3)
                    {
                        // Moving from unit 3 to unit 2 first divides by unitrate2 to get a
                        // per-main-unit price, then multiplies by unitrate1. For example, 120 with
                        // unitrate2 24 and unitrate1 12 gives 5 × 12 = 60.
                        data["price"] = Func.ToBillPrice(data.GetValue<double>("price", 0) / data.GetValue<double>("unitrate2") * data.GetValue<double>("unitrate1"), decScale);
                        data["costprice"] = Func.ToBillPrice(data.GetValue<double>("costprice", 0) / data.GetValue<double>("unitrate2") * data.GetValue<double>("unitrate1"), decScale);
                        data["settleprice"] = Func.ToBillPrice(data.GetValue<double>("settleprice", 0) / data.GetValue<double>("unitrate2") * data.GetValue<double>("unitrate1"), decScale);
                    }
                }
                else if (newUnit == 3)
                {
                    // This mirrors the unit 2 branch with unitrate2. For example, qty 2 with
                    // unitrate2 6 gives baseqty 12, and fzqty2 keeps the typed qty.
                    baseQty = Func.ToQty(qty * data.GetValue<double>("unitrate2"));
                    data["billunit"] = data.GetValue<string>("billunitfz2");
                    data["fzqty"] = Func.ToQty(baseQty / data.GetValue<double>("unitrate1"));
                    data["fzqty2"] = qty;
                    if (oldunit == 1)
                    {
                        data["price"] = Func.ToBillPrice(data.GetValue<double>("price", 0) * data.GetValue<double>("unitrate2"), decScale);
                        data["costprice"] = Func.ToBillPrice(data.GetValue<double>("costprice", 0) * data.GetValue<double>("unitrate2"), decScale);
                        data["settleprice"] = Func.ToBillPrice(data.GetValue<double>("settleprice", 0) * data.GetValue<double>("unitrate2"), decScale);
                    }
                    else if (oldunit == 2)
                    {
                        // Moving from unit 2 to unit 3 divides by unitrate1 and then multiplies by
                        // unitrate2. For example, 60 with unitrate1 12 and unitrate2 6 gives 30.
                        data["price"] = Func.ToBillPrice(data.GetValue<double>("price", 0) / data.GetValue<double>("unitrate1") * data.GetValue<double>("unitrate2"), decScale);
                        data["costprice"] = Func.ToBillPrice(data.GetValue<double>("costprice", 0) / data.GetValue<double>("unitrate1") * data.GetValue<double>("unitrate2"), decScale);
                        data["settleprice"] = Func.ToBillPrice(data.GetValue<double>("settleprice", 0) / data.GetValue<double>("unitrate1") * data.GetValue<double>("unitrate2"), decScale);
                    }
                }
                // baseqty is written back only on the normal path. The marker path read it and
                // kept it.
                data["baseqty"] = baseQty;

            }
            // When GlobalStaticParams.CheckSysCon(144) returns false, an auxiliary quantity whose
            // rate is 1 after Func.ToUnitRate is cleared to 0. This rule applies on both paths.
            if (!GlobalStaticParams.CheckSysCon(144))
            {
                if (Func.ToUnitRate(data.GetValue<double>("unitrate1")) == 1)
                    data["fzqty"] = 0;
                if (Func.ToUnitRate(data.GetValue<double>("unitrate2")) == 1)
                    data["fzqty2"] = 0;
            }

            // assemblageqty is rebuilt by CommonFunc.ComputeFz2 from the three unit names, baseqty
            // and both rates. Missing unit names are passed as empty strings.
            data["assemblageqty"] = CommonFunc.ComputeFz2(data.GetValue<string>("baseunit", ""),
                    data.GetValue<string>("billunitfz", ""),
                    data.GetValue<string>("billunitfz2", ""),
                    data.GetValue<double>("baseqty"),
                    data.GetValue<double>("unitrate1"),
                    data.GetValue<double>("unitrate2"));

            // Only the normal path rebuilds prices and totals from qty. The marker path already
            // derived its prices from the unchanged totals.
            if (!dataExistsField)
            {
                nc = grid.FindColumn("price") as NumberColumn;
                if (nc != null)
                    data["price"] = Func.ToBillPrice(data.GetValue<double>("price"), nc.DecimalScale);

                // discountprice is discount times price. For example, 0.9 × 50 = 45, which is then
                // passed through Func.ToBillPrice with the discountprice column's DecimalScale
                // when that column exists.
                data["discountprice"] = Func.ToQty(data.GetValue<double>("discount")) * Func.ToTaxPrice(data.GetValue<double>("price"));
                nc = grid.FindColumn("discountprice") as NumberColumn;
                if (nc != null)
                    data["discountprice"] = Func.ToBillPrice(data.GetValue<double>("discountprice"), nc.DecimalScale);

                if (Func.ToTaxPrice(data.GetValue<double>("discountprice")) == 0)
                {
                    data["taxprice"] = 0;
                }
                else
                {
                    // tax is a percentage, so taxprice is discountprice × (1 + tax/100). For
                    // example, 45 at tax 13 gives 50.85. A zero discountprice forces taxprice to
                    // 0.
                    data["taxprice"] = Func.ToTaxPrice((1 + data.GetValue<double>("tax") / 100) * data.GetValue<double>("discountprice"));
                }
                nc = grid.FindColumn("taxprice") as NumberColumn;
                if (nc != null)
                    data["taxprice"] = Func.ToBillPrice(data.GetValue<double>("taxprice"), nc.DecimalScale);

                // The order matters here. total, costtotal and settletotal come from qty and the
                // rescaled prices, discounttotal is derived from total, tax_total from
                // discounttotal, and taxtotal is the difference between the last two.
                data["total"] = Func.ToTotal(data.GetValue<double>("qty") * data.GetValue<double>("price"));

                data["costtotal"] = Func.ToTotal(data.GetValue<double>("qty") * data.GetValue<double>("costprice"));

                data["settletotal"] = Func.ToTotal(data.GetValue<double>("qty") * data.GetValue<double>("settleprice"));

                // For example, qty 2 at price 50 gives total 100. With discount 0.9, discounttotal
                // is 90. At tax 13, tax_total is 101.7 and taxtotal is 11.7.
                data["discounttotal"] = Func.ToTotal(data.GetValue<double>("total") * data.GetValue<double>("discount"));

                data["tax_total"] = Func.ToTotal(data.GetValue<double>("discounttotal") * (1 + data.GetValue<double>("tax") / 100));

                data["taxtotal"] = data.GetValue<double>("tax_total") - data.GetValue<double>("discounttotal");

                // When qty is not zero, both unit prices are derived again from the totals, so
                // price × qty agrees with the stored totals. A zero qty skips this step and avoids
                // dividing by it.
                if (System.Math.Abs((Func.ToQty(data.GetValue<double>("qty")) - 0)) > 0.0000001)
                {

                    // For example, discounttotal 90 over qty 2 gives discountprice 45, which is
                    // then passed through Func.ToBillPrice.
                    data["discountprice"] = data.GetValue<double>("discounttotal") / Func.ToQty(data.GetValue<double>("qty"));
                    nc = grid.FindColumn("discountprice") as NumberColumn;
                    if (nc != null)
                        data["discountprice"] = Func.ToBillPrice(data.GetValue<double>("discountprice"), nc.DecimalScale);

                    if (Func.ToTaxPrice(data.GetValue<double>("discountprice")) == 0)
                    {
                        data["taxprice"] = 0;
                    }
                    else
                    {
                        // taxprice becomes tax_total / qty. For example, 101.7 / 2 = 50.85. It is
                        // set to 0 instead when discountprice is 0.
                        data["taxprice"] = data.GetValue<double>("tax_total") / Func.ToQty(data.GetValue<double>("qty"));
                    }
                    nc = grid.FindColumn("taxprice") as NumberColumn;
                    if (nc != null)
                        data["taxprice"] = Func.ToBillPrice(data.GetValue<double>("taxprice"), nc.DecimalScale);

                }

            }
        }

        /// <summary>
        /// Adjusts a row whose qty was filled in directly. The incoming qty is copied to baseqty
        /// and treated as the main-unit quantity. When qty is not zero, the row goes through
        /// InternalSetUnit's marker path to get qty, the auxiliary quantities and the prices in its
        /// own unit.
        /// </summary>
        public static void ResetUnit(DataGrid grid, IHashObject rowdata)
        {
            #region 自动修改主计量单位数量[送货单，销售订单，采购订单]
            // Rows that are null or have no unit key are returned unchanged, so ResetUnit can be
            // called on any row.
            if (rowdata == null||!rowdata.ContainsKey("unit"))return;
            // This copy must happen before InternalSetUnit runs, because the marker path reads
            // baseqty as the fixed quantity.
            rowdata["baseqty"] = rowdata["qty"];

            int unit = rowdata.GetValue<int>("unit");
            // With a zero qty there is nothing to convert, so only the unit name and the unit
            // prices are adjusted.
            if (Func.ToQty(rowdata.GetValue<double>("qty")) == 0)
            {
                int decScale = 4;
                NumberColumn nc = grid.FindColumn("price") as NumberColumn;
                if (nc != null)
                    decScale = nc.DecimalScale;

                // Unit 1 takes the main unit's name as billunit and leaves the prices unchanged.
                if (unit == 1)
                    rowdata["billunit"] = rowdata.GetValue<string>("baseunit");
                else if (unit == 2)
                {
                    rowdata["billunit"] = rowdata.GetValue<string>("billunitfz");
                    // The prices are taken as per main unit and scaled up by the rate. For
                    // example, price 5 with unitrate1 12 becomes 60, and discountprice, taxprice
                    // and costprice scale the same way.
                    rowdata["price"] = Func.ToBillPrice(rowdata.GetValue<double>("price", 0) * rowdata.GetValue<double>("unitrate1"), decScale);
                    rowdata["discountprice"] = Func.ToBillPrice(rowdata.GetValue<double>("discountprice", 0) * rowdata.GetValue<double>("unitrate1"), decScale);
                    rowdata["taxprice"] = Func.ToBillPrice(rowdata.GetValue<double>("taxprice", 0) * rowdata.GetValue<double>("unitrate1"), decScale);
                    rowdata["costprice"] = Func.ToBillPrice(rowdata.GetValue<double>("costprice", 0) * rowdata.GetValue<double>("unitrate1"), decScale);
                }
                else if (unit == 3)
                {
                    rowdata["billunit"] = rowdata.GetValue<string>("billunitfz2");
                    rowdata["price"] = Func.ToBillPrice(rowdata.GetValue<double>("price", 0) * rowdata.GetValue<double>("unitrate2"), decScale);
                    rowdata["discountprice"] = Func.ToBillPrice(rowdata.GetValue<double>("discountprice", 0) * rowdata.GetValue<double>("unitrate2"), decScale);
                    rowdata["taxprice"] = Func.ToBillPrice(rowdata.GetValue<double>("taxprice", 0) * rowdata.GetValue<double>("unitrate2"), decScale);
                    rowdata["costprice"] = Func.ToBillPrice(rowdata.GetValue<double>("costprice", 0) * rowdata.GetValue<double>("unitrate2"), decScale);
                }
                // With no quantity, both auxiliary quantities are set to 0 and assemblageqty is
                // set to an empty string.
                rowdata["fzqty"] = 0;
                rowdata["fzqty2"] = 0;
                rowdata["assemblageqty"] = "";
            }
            else
            {
                // -1 is the marker InternalSetUnit checks for. It puts the saved unit back, keeps
                // baseqty, and derives qty = baseqty / rate and prices = total / qty.
                rowdata["unit"] = -1;
                InternalSetUnit(unit, grid, rowdata);
               
            }
            #endregion
        }
        /// <summary>
        /// 1、Qty为0的时候，如果有改单价，则计算Total价格，取消折扣率的影响因素，如果不改单价使用原单价
        /// 2、当单价为null的时候，根据折扣价格计算出折扣单价，进而计算折扣总价。
        /// Qty改变时的处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <param name="rowIndex">要处理的行号(传负数则使用已选中的行号)</param>
        /// <param name="mustClac">为真则强制进行重新计算</param>
        public static void GridQtyColumnChange(object sender, ColumnChangeEventArgs e, int rowIndex, bool mustCalc, IHashObject oldData)
        {
            NumberColumn nc;
            // The remaining handlers share the same row lookup and recalculation pattern as
            // GridUnitColumnChange.
            DataGrid dGrid = (sender as Column).OwningGrid;
            int n;
            if (rowIndex < 0)
                n = dGrid.SelectedRowIndex;
            else
                n = rowIndex;
            IHashObject rowData = dGrid.GetRowData(n);
            // The check fails, and the handler stops, for a null row, an unchanged value when
            // mustCalc is false, or an absolute value over 1e8. An over-range value is also
            // reverted. When the check passes, it writes the old value into oldData.
            if (!CheckQtyInputValueValidity(dGrid, n, rowData, oldData, e, mustCalc))
                return;
            // Resetting a zero discount to 1 here keeps discountprice from becoming 0 when qty
            // changes.
            if (Func.ToQty(rowData.GetValue<double>("discount")) == 0)
                rowData["discount"] = 1;
            nc = dGrid.FindColumn("price") as NumberColumn;
            if (nc != null)
                rowData["price"] = Func.ToBillPrice(rowData.GetValue<double>("price"), nc.DecimalScale);

            // The unit prices are recomputed from price and discount before the qty test, so a row
            // with zero qty still shows consistent unit prices.
            rowData["discountprice"] = Func.ToQty(rowData.GetValue<double>("discount")) * Func.ToTaxPrice(rowData.GetValue<double>("price"));
            nc = dGrid.FindColumn("discountprice") as NumberColumn;
            if (nc != null)
                rowData["discountprice"] = Func.ToBillPrice(rowData.GetValue<double>("discountprice"), nc.DecimalScale);

            // A zero discountprice gives taxprice 0. Otherwise taxprice is discountprice × (1 +
            // tax/100).
            if (Func.ToTaxPrice(rowData.GetValue<double>("discountprice")) == 0)
            {
                rowData["taxprice"] = 0;
            }
            else
            {
                rowData["taxprice"] = Func.ToTaxPrice((1 + rowData.GetValue<double>("tax") / 100) * rowData.GetValue<double>("discountprice"));
            }
            nc = dGrid.FindColumn("taxprice") as NumberColumn;
            if (nc != null)
                rowData["taxprice"] = Func.ToBillPrice(rowData.GetValue<double>("taxprice"), nc.DecimalScale);
            // A zero qty empties the totals and the derived quantities by setting them to null
            // rather than 0, which leaves the cells blank. The unit prices are kept.
            if (Func.ToQty(rowData.GetValue<double>("qty")) == 0)
            {
                rowData["total"] = null;
                rowData["costtotal"] = null;
                rowData["taxtotal"] = null;
                rowData["discounttotal"] = null;
                rowData["tax_total"] = null;
                rowData["fzqty"] = null;
                rowData["fzqty2"] = null;
                rowData["baseqty"] = null;
                rowData["assemblageqty"] = null;
            }
            else
            {
                // For example, qty 10, price 5, discount 0.9 and tax 13 give total 50,
                // discounttotal 45, tax_total 50.85 and taxtotal 5.85.
                rowData["total"] = Func.ToTotal(rowData.GetValue<double>("qty") * rowData.GetValue<double>("price"));

                rowData["costtotal"] = Func.ToTotal(rowData.GetValue<double>("qty") * rowData.GetValue<double>("costprice"));

                // discounttotal is computed from total, so the discount is applied to the amount
                // before tax.
                rowData["discounttotal"] = Func.ToTotal(rowData.GetValue<double>("total") * rowData.GetValue<double>("discount"));

                rowData["tax_total"] = Func.ToTotal(rowData.GetValue<double>("discounttotal") * (1 + rowData.GetValue<double>("tax") / 100));

                rowData["taxtotal"] = rowData.GetValue<double>("tax_total") - rowData.GetValue<double>("discounttotal");
                // discountprice is derived again as discounttotal / qty. In the example, 45 / 10 =
                // 4.5, so the price agrees with the total.
                rowData["discountprice"] = rowData.GetValue<double>("discounttotal") / Func.ToQty(rowData.GetValue<double>("qty"));
                nc = dGrid.FindColumn("discountprice") as NumberColumn;
                if (nc != null)
                    rowData["discountprice"] = Func.ToBillPrice(rowData.GetValue<double>("discountprice"), nc.DecimalScale);

                if (Func.ToTaxPrice(rowData.GetValue<double>("discountprice")) == 0)
                {
                    rowData["taxprice"] = 0;
                }
                else
                {
                    // taxprice is tax_total / qty. In the example, 50.85 / 10 = 5.085, which is
                    // then passed through Func.ToBillPrice with the taxprice column's scale.
                    rowData["taxprice"] = rowData.GetValue<double>("tax_total") / Func.ToQty(rowData.GetValue<double>("qty"));
                }
                nc = dGrid.FindColumn("taxprice") as NumberColumn;
                if (nc != null)
                    rowData["taxprice"] = Func.ToBillPrice(rowData.GetValue<double>("taxprice"), nc.DecimalScale);
                //根据辅助单位数量计算基本单位数量和辅助单位数量
                int unit = rowData.GetValue<int>("unit");
                // qty is in the row's current unit, and the other quantities are derived from it.
                // For example, qty 3 in unit 2 with unitrate1 12 gives baseqty 36, and fzqty2 is
                // 36 / unitrate2.
                double qty = Func.ToQty(rowData.GetValue<double>("qty"));
                // For unit 1, qty is the baseqty, and each auxiliary quantity is baseqty divided
                // by its rate.
                if (unit == 1)
                {
                    //基本单位数量
                    rowData["baseqty"] = qty;
                    //辅助单位数量
                    rowData["fzqty"] = Func.ToQty(qty / rowData.GetValue<double>("unitrate1"));
                    rowData["fzqty2"] = Func.ToQty(qty / rowData.GetValue<double>("unitrate2"));
                }
                else if (unit == 2)
                {
                    // For unit 2, fzqty is qty itself, and fzqty2 goes through the new baseqty.
                    rowData["baseqty"] = Func.ToQty(qty * rowData.GetValue<double>("unitrate1"));
                    rowData["fzqty"] = qty;
                    //辅助单位数量
                    rowData["fzqty2"] = Func.ToQty(rowData.GetValue<double>("baseqty") / rowData.GetValue<double>("unitrate2"));
                }
                else if (unit == 3)
                {
                    // For unit 3, fzqty2 is qty itself, and fzqty is baseqty / unitrate1.
                    rowData["baseqty"] = Func.ToQty(qty * rowData.GetValue<double>("unitrate2"));
                    rowData["fzqty"] = Func.ToQty(rowData.GetValue<double>("baseqty") / rowData.GetValue<double>("unitrate1"));
                    rowData["fzqty2"] = qty;

                }
                // The same rule as in InternalSetUnit: an auxiliary quantity whose rate is 1 is
                // cleared to 0 unless CheckSysCon(144) returns true.
                if (!GlobalStaticParams.CheckSysCon(144))
                {
                    if (Func.ToUnitRate(rowData.GetValue<double>("unitrate1")) == 1)
                        rowData["fzqty"] = 0;
                    if (Func.ToUnitRate(rowData.GetValue<double>("unitrate2")) == 1)
                        rowData["fzqty2"] = 0;
                }
                // assemblageqty is rebuilt only when qty is not zero. Otherwise it was set to null
                // above.
                rowData["assemblageqty"] = CommonFunc.ComputeFz2(rowData.GetValue<string>("baseunit", ""),
                    rowData.GetValue<string>("billunitfz", ""),
                    rowData.GetValue<string>("billunitfz2", ""),
                    rowData.GetValue<double>("baseqty"),
                    rowData.GetValue<double>("unitrate1"),
                    rowData.GetValue<double>("unitrate2"));
            }
            // CheckRange either writes the recalculated row back to the grid or, if a total,
            // discount, tax or cost total is out of range, puts back the snapshot.
            CheckRange(dGrid, n, oldData, rowData, e, sender as Column);
        }

        /// <summary>
        /// 基本数量列改变时的处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <param name="rowIndex">要处理的行号(传负数则使用已选中的行号)</param>
        /// <param name="mustClac">为真则强制进行重新计算</param>
        public static void GridBaseQtyColumnChange(object sender, ColumnChangeEventArgs e, int rowIndex, bool mustCalc, IHashObject oldData)
        {
            NumberColumn nc;
            // This handler is the reverse of the qty handler. The edited baseqty drives qty and
            // both auxiliary quantities.
            DataGrid dGrid = (sender as Column).OwningGrid;
            int n;
            if (rowIndex < 0)
                n = dGrid.SelectedRowIndex;
            else
                n = rowIndex;
            IHashObject rowData = dGrid.GetRowData(n);
            // This uses the same quantity check as qty: an unchanged value stops the handler, and
            // an absolute value over 1e8 is reverted.
            if (!CheckQtyInputValueValidity(dGrid, n, rowData, oldData, e, mustCalc))
                return;
            if (Func.ToQty(rowData.GetValue<double>("discount")) == 0)
                rowData["discount"] = 1;
            nc = dGrid.FindColumn("price") as NumberColumn;
            if (nc != null)
                rowData["price"] = Func.ToBillPrice(rowData.GetValue<double>("price"), nc.DecimalScale);
            // A zero baseqty clears qty along with the totals and the auxiliary quantities. Only
            // the unit prices are recomputed.
            if (Func.ToQty(rowData.GetValue<double>("baseqty")) == 0)
            {
                rowData["discountprice"] = Func.ToQty(rowData.GetValue<double>("discount")) * Func.ToTaxPrice(rowData.GetValue<double>("price"));
                nc = dGrid.FindColumn("discountprice") as NumberColumn;
                if (nc != null)
                    rowData["discountprice"] = Func.ToBillPrice(rowData.GetValue<double>("discountprice"), nc.DecimalScale);

                if (Func.ToTaxPrice(rowData.GetValue<double>("discountprice")) == 0)
                {
                    rowData["taxprice"] = 0;
                }
                else
                {
                    rowData["taxprice"] = Func.ToTaxPrice((1 + rowData.GetValue<double>("tax") / 100) * rowData.GetValue<double>("discountprice"));
                }
                nc = dGrid.FindColumn("taxprice") as NumberColumn;
                if (nc != null)
                    rowData["taxprice"] = Func.ToBillPrice(rowData.GetValue<double>("taxprice"), nc.DecimalScale);
                rowData["total"] = null;
                rowData["costtotal"] = null;
                rowData["taxtotal"] = null;
                rowData["discounttotal"] = null;
                rowData["tax_total"] = null;
                rowData["fzqty"] = null;
                rowData["fzqty2"] = null;
                // qty is set to null here, unlike in the qty handler, because the quantity being
                // blanked is baseqty.
                rowData["qty"] = null;
                rowData["assemblageqty"] = null;
            }
            else
            {
                //使用基本单位数量
                int unit = rowData.GetValue<int>("unit");
                // qty is converted back to the row's unit. For example, baseqty 36 in unit 2 with
                // unitrate1 12 gives qty 3.
                double baseqty = Func.ToQty(rowData.GetValue<double>("baseqty"));
                // If unit is not 1, 2 or 3, qty is left as it was, but the totals below still use
                // it.
                if (unit == 1)
                    rowData["qty"] = baseqty;
                else if (unit == 2)
                    rowData["qty"] = Func.ToQty(baseqty / rowData.GetValue<double>("unitrate1"));
                else if (unit == 3)
                    rowData["qty"] = Func.ToQty(baseqty / rowData.GetValue<double>("unitrate2"));
                // Both auxiliary quantities are always derived from baseqty, whatever the unit is.
                rowData["fzqty"] = Func.ToQty(baseqty / rowData.GetValue<double>("unitrate1"));
                rowData["fzqty2"] = Func.ToQty(baseqty / rowData.GetValue<double>("unitrate2"));
                rowData["assemblageqty"] = CommonFunc.ComputeFz2(rowData.GetValue<string>("baseunit", ""),
                    rowData.GetValue<string>("billunitfz", ""),
                    rowData.GetValue<string>("billunitfz2", ""),
                    rowData.GetValue<double>("baseqty"),
                    rowData.GetValue<double>("unitrate1"),
                    rowData.GetValue<double>("unitrate2"));
                // The rate-1 clearing rule runs after assemblageqty is built. ComputeFz2 takes
                // baseqty and the rates, so clearing fzqty does not affect it.
                if (!GlobalStaticParams.CheckSysCon(144))
                {


                    if (Func.ToUnitRate(rowData.GetValue<double>("unitrate1")) == 1)
                        rowData["fzqty"] = 0;
                    if (Func.ToUnitRate(rowData.GetValue<double>("unitrate2")) == 1)
                        rowData["fzqty2"] = 0;
                }
                //计算总价
                rowData["total"] = Func.ToTotal(rowData.GetValue<double>("qty") * rowData.GetValue<double>("price"));

                // The totals follow the same chain as in the qty handler, using the qty just
                // derived from baseqty.
                rowData["costtotal"] = Func.ToTotal(rowData.GetValue<double>("qty") * rowData.GetValue<double>("costprice"));

                rowData["discounttotal"] = Func.ToTotal(rowData.GetValue<double>("total") * rowData.GetValue<double>("discount"));

                rowData["tax_total"] = Func.ToTotal(rowData.GetValue<double>("discounttotal") * (1 + rowData.GetValue<double>("tax") / 100));

                rowData["taxtotal"] = rowData.GetValue<double>("tax_total") - rowData.GetValue<double>("discounttotal");

                #region 处理折扣后价格
                // discountprice is discounttotal / qty. A qty of 0 here is possible only when the
                // unit is not 1, 2 or 3, because the zero-baseqty case returned above.
                rowData["discountprice"] = rowData.GetValue<double>("discounttotal") / Func.ToQty(rowData.GetValue<double>("qty"));
                nc = dGrid.FindColumn("discountprice") as NumberColumn;
                if (nc != null)
                    rowData["discountprice"] = Func.ToBillPrice(rowData.GetValue<double>("discountprice"), nc.DecimalScale);
                #endregion
                #region 处理含税单价
                if (Func.ToTaxPrice(rowData.GetValue<double>("discountprice")) == 0)
                {
                    rowData["taxprice"] = 0;
                }
                else
                {
                    //按含税单价 = 含税总价 / 数量计算单价
                    rowData["taxprice"] = rowData.GetValue<double>("tax_total") / Func.ToQty(rowData.GetValue<double>("qty"));
                }
                nc = dGrid.FindColumn("taxprice") as NumberColumn;
                if (nc != null)
                    rowData["taxprice"] = Func.ToBillPrice(rowData.GetValue<double>("taxprice"), nc.DecimalScale);
                #endregion

            }
            // The zero-baseqty branch also reaches this call, so blanking the row is range-checked
            // and written back too.
            CheckRange(dGrid, n, oldData, rowData, e, sender as Column);
        }

        /// <summary>
        /// 赠送量改变时的处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <param name="rowIndex">要处理的行号(传负数则使用已选中的行号)</param>
        /// <param name="mustClac">为真则强制进行重新计算</param>
        public static void GridQtyOtherColumnChange(object sender, ColumnChangeEventArgs e, int rowIndex, bool mustCalc, IHashObject oldData)
        {
            // Only validation happens here. No fields are recomputed and CheckRange is not called,
            // so the edit stays only in the row object the grid already holds.
            DataGrid dGrid = (sender as Column).OwningGrid;
            int n;
            if (rowIndex < 0)
                n = dGrid.SelectedRowIndex;
            else
                n = rowIndex;
            IHashObject rowData = dGrid.GetRowData(n);
            // The check still stops unchanged values and reverts values over 1e8 with a message.
            if (!CheckQtyInputValueValidity(dGrid, n, rowData, oldData, e, mustCalc))
                return;
        }

        /// <summary>
        /// 辅助量1改变时的计算 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <param name="rowIndex">要处理的行号(传负数则使用已选中的行号)</param>
        /// <param name="mustClac">为真则强制进行重新计算</param>
        public static void GridFZQty1ColumnChange(object sender, ColumnChangeEventArgs e, int rowIndex, bool mustCalc, IHashObject oldData)
        {
            // fzqty is the quantity in unit 2. Editing it drives baseqty, qty and fzqty2.
            DataGrid dGrid = (sender as Column).OwningGrid;
            int n;
            if (rowIndex < 0)
                n = dGrid.SelectedRowIndex;
            else
                n = rowIndex;
            IHashObject rowData = dGrid.GetRowData(n);
            // An unchanged value or an absolute value over 1e8 stops the handler before any field
            // is touched.
            if (!CheckQtyInputValueValidity(dGrid, n, rowData, oldData, e, mustCalc))
                return;

            NumberColumn nc;

            if (Func.ToQty(rowData.GetValue<double>("discount")) == 0)
                rowData["discount"] = 1;

            // fzqty is read after the check, so it holds the newly entered value.
            double qtyfz = Func.ToQty(rowData.GetValue<double>("fzqty"));
            // A zero fzqty blanks the other quantities and all totals. The unit prices are
            // recomputed from price and discount.
            if (qtyfz == 0)
            {
                rowData["discountprice"] = Func.ToQty(rowData.GetValue<double>("discount")) * Func.ToTaxPrice(rowData.GetValue<double>("price"));
                nc = dGrid.FindColumn("discountprice") as NumberColumn;
                if (nc != null)
                    rowData["discountprice"] = Func.ToBillPrice(rowData.GetValue<double>("discountprice"), nc.DecimalScale);

                if (Func.ToTaxPrice(rowData.GetValue<double>("discountprice")) == 0)
                {
                    rowData["taxprice"] = 0;
                }
                else
                {
                    rowData["taxprice"] = Func.ToTaxPrice((1 + rowData.GetValue<double>("tax") / 100) * rowData.GetValue<double>("discountprice"));
                }
                nc = dGrid.FindColumn("taxprice") as NumberColumn;
                if (nc != null)
                    rowData["taxprice"] = Func.ToBillPrice(rowData.GetValue<double>("taxprice"), nc.DecimalScale);

                rowData["total"] = null;
                rowData["costtotal"] = null;
                rowData["taxtotal"] = null;
                rowData["discounttotal"] = null;
                rowData["tax_total"] = null;
                rowData["qty"] = null;
                rowData["baseqty"] = null;
                rowData["fzqty2"] = null;
                rowData["assemblageqty"] = null;
                // The zero branch still goes through CheckRange before returning, so the blanked
                // row is written back to the grid.
                CheckRange(dGrid, n, oldData, rowData, e, sender as Column);
                return;
            }
            //使用辅助单位1
            double baseqty = Func.ToQty(qtyfz * rowData.GetValue<double>("unitrate1"));
            // baseqty is fzqty × unitrate1. For example, 3 × 12 = 36.
            rowData["baseqty"] = baseqty;
            //原来的单位为主单位
            int unit = rowData.GetValue<int>("unit");
            // qty follows the row's unit. For unit 1 it is 36. For unit 3 it is 36 / unitrate2.
            // For unit 2 it equals the typed fzqty.
            if (unit == 1)
                rowData["qty"] = baseqty;
            else if (unit == 3)
                rowData["qty"] = Func.ToQty(baseqty / rowData.GetValue<double>("unitrate2"));
            else if (unit == 2)
                rowData["qty"] = qtyfz;
            // fzqty2 is derived from the new baseqty. For example, 36 / unitrate2 6 = 6.
            rowData["fzqty2"] = Func.ToQty(baseqty / rowData.GetValue<double>("unitrate2"));
            // When unitrate1 is 1 and CheckSysCon(144) returns false, this sets the fzqty just
            // entered back to 0. The derived qty and totals are kept.
            if (!GlobalStaticParams.CheckSysCon(144))
            {
                if (Func.ToUnitRate(rowData.GetValue<double>("unitrate1")) == 1)
                    rowData["fzqty"] = 0;
                if (Func.ToUnitRate(rowData.GetValue<double>("unitrate2")) == 1)
                    rowData["fzqty2"] = 0;
            }
            //计算总价
            rowData["total"] = Func.ToTotal(rowData.GetValue<double>("qty") * rowData.GetValue<double>("price"));

            // The totals are rebuilt from the derived qty. For example, qty 3 at price 60 with
            // discount 1 and tax 0 gives 180 for every total.
            rowData["costtotal"] = Func.ToTotal(rowData.GetValue<double>("qty") * rowData.GetValue<double>("costprice"));

            rowData["discounttotal"] = Func.ToTotal(rowData.GetValue<double>("total") * rowData.GetValue<double>("discount"));

            rowData["tax_total"] = Func.ToTotal(rowData.GetValue<double>("discounttotal") * (1 + rowData.GetValue<double>("tax") / 100));

            rowData["taxtotal"] = rowData.GetValue<double>("tax_total") - rowData.GetValue<double>("discounttotal");
            rowData["assemblageqty"] = CommonFunc.ComputeFz2(rowData.GetValue<string>("baseunit", ""),
                    rowData.GetValue<string>("billunitfz", ""),
                    rowData.GetValue<string>("billunitfz2", ""),
                    rowData.GetValue<double>("baseqty"),
                    rowData.GetValue<double>("unitrate1"),
                    rowData.GetValue<double>("unitrate2"));
            #region 处理折扣后价格
            // discountprice and taxprice are derived from the totals, in the same way as in the
            // qty handler.
            rowData["discountprice"] = rowData.GetValue<double>("discounttotal") / Func.ToQty(rowData.GetValue<double>("qty"));
            nc = dGrid.FindColumn("discountprice") as NumberColumn;
            if (nc != null)
                rowData["discountprice"] = Func.ToBillPrice(rowData.GetValue<double>("discountprice"), nc.DecimalScale);
            #endregion
            #region 处理含税单价
            if (Func.ToTaxPrice(rowData.GetValue<double>("discountprice")) == 0)
            {
                rowData["taxprice"] = 0;
            }
            else
            {
                //按含税单价 = 含税总价 / 数量计算单价
                rowData["taxprice"] = rowData.GetValue<double>("tax_total") / Func.ToQty(rowData.GetValue<double>("qty"));
            }
            nc = dGrid.FindColumn("taxprice") as NumberColumn;
            if (nc != null)
                rowData["taxprice"] = Func.ToBillPrice(rowData.GetValue<double>("taxprice"), nc.DecimalScale);
            #endregion

            // CheckRange decides between writing the new row and restoring the snapshot.
            CheckRange(dGrid, n, oldData, rowData, e, sender as Column);
        }

        /// <summary>
        /// 辅助量2改变时的计算 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <param name="rowIndex">要处理的行号(传负数则使用已选中的行号)</param>
        /// <param name="mustClac">为真则强制进行重新计算</param>
        public static void GridFZQty2ColumnChange(object sender, ColumnChangeEventArgs e, int rowIndex, bool mustCalc, IHashObject oldData)
        {
            NumberColumn nc;
            // This mirrors GridFZQty1ColumnChange for the second auxiliary unit, with unitrate2 in
            // place of unitrate1.
            DataGrid dGrid = (sender as Column).OwningGrid;
            int n;
            if (rowIndex < 0)
                n = dGrid.SelectedRowIndex;
            else
                n = rowIndex;
            IHashObject rowData = dGrid.GetRowData(n);
            if (!CheckQtyInputValueValidity(dGrid, n, rowData, oldData, e, mustCalc))
                return;
            if (Func.ToQty(rowData.GetValue<double>("discount")) == 0)
                rowData["discount"] = 1;
            // fzqty2 is read after validation, so it is the newly entered value.
            double qtyfz = Func.ToQty(rowData.GetValue<double>("fzqty2"));
            // A zero fzqty2 blanks qty, baseqty, fzqty, the totals and assemblageqty. It keeps and
            // recalculates the unit prices.
            if (qtyfz == 0)
            {
                rowData["discountprice"] = Func.ToQty(rowData.GetValue<double>("discount")) * Func.ToTaxPrice(rowData.GetValue<double>("price"));
                nc = dGrid.FindColumn("discountprice") as NumberColumn;
                if (nc != null)
                    rowData["discountprice"] = Func.ToBillPrice(rowData.GetValue<double>("discountprice"), nc.DecimalScale);
                
                if (Func.ToTaxPrice(rowData.GetValue<double>("discountprice")) == 0)
                {
                    rowData["taxprice"] = 0;
                }
                else
                {
                    rowData["taxprice"] = Func.ToTaxPrice((1 + rowData.GetValue<double>("tax") / 100) * rowData.GetValue<double>("discountprice"));
                }
                nc = dGrid.FindColumn("taxprice") as NumberColumn;
                if (nc != null)
                    rowData["taxprice"] = Func.ToBillPrice(rowData.GetValue<double>("taxprice"), nc.DecimalScale);

                rowData["total"] = null;
                rowData["costtotal"] = null;
                rowData["taxtotal"] = null;
                rowData["discounttotal"] = null;
                rowData["tax_total"] = null;
                rowData["qty"] = null;
                rowData["baseqty"] = null;
                rowData["fzqty"] = null;
                rowData["assemblageqty"] = null;
                // The blanked row still passes through CheckRange before the early return.
                CheckRange(dGrid, n, oldData, rowData, e, sender as Column);
                return;
            }
            //使用辅助单位2
            double baseqty = Func.ToQty(qtyfz * rowData.GetValue<double>("unitrate2"));
            // baseqty is fzqty2 × unitrate2. For example, 4 × 6 = 24.
            rowData["baseqty"] = baseqty;
            //原来的单位为主单位
            int unit = rowData.GetValue<int>("unit");
            // qty follows the row's unit. For unit 2 it is baseqty / unitrate1. For unit 3 it is
            // the typed fzqty2.
            if (unit == 1)
                rowData["qty"] = baseqty;
            else if (unit == 2)
                rowData["qty"] = Func.ToQty(baseqty / rowData.GetValue<double>("unitrate1"));
            else if (unit == 3)
                rowData["qty"] = qtyfz;
            // fzqty is derived from the new baseqty. For example, 24 / 12 = 2.
            rowData["fzqty"] = Func.ToQty(baseqty / rowData.GetValue<double>("unitrate1"));
            // The rate-1 rule can set the just-entered fzqty2 back to 0 when unitrate2 is 1 and
            // CheckSysCon(144) returns false.
            if (!GlobalStaticParams.CheckSysCon(144))
            {
                if (Func.ToUnitRate(rowData.GetValue<double>("unitrate1")) == 1)
                    rowData["fzqty"] = 0;
                if (Func.ToUnitRate(rowData.GetValue<double>("unitrate2")) == 1)
                    rowData["fzqty2"] = 0;
            }
            //计算总价
            rowData["total"] = Func.ToTotal(rowData.GetValue<double>("qty") * rowData.GetValue<double>("price"));

            rowData["costtotal"] = Func.ToTotal(rowData.GetValue<double>("qty") * rowData.GetValue<double>("costprice"));

            rowData["discounttotal"] = Func.ToTotal(rowData.GetValue<double>("total") * rowData.GetValue<double>("discount"));

            rowData["tax_total"] = Func.ToTotal(rowData.GetValue<double>("discounttotal") * (1 + rowData.GetValue<double>("tax") / 100));

            rowData["taxtotal"] = rowData.GetValue<double>("tax_total") - rowData.GetValue<double>("discounttotal");
            rowData["assemblageqty"] = CommonFunc.ComputeFz2(rowData.GetValue<string>("baseunit", ""),
                    rowData.GetValue<string>("billunitfz", ""),
                    rowData.GetValue<string>("billunitfz2", ""),
                    rowData.GetValue<double>("baseqty"),
                    rowData.GetValue<double>("unitrate1"),
                    rowData.GetValue<double>("unitrate2"));
            #region 处理折扣后价格
            // The unit prices are derived from the new totals so they stay consistent with qty.
            rowData["discountprice"] = rowData.GetValue<double>("discounttotal") / Func.ToQty(rowData.GetValue<double>("qty"));
            nc = dGrid.FindColumn("discountprice") as NumberColumn;
            if (nc != null)
                rowData["discountprice"] = Func.ToBillPrice(rowData.GetValue<double>("discountprice"), nc.DecimalScale);
            #endregion
            #region 处理含税单价
            if (Func.ToTaxPrice(rowData.GetValue<double>("discountprice")) == 0)
            {
                rowData["taxprice"] = 0;
            }
            else
            {
                //按含税单价 = 含税总价 / 数量计算单价
                rowData["taxprice"] = rowData.GetValue<double>("tax_total") / Func.ToQty(rowData.GetValue<double>("qty"));
            }
            nc = dGrid.FindColumn("taxprice") as NumberColumn;
            if (nc != null)
                rowData["taxprice"] = Func.ToBillPrice(rowData.GetValue<double>("taxprice"), nc.DecimalScale);
            #endregion

            CheckRange(dGrid, n, oldData, rowData, e, sender as Column);
        }

        /// <summary>
        /// 赠送量改变时的处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <param name="rowIndex">要处理的行号(传负数则使用已选中的行号)</param>
        /// <param name="mustClac">为真则强制进行重新计算</param>
        public static void GridOfferQtyColumnChange(object sender, ColumnChangeEventArgs e, int rowIndex, bool mustCalc, IHashObject oldData)
        {
            // This has the same body as GridQtyOtherColumnChange: it only validates and never
            // calls CheckRange.
            DataGrid dGrid = (sender as Column).OwningGrid;
            int n;
            if (rowIndex < 0)
                n = dGrid.SelectedRowIndex;
            else
                n = rowIndex;
            IHashObject rowData = dGrid.GetRowData(n);
            // The return value is not used beyond stopping the handler. The check's own revert is
            // the only effect.
            if (!CheckQtyInputValueValidity(dGrid, n, rowData, oldData, e, mustCalc))
                return;
        }

        /// <summary>
        /// 单价改变时的处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <param name="rowIndex">要处理的行号(传负数则使用已选中的行号)</param>
        /// <param name="mustClac">为真则强制进行重新计算</param>
        public static void GridPriceColumnChange(object sender, ColumnChangeEventArgs e, int rowIndex, bool mustCalc, IHashObject oldData)
        {
            // A price edit keeps qty and discount and moves every dependent price and total.
            NumberColumn nc;
            DataGrid dGrid = (sender as Column).OwningGrid;
            int n;
            if (rowIndex < 0)
                n = dGrid.SelectedRowIndex;
            else
                n = rowIndex;
            IHashObject rowData = dGrid.GetRowData(n);
            // Besides the unchanged and 1e8 checks, CheckInputValueValidity rejects a nonzero
            // price while qty is zero, unless mustCalc is set. It reverts the value without a
            // message and moves focus to the row.
            if (!CheckInputValueValidity(dGrid, n, rowData, oldData, e, mustCalc))
                return;
            // The entered price is passed through Func.ToBillPrice with the price column's scale
            // before it feeds any product.
            nc = dGrid.FindColumn("price") as NumberColumn;
            if (nc != null)
                rowData["price"] = Func.ToBillPrice(rowData.GetValue<double>("price"), nc.DecimalScale);
            if (Func.ToQty(rowData.GetValue<double>("discount")) == 0)
                rowData["discount"] = 1;
            // For example, price 50 with discount 0.8 gives discountprice 40.
            rowData["discountprice"] = Func.ToQty(rowData.GetValue<double>("discount")) * Func.ToTaxPrice(rowData.GetValue<double>("price"));
            nc = dGrid.FindColumn("discountprice") as NumberColumn;
            if (nc != null)
                rowData["discountprice"] = Func.ToBillPrice(rowData.GetValue<double>("discountprice"), nc.DecimalScale);
            // Here the zero test on discountprice goes through Func.ToQty, while the other
            // handlers use Func.ToTaxPrice for the same decision.
            if (Func.ToQty(rowData.GetValue<double>("discountprice")) == 0)
                rowData["taxprice"] = 0;
            else
                rowData["taxprice"] = Func.ToTaxPrice((1 + rowData.GetValue<double>("tax") / 100) * rowData.GetValue<double>("discountprice"));
            nc = dGrid.FindColumn("taxprice") as NumberColumn;
            if (nc != null)
                rowData["taxprice"] = Func.ToBillPrice(rowData.GetValue<double>("taxprice"), nc.DecimalScale);

            // Because of the validity rule above, this zero-qty branch is reached only for a zero
            // price or a forced recalculation.
            if (Func.ToQty(rowData.GetValue<double>("qty")) == 0)
            {
                // costtotal is not touched in this branch, unlike in the qty handler, because a
                // price edit does not change the cost.
                rowData["total"] = null;
                rowData["taxtotal"] = null;
                rowData["discounttotal"] = null;
                rowData["tax_total"] = null;
                

            }
            else
            {
                // For example, qty 4 at price 50 with discount 0.8 and tax 13 gives total 200,
                // discounttotal 160, tax_total 180.8 and taxtotal 20.8.
                rowData["total"] = Func.ToTotal(rowData.GetValue<double>("qty") * rowData.GetValue<double>("price"));

                rowData["discounttotal"] = Func.ToTotal(rowData.GetValue<double>("total") * rowData.GetValue<double>("discount"));

                rowData["tax_total"] = Func.ToTotal(rowData.GetValue<double>("discounttotal") * (1 + rowData.GetValue<double>("tax") / 100));

                rowData["taxtotal"] = rowData.GetValue<double>("tax_total") - rowData.GetValue<double>("discounttotal");

                // discountprice is derived again as discounttotal / qty only when that column
                // exists. Otherwise the value computed from discount × price is kept.
                nc = dGrid.FindColumn("discountprice") as NumberColumn;
                if (nc != null)
                    rowData["discountprice"] = Func.ToBillPrice(rowData.GetValue<double>("discounttotal") / Func.ToQty(rowData.GetValue<double>("qty")), nc.DecimalScale);

                // taxprice is derived again from tax_total / qty. In the example, 180.8 / 4 =
                // 45.2.
                nc = dGrid.FindColumn("taxprice") as NumberColumn;
                if (nc != null)
                    rowData["taxprice"] = Func.ToBillPrice(rowData.GetValue<double>("tax_total") / Func.ToQty(rowData.GetValue<double>("qty")), nc.DecimalScale);

            }
            // CheckRange rejects the edit if any total goes beyond 1e8.
            CheckRange(dGrid, n, oldData, rowData, e, sender as Column);
        }

        /// <summary>
        /// 合计金额[未税]列改变时的处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <param name="rowIndex">要处理的行号(传负数则使用已选中的行号)</param>
        /// <param name="mustClac">为真则强制进行重新计算</param>
        public static void GridTotalColumnChange(object sender, ColumnChangeEventArgs e, int rowIndex, bool mustCalc, IHashObject oldData)
        {
            NumberColumn nc;
            DataGrid dGrid = (sender as Column).OwningGrid;
            int n;
            if (rowIndex < 0)
                n = dGrid.SelectedRowIndex;
            else
                n = rowIndex;
            IHashObject rowData = dGrid.GetRowData(n);
            // A nonzero total typed while qty is zero is reverted by the validity check and focus
            // moves to the cell.
            if (!CheckInputValueValidity(dGrid, n, rowData, oldData, e, mustCalc))
                return;
            // A zero discount is treated as 1 before discounttotal is derived from the new total.
            if (Func.ToQty(rowData.GetValue<double>("discount")) == 0)
                rowData["discount"] = 1;
            // With zero qty, the total cannot be spread over units, so the totals are cleared and
            // only the unit prices are rebuilt.
            if (Func.ToQty(rowData.GetValue<double>("qty")) == 0)
            {
                rowData["total"] = null;
                rowData["taxtotal"] = null;
                rowData["discounttotal"] = null;
                rowData["tax_total"] = null;
                // discountprice is discount × price, passed through Func.ToTaxPrice.
                rowData["discountprice"] = Func.ToTaxPrice(rowData.GetValue<double>("discount") * rowData.GetValue<double>("price"));
                nc = dGrid.FindColumn("discountprice") as NumberColumn;
                if (nc != null)
                    rowData["discountprice"] = Func.ToBillPrice(rowData.GetValue<double>("discountprice"), nc.DecimalScale);
                if (rowData.GetValue<double>("discountprice") == 0)
                    rowData["taxprice"] = 0;
                else
                    rowData["taxprice"] = Func.ToTaxPrice((1 + rowData.GetValue<double>("tax") / 100) * rowData.GetValue<double>("discountprice"));
                nc = dGrid.FindColumn("taxprice") as NumberColumn;
                if (nc != null)
                    rowData["taxprice"] = Func.ToBillPrice(rowData.GetValue<double>("taxprice"), nc.DecimalScale);
            }

            else
            {
                // price is back-solved from the typed total. For example, total 120 over qty 8
                // gives price 15.
                rowData["price"] = Func.ToTaxPrice(rowData.GetValue<double>("total") / rowData.GetValue<double>("qty"));
                nc = dGrid.FindColumn("price") as NumberColumn;
                if (nc != null)
                    rowData["price"] = Func.ToBillPrice(rowData.GetValue<double>("price"), nc.DecimalScale);
                // The discount is kept, so discounttotal is total × discount. For example, 120 ×
                // 0.9 = 108.
                rowData["discounttotal"] = Func.ToTotal(rowData.GetValue<double>("total") * rowData.GetValue<double>("discount"));
                // discountprice is discounttotal / qty. For example, 108 / 8 = 13.5.
                rowData["discountprice"] = Func.ToTaxPrice(rowData.GetValue<double>("discounttotal") / rowData.GetValue<double>("qty"));
                nc = dGrid.FindColumn("discountprice") as NumberColumn;
                if (nc != null)
                    rowData["discountprice"] = Func.ToBillPrice(rowData.GetValue<double>("discountprice"), nc.DecimalScale);

                rowData["tax_total"] = Func.ToTotal(rowData.GetValue<double>("discounttotal") * (1 + rowData.GetValue<double>("tax") / 100));

                rowData["taxtotal"] = rowData.GetValue<double>("tax_total") - rowData.GetValue<double>("discounttotal");

                // taxprice is tax_total / qty. For example, 108 at tax 13 gives 122.04, and 122.04
                // / 8 = 15.255 before Func.ToBillPrice.
                rowData["taxprice"] = Func.ToTaxPrice(rowData.GetValue<double>("tax_total") / rowData.GetValue<double>("qty"));
                nc = dGrid.FindColumn("taxprice") as NumberColumn;
                if (nc != null)
                    rowData["taxprice"] = Func.ToBillPrice(rowData.GetValue<double>("taxprice"), nc.DecimalScale);
            }

            CheckRange(dGrid, n, oldData, rowData, e, sender as Column);
        }

        /// <summary>
        /// 折扣率改变时的处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <param name="rowIndex">要处理的行号(传负数则使用已选中的行号)</param>
        /// <param name="mustClac">为真则强制进行重新计算</param>
        public static void GridDiscountColumnChange(object sender, ColumnChangeEventArgs e, int rowIndex, bool mustCalc, IHashObject oldData)
        {
            // This is the only handler that tolerates a null sender, and it returns without doing
            // anything in that case.
            if (sender == null) return;
            NumberColumn nc;
            DataGrid dGrid = (sender as Column).OwningGrid;
            int n;
            if (rowIndex < 0)
                n = dGrid.SelectedRowIndex;
            else
                n = rowIndex;
            IHashObject rowData = dGrid.GetRowData(n);
            // The discount check accepts values from 0 to 10 inclusive. Anything outside that
            // range is reverted with a message.
            if (!CheckDiscountInputValueValidity(dGrid, n, rowData, oldData, e, mustCalc))
                return;
            // An empty discount becomes 1. e.Value is also set, so the grid shows 1 instead of the
            // blank value.
            if (string.IsNullOrEmpty(rowData.GetValue<string>("discount")))
            {
                rowData["discount"] = 1;
                e.Value = 1;
            }
            // A discount that is 0 after Func.ToQty is also stored as 1, so a zero discount can
            // never stay in the row.
            if (Func.ToQty(rowData.GetValue<double>("discount")) == 0)
            {
                rowData["discount"] = 1;
                e.Value = 1;
            }
            // With zero qty, only discountprice and taxprice change. The totals are set to null.
            if (Func.ToQty(rowData.GetValue<double>("qty")) == 0)
            {
                rowData["total"] = null;
                rowData["taxtotal"] = null;
                rowData["discounttotal"] = null;
                rowData["tax_total"] = null;
                rowData["discountprice"] = Func.ToTaxPrice(rowData.GetValue<double>("discount") * rowData.GetValue<double>("price"));

                nc = dGrid.FindColumn("discountprice") as NumberColumn;
                if (nc != null)
                    rowData["discountprice"] = Func.ToBillPrice(rowData.GetValue<double>("discountprice"), nc.DecimalScale);

                rowData["taxprice"] = Func.ToTaxPrice((1 + rowData.GetValue<double>("tax") / 100) * rowData.GetValue<double>("discountprice"));
                nc = dGrid.FindColumn("taxprice") as NumberColumn;
                if (nc != null)
                    rowData["taxprice"] = Func.ToBillPrice(rowData.GetValue<double>("taxprice"), nc.DecimalScale);
            }
            else
            {
                // For example, discount 0.85 on price 20 gives discountprice 17.
                rowData["discountprice"] = Func.ToTaxPrice(rowData.GetValue<double>("discount") * rowData.GetValue<double>("price"));
                nc = dGrid.FindColumn("discountprice") as NumberColumn;
                if (nc != null)
                    rowData["discountprice"] = Func.ToBillPrice(rowData.GetValue<double>("discountprice"), nc.DecimalScale);

                // discounttotal is taken from the existing total, not from qty × discountprice.
                // For example, total 100 × 0.85 = 85.
                rowData["discounttotal"] = Func.ToTotal(rowData.GetValue<double>("total") * rowData.GetValue<double>("discount"));

                // This runs only when the discountprice column exists. If discountprice × qty
                // after Func.ToTotal does not equal discounttotal, discountprice is derived again
                // as discounttotal / qty so that the unit price matches the total.
                if (nc != null && Func.ToTotal(rowData.GetValue<double>("discountprice") * rowData.GetValue<double>("qty")) != rowData.GetValue<double>("discounttotal"))
                    rowData["discountprice"] = Func.ToBillPrice(rowData.GetValue<double>("discounttotal") / rowData.GetValue<double>("qty"), nc.DecimalScale); 

                // taxprice comes from discountprice and the tax percentage here, not from
                // tax_total / qty as in the quantity handlers.
                rowData["taxprice"] = Func.ToTaxPrice((1 + rowData.GetValue<double>("tax") / 100) * rowData.GetValue<double>("discountprice"));
                nc = dGrid.FindColumn("taxprice") as NumberColumn;
                if (nc != null)
                    rowData["taxprice"] = Func.ToBillPrice(rowData.GetValue<double>("taxprice"), nc.DecimalScale);


                // For example, discounttotal 85 at tax 13 gives tax_total 96.05 and taxtotal
                // 11.05.
                rowData["tax_total"] = Func.ToTotal(rowData.GetValue<double>("discounttotal") * (1 + rowData.GetValue<double>("tax") / 100));

                rowData["taxtotal"] = rowData.GetValue<double>("tax_total") - rowData.GetValue<double>("discounttotal");
            }
            CheckRange(dGrid, n, oldData, rowData, e, sender as Column);
        }

        /// <summary>
        /// 处理了折扣后单价[折扣后]变更时的处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <param name="rowIndex">要处理的行号(传负数则使用已选中的行号)</param>
        /// <param name="mustClac">为真则强制进行重新计算</param>
        public static void GridDiscountPriceColumnChange(object sender, ColumnChangeEventArgs e, int rowIndex, bool mustCalc, IHashObject oldData)
        {
            NumberColumn nc;
            DataGrid dGrid = (sender as Column).OwningGrid;
            int n;
            if (rowIndex < 0)
                n = dGrid.SelectedRowIndex;
            else
                n = rowIndex;
            IHashObject rowData = dGrid.GetRowData(n);
            // A nonzero discounted price with zero qty is reverted by the validity check.
            if (!CheckInputValueValidity(dGrid, n, rowData, oldData, e, mustCalc))
                return;
            // A discounted price needs a base price to derive the discount from. When price is 0,
            // the edit is cancelled, the old value is put back, and a message names the price
            // column by its caption.
            if (Math.Abs(Func.ToTaxPrice(rowData.GetValue<double>("price"))) < 0.0000001)
            {
                if (e != null)
                {
                    e.Cancel = true;
                    rowData[e.Column.DataField] = e.OldValue;
                    e.Value = e.OldValue;
                }
                // The caption is read from the price column, so this message assumes the grid has
                // that column.
                MessageBox.Show(string.Format("请先录入{0}。", dGrid.FindColumn("price").Caption));
                return;
            }

            // The typed discountprice is passed through Func.ToBillPrice with its column's scale
            // before the discount is derived.
            nc = dGrid.FindColumn("discountprice") as NumberColumn;
            if (nc != null)
                rowData["discountprice"] = Func.ToBillPrice(rowData.GetValue<double>("discountprice"), nc.DecimalScale);
                if (Func.ToQty(rowData.GetValue<double>("discount")) == 0)
                    rowData["discount"] = 1;
            // discount is back-solved from the prices. For example, discountprice 40 over price 50
            // gives 0.8. CheckRange later rejects a result above 10 or below 0.
            if (Func.ToTaxPrice(rowData.GetValue<double>("price")) != 0)
                rowData["discount"] = Func.ToQty(rowData.GetValue<double>("discountprice") / rowData.GetValue<double>("price"));

            // taxprice is discountprice × (1 + tax/100). For example, 40 at tax 13 gives 45.2.
            rowData["taxprice"] = Func.ToTaxPrice((1 + rowData.GetValue<double>("tax") / 100) * rowData.GetValue<double>("discountprice"));
            nc = dGrid.FindColumn("taxprice") as NumberColumn;
            if (nc != null)
                rowData["taxprice"] = Func.ToBillPrice(rowData.GetValue<double>("taxprice"), nc.DecimalScale);

            // With zero qty, the totals are cleared and only the unit prices set above remain.
            if (Func.ToQty(rowData.GetValue<double>("qty")) == 0)
            {
                rowData["total"] = null;
                rowData["taxtotal"] = null;
                rowData["discounttotal"] = null;
                rowData["tax_total"] = null;
            }
            else
            {
                // discounttotal is qty × discountprice. total itself is left as it was, so total ×
                // discount may differ from it after rounding.
                rowData["discounttotal"] = Func.ToTotal(rowData.GetValue<double>("qty") * rowData.GetValue<double>("discountprice"));

                rowData["tax_total"] = Func.ToTotal(rowData.GetValue<double>("discounttotal") * (1 + rowData.GetValue<double>("tax") / 100));

                rowData["taxtotal"] = rowData.GetValue<double>("tax_total") - rowData.GetValue<double>("discounttotal");

                // taxprice is derived again as tax_total / qty when its column exists. This
                // replaces the value computed from the tax percentage.
                nc = dGrid.FindColumn("taxprice") as NumberColumn;
                if (nc != null)
                    rowData["taxprice"] = Func.ToBillPrice(rowData.GetValue<double>("tax_total") / Func.ToQty(rowData.GetValue<double>("qty")), nc.DecimalScale);
            }

            CheckRange(dGrid, n, oldData, rowData, e, sender as Column);
        }




        /// <summary>
        /// 合计金额[折扣后]变更时的处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <param name="rowIndex">要处理的行号(传负数则使用已选中的行号)</param>
        /// <param name="mustClac">为真则强制进行重新计算</param>
        public static void GridDiscountTotalColumnChange(object sender, ColumnChangeEventArgs e, int rowIndex, bool mustCalc, IHashObject oldData)
        {
            NumberColumn nc;
            DataGrid dGrid = (sender as Column).OwningGrid;
            int n;
            if (rowIndex < 0)
                n = dGrid.SelectedRowIndex;
            else
                n = rowIndex;
            IHashObject rowData = dGrid.GetRowData(n);
            // A nonzero discounted total with zero qty is reverted by the validity check.
            if (!CheckInputValueValidity(dGrid, n, rowData, oldData, e, mustCalc))
                return;
            // This uses the same guard as the discounted price handler: without a price, the edit
            // is cancelled and reverted, and the user is asked to enter the price first.
            if (Math.Abs(Func.ToTaxPrice(rowData.GetValue<double>("price"))) < 0.0000001)
            {
                if (e != null)
                {
                    e.Cancel = true;
                    rowData[e.Column.DataField] = e.OldValue;
                    e.Value = e.OldValue;
                }
                MessageBox.Show(string.Format("请先录入{0}。", dGrid.FindColumn("price").Caption));
                return;
            }
            if (Func.ToQty(rowData.GetValue<double>("discount")) == 0)
                rowData["discount"] = 1;
            // With zero qty, the typed discounttotal is cleared along with the other totals.
            if (Func.ToQty(rowData.GetValue<double>("qty")) == 0)
            {
                rowData["total"] = null;
                rowData["taxtotal"] = null;
                rowData["discounttotal"] = null;
                rowData["tax_total"] = null;
                rowData["discountprice"] = Func.ToTaxPrice(rowData.GetValue<double>("discount") * rowData.GetValue<double>("price"));
                nc = dGrid.FindColumn("discountprice") as NumberColumn;
                if (nc != null)
                    rowData["discountprice"] = Func.ToBillPrice(rowData.GetValue<double>("discountprice"), nc.DecimalScale);
                rowData["taxprice"] = Func.ToTaxPrice((1 + rowData.GetValue<double>("tax") / 100) * rowData.GetValue<double>("discountprice"));
                nc = dGrid.FindColumn("taxprice") as NumberColumn;
                if (nc != null)
                    rowData["taxprice"] = Func.ToBillPrice(rowData.GetValue<double>("taxprice"), nc.DecimalScale);
            }
            else
            {

                // discount is back-solved as discounttotal / total. For example, 90 / 100 = 0.9.
                // When total is 0, the current discount is kept.
                if (rowData.GetValue<double>("total") != 0)
                    rowData["discount"] = Func.ToQty(rowData.GetValue<double>("discounttotal") / rowData.GetValue<double>("total"));

                // For example, discountprice is discounttotal 90 / qty 3 = 30.
                rowData["discountprice"] = Func.ToTaxPrice(rowData.GetValue<double>("discounttotal") / rowData.GetValue<double>("qty"));
                nc = dGrid.FindColumn("discountprice") as NumberColumn;
                if (nc != null)
                    rowData["discountprice"] = Func.ToBillPrice(rowData.GetValue<double>("discountprice"), nc.DecimalScale);

                rowData["tax_total"] = Func.ToTotal(rowData.GetValue<double>("discounttotal") * (1 + rowData.GetValue<double>("tax") / 100));

                rowData["taxtotal"] = rowData.GetValue<double>("tax_total") - rowData.GetValue<double>("discounttotal");

                // For example, 90 at tax 13 gives tax_total 101.7, and taxprice is 101.7 / 3 =
                // 33.9.
                rowData["taxprice"] = Func.ToTaxPrice(rowData.GetValue<double>("tax_total") / rowData.GetValue<double>("qty"));
                nc = dGrid.FindColumn("taxprice") as NumberColumn;
                if (nc != null)
                    rowData["taxprice"] = Func.ToBillPrice(rowData.GetValue<double>("taxprice"), nc.DecimalScale);

            }

            CheckRange(dGrid, n, oldData, rowData, e, sender as Column);
        }

        /// <summary>
        /// 进项税率改变时的处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <param name="rowIndex">要处理的行号(传负数则使用已选中的行号)</param>
        /// <param name="mustClac">为真则强制进行重新计算</param>
        public static void GridTaxColumnChange(object sender, ColumnChangeEventArgs e, int rowIndex, bool mustCalc, IHashObject oldData)
        {
            NumberColumn nc;
            DataGrid dGrid = (sender as Column).OwningGrid;
            int n;
            if (rowIndex < 0)
                n = dGrid.SelectedRowIndex;
            else
                n = rowIndex;
            IHashObject rowData = dGrid.GetRowData(n);
            // The tax check accepts percentages from 0 to 100 inclusive. Anything outside that
            // range is reverted with a message.
            if (!CheckTaxInputValueValidity(dGrid, n, rowData, oldData, e, mustCalc))
                return;

            // This handler does not reset a zero discount to 1, so with zero qty and discount 0
            // the discountprice becomes 0.
            if (Func.ToQty(rowData.GetValue<double>("qty")) == 0)
            {
                rowData["total"] = null;
                rowData["taxtotal"] = null;
                rowData["discounttotal"] = null;
                rowData["tax_total"] = null;

                // With zero qty, only the unit prices are recalculated from discount, price and
                // the new tax.
                rowData["discountprice"] = Func.ToTaxPrice(rowData.GetValue<double>("discount") * rowData.GetValue<double>("price"));
                nc = dGrid.FindColumn("discountprice") as NumberColumn;
                if (nc != null)
                    rowData["discountprice"] = Func.ToBillPrice(rowData.GetValue<double>("discountprice"), nc.DecimalScale);
                rowData["taxprice"] = Func.ToTaxPrice((1 + rowData.GetValue<double>("tax") / 100) * rowData.GetValue<double>("discountprice"));
                nc = dGrid.FindColumn("taxprice") as NumberColumn;
                if (nc != null)
                    rowData["taxprice"] = Func.ToBillPrice(rowData.GetValue<double>("taxprice"), nc.DecimalScale);

            }
            else
            {
                // Changing the tax leaves discounttotal fixed. For example, 100 at tax 13 gives
                // tax_total 113 and taxtotal 13.
                rowData["tax_total"] = Func.ToTotal(rowData.GetValue<double>("discounttotal") * (1 + rowData.GetValue<double>("tax") / 100));

                rowData["taxtotal"] = rowData.GetValue<double>("tax_total") - rowData.GetValue<double>("discounttotal");
                
                // taxprice is tax_total / qty. For example, 113 / 4 = 28.25.
                rowData["taxprice"] = Func.ToTaxPrice(rowData.GetValue<double>("tax_total") / rowData.GetValue<double>("qty"));
                nc = dGrid.FindColumn("taxprice") as NumberColumn;
                if (nc != null)
                    rowData["taxprice"] = Func.ToBillPrice(rowData.GetValue<double>("taxprice"), nc.DecimalScale);
            }

            CheckRange(dGrid, n, oldData, rowData, e, sender as Column);
        }

        /// <summary>
        /// 含税金额变更时的处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <param name="rowIndex">要处理的行号(传负数则使用已选中的行号)</param>
        /// <param name="mustClac">为真则强制进行重新计算</param>
        public static void GridTaxTotalColumnChange(object sender, ColumnChangeEventArgs e, int rowIndex, bool mustCalc, IHashObject oldData)
        {
            NumberColumn nc = new NumberColumn();
            DataGrid dGrid = (sender as Column).OwningGrid;
            int n;
            if (rowIndex < 0)
                n = dGrid.SelectedRowIndex;
            else
                n = rowIndex;
            IHashObject rowData = dGrid.GetRowData(n);
            // taxtotal here is the tax amount, not the taxed total. A nonzero amount typed while
            // qty is zero is reverted.
            if (!CheckInputValueValidity(dGrid, n, rowData, oldData, e, mustCalc))
                return;
            if (Func.ToQty(rowData.GetValue<double>("discount")) == 0)
                rowData["discount"] = 1;
            // With zero qty, the typed amount is cleared and only the unit prices are rebuilt.
            if (Func.ToQty(rowData.GetValue<double>("qty")) == 0)
            {
                rowData["total"] = null;
                rowData["taxtotal"] = null;
                rowData["discounttotal"] = null;
                rowData["tax_total"] = null;
                rowData["discountprice"] = Func.ToTaxPrice(rowData.GetValue<double>("discount") * rowData.GetValue<double>("price"));
                nc = dGrid.FindColumn("discountprice") as NumberColumn;
                if (nc != null)
                    rowData["discountprice"] = Func.ToBillPrice(rowData.GetValue<double>("discountprice"), nc.DecimalScale);
                rowData["taxprice"] = Func.ToTaxPrice((1 + rowData.GetValue<double>("tax") / 100) * rowData.GetValue<double>("discountprice"));
                nc = dGrid.FindColumn("taxprice") as NumberColumn;
                if (nc != null)
                    rowData["taxprice"] = Func.ToBillPrice(rowData.GetValue<double>("taxprice"), nc.DecimalScale);
            }
            else
            {

                // The tax rate is back-solved from the amount. For example, taxtotal 13 on
                // discounttotal 100 gives tax 13. A rate outside 0 to 100 is caught by CheckRange,
                // which restores the snapshot.
                if (rowData.GetValue<double>("discounttotal") != 0)
                    rowData["tax"] = Func.ToTotal(rowData.GetValue<double>("taxtotal") * 100 / rowData.GetValue<double>("discounttotal"));

                // tax_total is discounttotal + taxtotal. For example, 100 + 13 = 113.
                rowData["tax_total"] = Func.ToTotal(rowData.GetValue<double>("discounttotal") + rowData.GetValue<double>("taxtotal"));

                // taxprice is tax_total / qty. discountprice and price are not changed by a tax
                // amount edit.
                rowData["taxprice"] = Func.ToTaxPrice(rowData.GetValue<double>("tax_total") / rowData.GetValue<double>("qty"));
                nc = dGrid.FindColumn("taxprice") as NumberColumn;
                if (nc != null)
                    rowData["taxprice"] = Func.ToBillPrice(rowData.GetValue<double>("taxprice"), nc.DecimalScale);

            }

            CheckRange(dGrid, n, oldData, rowData, e, sender as Column);
        }

        /// <summary>
        /// 处理了折扣且是处理含税后的单价计算
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <param name="rowIndex">要处理的行号(传负数则使用已选中的行号)</param>
        /// <param name="mustClac">为真则强制进行重新计算</param>
        public static void GridTaxPriceColumnChange(object sender, ColumnChangeEventArgs e, int rowIndex, bool mustCalc, IHashObject oldData)
        {
            NumberColumn nc = new NumberColumn();
            DataGrid dGrid = (sender as Column).OwningGrid;
            int n;
            if (rowIndex < 0)
                n = dGrid.SelectedRowIndex;
            else
                n = rowIndex;
            IHashObject rowData = dGrid.GetRowData(n);
            // A nonzero taxed price with zero qty is reverted by the validity check.
            if (!CheckInputValueValidity(dGrid, n, rowData, oldData, e, mustCalc))
                return;
            
            // The typed taxprice is passed through Func.ToBillPrice with its column's scale before
            // the untaxed prices are derived from it.
            nc = dGrid.FindColumn("taxprice") as NumberColumn;
            if (nc != null)
                rowData["taxprice"] = Func.ToBillPrice(rowData.GetValue<double>("taxprice"), nc.DecimalScale);
            if (Func.ToQty(rowData.GetValue<double>("discount")) == 0)
                rowData["discount"] = 1;
            // The zero-qty and nonzero-qty branches derive discountprice and price the same way.
            // The nonzero branch also rebuilds the totals.
            if (Func.ToQty(rowData.GetValue<double>("qty")) == 0)
            {
                rowData["total"] = null;
                rowData["taxtotal"] = null;
                rowData["discounttotal"] = null;
                rowData["tax_total"] = null;
                // The tax is removed from the typed price. For example, 113 at tax 13 gives
                // discountprice 100.
                rowData["discountprice"] = Func.ToTaxPrice(rowData.GetValue<double>("taxprice") / (1 + rowData.GetValue<double>("tax") / 100));

                nc = dGrid.FindColumn("discountprice") as NumberColumn;
                if (nc != null)
                    rowData["discountprice"] = Func.ToBillPrice(rowData.GetValue<double>("discountprice"), nc.DecimalScale);

                // The discount is removed. For example, 100 / 0.8 gives price 125. The discount
                // was reset from 0 to 1 above, so this never divides by zero.
                rowData["price"] = Func.ToTaxPrice(rowData.GetValue<double>("discountprice") / rowData.GetValue<double>("discount"));
                nc = dGrid.FindColumn("price") as NumberColumn;
                if (nc != null)
                    rowData["price"] = Func.ToBillPrice(rowData.GetValue<double>("price"), nc.DecimalScale);
            }
            else
            {
                // This is the same back-calculation as in the zero-qty branch: taxprice / (1 +
                // tax/100).
                rowData["discountprice"] = Func.ToTaxPrice(rowData.GetValue<double>("taxprice") / (1 + rowData.GetValue<double>("tax") / 100));

                nc = dGrid.FindColumn("discountprice") as NumberColumn;
                if (nc != null)
                    rowData["discountprice"] = Func.ToBillPrice(rowData.GetValue<double>("discountprice"), nc.DecimalScale);

                rowData["price"] = Func.ToTaxPrice(rowData.GetValue<double>("discountprice") / rowData.GetValue<double>("discount"));
                nc = dGrid.FindColumn("price") as NumberColumn;
                if (nc != null)
                    rowData["price"] = Func.ToBillPrice(rowData.GetValue<double>("price"), nc.DecimalScale);

                // total, discounttotal and tax_total are each built from qty and their own unit
                // price, not chained from one another as in the other handlers.
                rowData["total"] = Func.ToTotal(rowData.GetValue<double>("qty") * rowData.GetValue<double>("price"));

                rowData["discounttotal"] = Func.ToTotal(rowData.GetValue<double>("qty") * rowData.GetValue<double>("discountprice"));

                // tax_total comes from the typed taxprice. For example, qty 2 × 113 = 226.
                rowData["tax_total"] = Func.ToTotal(rowData.GetValue<double>("qty") * rowData.GetValue<double>("taxprice"));

                // taxtotal is the difference. For example, 226 - 200 = 26, and it is passed
                // through Func.ToTotal in this handler only.
                rowData["taxtotal"] = Func.ToTotal(rowData.GetValue<double>("tax_total") - rowData.GetValue<double>("discounttotal"));

            }

            CheckRange(dGrid, n, oldData, rowData, e, sender as Column);
        }
        /// <summary>
        /// 处理了折扣且处理含税金额后的处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <param name="rowIndex">要处理的行号(传负数则使用已选中的行号)</param>
        /// <param name="mustClac">为真则强制进行重新计算</param>
        public static void GridHaveTaxTotalColumnChange(object sender, ColumnChangeEventArgs e, int rowIndex, bool mustCalc, IHashObject oldData)
        {
            NumberColumn nc;
            DataGrid dGrid = (sender as Column).OwningGrid;
            int n;
            if (rowIndex < 0)
                n = dGrid.SelectedRowIndex;
            else
                n = rowIndex;
            IHashObject rowData = dGrid.GetRowData(n);
            // tax_total here is the total including tax. A nonzero value typed while qty is zero
            // is reverted.
            if (!CheckInputValueValidity(dGrid, n, rowData, oldData, e, mustCalc))
                return;
            if (Func.ToQty(rowData.GetValue<double>("discount")) == 0)
                rowData["discount"] = 1;
            // With zero qty, the typed total is cleared and only the unit prices are rebuilt from
            // discount and price.
            if (Func.ToQty(rowData.GetValue<double>("qty")) == 0)
            {
                rowData["total"] = null;
                rowData["taxtotal"] = null;
                rowData["discounttotal"] = null;
                rowData["tax_total"] = null;
                rowData["discountprice"] = Func.ToTaxPrice(rowData.GetValue<double>("discount") * rowData.GetValue<double>("price"));

                nc = dGrid.FindColumn("discountprice") as NumberColumn;
                if (nc != null)
                    rowData["discountprice"] = Func.ToBillPrice(rowData.GetValue<double>("discountprice"), nc.DecimalScale);

                rowData["taxprice"] = Func.ToTaxPrice((1 + rowData.GetValue<double>("tax") / 100) * rowData.GetValue<double>("discountprice"));
                nc = dGrid.FindColumn("taxprice") as NumberColumn;
                if (nc != null)
                    rowData["taxprice"] = Func.ToBillPrice(rowData.GetValue<double>("taxprice"), nc.DecimalScale);
            }
            else
            {
                // The tax share of a taxed total is tax_total × r / (1 + r), where r = tax/100.
                // For example, 113 at tax 13 gives taxtotal 13.
                rowData["taxtotal"] = Func.ToTotal(rowData.GetValue<double>("tax_total") * (rowData.GetValue<double>("tax") / 100) / (1 + rowData.GetValue<double>("tax") / 100));
                //折扣后金额
                rowData["discounttotal"] = Func.ToTotal(rowData.GetValue<double>("tax_total") - rowData.GetValue<double>("taxtotal"));

                // The untaxed total is discounttotal / discount. For example, discounttotal 100
                // with discount 0.8 gives total 125.
                rowData["total"] = Func.ToTotal(rowData.GetValue<double>("discounttotal") / rowData.GetValue<double>("discount"));
                // Each unit price is its total divided by qty. For example, with qty 5, taxprice
                // is 22.6, discountprice is 20 and price is 25.
                rowData["taxprice"] = Func.ToTaxPrice(rowData.GetValue<double>("tax_total") / rowData.GetValue<double>("qty"));
                nc = dGrid.FindColumn("taxprice") as NumberColumn;
                if (nc != null)
                    rowData["taxprice"] = Func.ToBillPrice(rowData.GetValue<double>("taxprice"), nc.DecimalScale);

                rowData["discountprice"] = Func.ToTaxPrice(rowData.GetValue<double>("discounttotal") / rowData.GetValue<double>("qty"));

                nc = dGrid.FindColumn("discountprice") as NumberColumn;
                if (nc != null)
                    rowData["discountprice"] = Func.ToBillPrice(rowData.GetValue<double>("discountprice"), nc.DecimalScale);

                // price is derived last, from total, so it agrees with the untaxed total and the
                // kept discount.
                rowData["price"] = Func.ToTaxPrice(rowData.GetValue<double>("total") / rowData.GetValue<double>("qty"));
                nc = dGrid.FindColumn("price") as NumberColumn;
                if (nc != null)
                    rowData["price"] = Func.ToBillPrice(rowData.GetValue<double>("price"), nc.DecimalScale);
            }

            CheckRange(dGrid, n, oldData, rowData, e, sender as Column);
        }

        /// <summary>
        /// 检测输入的数量值的有效性
        /// </summary>
        /// <param name="data"></param>
        /// <param name="oldData"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        static bool CheckQtyInputValueValidity(DataGrid grid, int row, IHashObject data, IHashObject oldData, ColumnChangeEventArgs e, bool mustCalc)
        {
            // A missing row always fails the check, so the handler does nothing.
            if (data == null)
                return false;

            // With no event args, every check is skipped and the function returns true, so the
            // caller recalculates anyway.
            if (e != null)
            {
                // The values are compared as numbers, so an edit that leaves the value numerically
                // unchanged stops the handler unless mustCalc forces it on.
                if (!mustCalc && AppUtils.ToDouble(e.Value) == AppUtils.ToDouble(e.OldValue))
                    return false;

                // Quantities are limited to an absolute value of 1e8. An over-range value is
                // cancelled, written back into the row and into e.Value, and reported with a
                // message.
                if (Math.Abs(AppUtils.ToDouble(e.Value)) > 1e8)
                {
                    e.Cancel = true;
                    data[e.Column.DataField] = e.OldValue;
                    e.Value = e.OldValue;
                    MessageBox.Show("超过允许的值，系统自动还原为修改前的值。");
                    return false;
                }
                // The old value is recorded in the snapshot, so CheckRange restores the pre-edit
                // quantity even when the caller's oldData did not already hold it.
                oldData[e.Column.DataField] = e.OldValue;
            }
            return true;
        }

        /// <summary>
        /// 检测输入的折扣值的有效性
        /// </summary>
        /// <param name="data"></param>
        /// <param name="oldData"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        static bool CheckDiscountInputValueValidity(DataGrid grid, int row, IHashObject data, IHashObject oldData, ColumnChangeEventArgs e, bool mustCalc)
        {
            // This check is the same as the quantity check except for the allowed range.
            if (data == null)
                return false;

            if (e != null)
            {
                if (!mustCalc && AppUtils.ToDouble(e.Value) == AppUtils.ToDouble(e.OldValue))
                    return false;

                // A discount is a factor, limited to 0 through 10 inclusive. For example, 1.2 is
                // accepted and 12 is reverted.
                if (AppUtils.ToDouble(e.Value) > 10 || AppUtils.ToDouble(e.Value) < 0)
                {
                    e.Cancel = true;
                    data[e.Column.DataField] = e.OldValue;
                    e.Value = e.OldValue;
                    MessageBox.Show("超过允许的值，系统自动还原为修改前的值。");
                    return false;
                }
                // The old discount is recorded so a later restore by CheckRange brings it back.
                oldData[e.Column.DataField] = e.OldValue;
            }
            return true;
        }

        /// <summary>
        /// 检测输入的税值的有效性
        /// </summary>
        /// <param name="data"></param>
        /// <param name="oldData"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        static bool CheckTaxInputValueValidity(DataGrid grid, int row, IHashObject data, IHashObject oldData, ColumnChangeEventArgs e, bool mustCalc)
        {
            // This check is the same as the discount check but for tax percentages.
            if (data == null)
                return false;

            if (e != null)
            {
                if (!mustCalc && AppUtils.ToDouble(e.Value) == AppUtils.ToDouble(e.OldValue))
                    return false;

                // The tax is a percentage from 0 to 100. For example, 13 is accepted and 130 is
                // reverted.
                if (AppUtils.ToDouble(e.Value) > 100 || AppUtils.ToDouble(e.Value) < 0)
                {
                    e.Cancel = true;
                    data[e.Column.DataField] = e.OldValue;
                    e.Value = e.OldValue;
                    MessageBox.Show("超过允许的值，系统自动还原为修改前的值。");
                    return false;
                }
                oldData[e.Column.DataField] = e.OldValue;
            }
            return true;
        }

        /// <summary>
        /// 检测输入的数值的有效性
        /// </summary>
        /// <param name="data"></param>
        /// <param name="oldData"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        static bool CheckInputValueValidity(DataGrid grid, int row, IHashObject data, IHashObject oldData, ColumnChangeEventArgs e, bool mustCalc)
        {
            // This is the check used by the price, total, tax amount and cost handlers.
            if (data == null)
                return false;

            if (e != null)
            {
                // Numerically unchanged values stop the handler unless mustCalc is set.
                if (!mustCalc && AppUtils.ToDouble(e.Value) == AppUtils.ToDouble(e.OldValue))
                    return false;

                // While qty is effectively zero, only a zero value may be entered here. For
                // example, typing price 5 on a row with no quantity is cancelled and reverted
                // without a message.
                if (!mustCalc && Math.Abs(Func.ToQty(data.GetValue<double>("qty"))) <= 0.0000001 && Func.ToTaxPrice(e.Value) != 0)
                {
                    e.Cancel = true;
                    data[e.Column.DataField] = e.OldValue;
                    e.Value = e.OldValue;
                    // If the rejected row is not the selected one, it is selected and the edited
                    // column is focused, which leads the user to the row that needs a quantity.
                    if (grid.SelectedRowIndex != row)
                    {
                        grid.SelectedRowIndex = row;
                        grid.FocusSelectedRowColumn(e.Column.DataField);
                    }
                    return false;
                }

                // Amounts are limited to an absolute value of 1e8, the same bound as quantities.
                if (Math.Abs(AppUtils.ToDouble(e.Value)) > 1e8)
                {
                    data[e.Column.DataField] = e.OldValue;
                    e.Value = e.OldValue;
                    e.Cancel = true;
                    MessageBox.Show("超过允许的值，系统自动还原为修改前的值。");
                    return false;
                }

                // The old value is stored in the snapshot only after all checks pass.
                oldData[e.Column.DataField] = e.OldValue;
            }
            return true;
        }

        /// <summary>
        /// 检测运算结果的数值范围
        /// </summary>
        /// <param name="data"></param>
        /// <param name="oldData"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        static void CheckRange(DataGrid grid, int rowIndex, IHashObject oldData, IHashObject newData, ColumnChangeEventArgs e, Column sender, bool abort = false)
        {
            // The results are checked in a fixed order: total, tax_total, discount, tax, qtyother,
            // costtotal. The first failure whose column exists in the grid restores the snapshot
            // and ends the method. A failing value whose column is absent is ignored.
            Column tcol = new Column();
            string recol = "";
            // The limits match the input checks: 1e8 for amounts and quantities, 0 to 10 for
            // discount and 0 to 100 for tax.
            if (Math.Abs(Func.ToTotal(newData.GetValue<double>("total"))) > 1e8)//合计金额[未税]
            {
                tcol = grid.FindColumn("total");
                // The restore happens only when the grid shows the column, so the message can name
                // it by its caption.
                if (tcol != null)
                {
                    if (e != null)
                        e.Cancel = true;
                    recol = tcol.Caption;
                    // The snapshot taken before the edit, with the edited field set back to its
                    // old value, is written over the row. This undoes every field the handler
                    // changed.
                    grid.ModifyRowData(rowIndex, oldData, true);
                    // Only the unit handler passes abort as true. It gets CommonFunc.ThrowErrorMsg
                    // instead of a message box.
                    if (abort)
                        CommonFunc.ThrowErrorMsg(string.Format("运算结果{0}列超过允许的值，系统自动还原为修改前的值。", recol));
                    else
                        MessageBox.Show(string.Format("运算结果{0}列超过允许的值，系统自动还原为修改前的值。", recol));
                    return;
                }
            }
            // tax_total can exceed 1e8 even when total does not, for example when the tax
            // percentage is high.
            if (Math.Abs(Func.ToTotal(newData.GetValue<double>("tax_total"))) > 1e8)
            {
                tcol = grid.FindColumn("tax_total");
                if (tcol != null)
                {
                    if (e != null)
                        e.Cancel = true;
                    recol = tcol.Caption;
                    grid.ModifyRowData(rowIndex, oldData, true);
                    if (abort)
                        CommonFunc.ThrowErrorMsg(string.Format("运算结果{0}列超过允许的值，系统自动还原为修改前的值。", recol));
                    else
                        MessageBox.Show(string.Format("运算结果{0}列超过允许的值，系统自动还原为修改前的值。", recol));
                    return;
                }
            }
            // The discount can come out of range from a back-calculation. For example, a
            // discountprice of 600 over price 50 gives 12, which is reverted.
            if (Math.Abs(Func.ToQty(newData.GetValue<double>("discount"))) > 10 || Func.ToQty(newData.GetValue<double>("discount")) < 0)
            {
                tcol = grid.FindColumn("discount");
                if (tcol != null)
                {
                    if (e != null)
                        e.Cancel = true;
                    recol = tcol.Caption;
                    grid.ModifyRowData(rowIndex, oldData, true);
                    if (abort)
                        CommonFunc.ThrowErrorMsg(string.Format("运算结果{0}列超过允许的值，系统自动还原为修改前的值。", recol));
                    else
                        MessageBox.Show(string.Format("运算结果{0}列超过允许的值，系统自动还原为修改前的值。", recol));
                    return;
                }
            }
            // The tax can come out of range from a tax amount edit. For example, taxtotal 150 on
            // discounttotal 100 gives 150 percent, which is reverted.
            if (Math.Abs(Func.ToTotal(newData.GetValue<double>("tax"))) > 100 || Func.ToTotal(newData.GetValue<double>("tax")) < 0)
            {
                tcol = grid.FindColumn("tax");
                if (tcol != null)
                {
                    if (e != null)
                        e.Cancel = true;
                    recol = tcol.Caption;
                    grid.ModifyRowData(rowIndex, oldData, true);
                    if (abort)
                        CommonFunc.ThrowErrorMsg(string.Format("运算结果{0}列超过允许的值，系统自动还原为修改前的值。", recol));
                    else
                        MessageBox.Show(string.Format("运算结果{0}列超过允许的值，系统自动还原为修改前的值。", recol));
                    return;
                }
            }
            // qtyother is range-checked here although its own handler never calls CheckRange.
            if (Math.Abs(Func.ToQty(newData.GetValue<double>("qtyother"))) > 1e8)
            {
                tcol = grid.FindColumn("qtyother");
                if (tcol != null)
                {
                    if (e != null)
                        e.Cancel = true;
                    recol = tcol.Caption;
                    grid.ModifyRowData(rowIndex, oldData, true);
                    if (abort)
                        CommonFunc.ThrowErrorMsg(string.Format("运算结果{0}列超过允许的值，系统自动还原为修改前的值。", recol));
                    else
                        MessageBox.Show(string.Format("运算结果{0}列超过允许的值，系统自动还原为修改前的值。", recol));
                    return;
                }
            }
            // costtotal grows from qty edits and cost edits, so it gets its own limit.
            if (Math.Abs(Func.ToTotal(newData.GetValue<double>("costtotal"))) > 1e8)
            {
                tcol = grid.FindColumn("costtotal");
                if (tcol != null)
                {
                    if (e != null)
                        e.Cancel = true;
                    recol = tcol.Caption;
                    grid.ModifyRowData(rowIndex, oldData, true);
                    if (abort)
                        CommonFunc.ThrowErrorMsg(string.Format("运算结果{0}列超过允许的值，系统自动还原为修改前的值。", recol));
                    else
                        MessageBox.Show(string.Format("运算结果{0}列超过允许的值，系统自动还原为修改前的值。", recol));
                    return;
                }
            }
            // The new row is written only after every check has passed. The early returns above
            // make sure DealDiscountAndTaxrate never sees a rejected row.
            grid.ModifyRowData(rowIndex, newData, true);
            // The edited column is passed on so the mirroring step knows which values were typed
            // and which should follow.
            DealDiscountAndTaxrate(sender, rowIndex);
        }

        /// <summary>
        /// 处理折扣和税率相关的单价和合计金额
        /// </summary>
        /// <param name="column"></param>
        /// <param name="row"></param>
        protected static void DealDiscountAndTaxrate(Column column, int row)
        {
            // The row is looked up from the grid again, after ModifyRowData wrote it, so the
            // mirroring works on the stored row.
            DataGrid grid = column.OwningGrid;
            if (row < 0)
                row = grid.SelectedRowIndex;
            IHashObject rowdata = grid.GetRowData(row);
            if (rowdata == null)
                return;

            // The row is written a second time only if one of the branches below changes it.
            bool bModifyRow = false;
            // When the tax is 0 (a missing tax counts as 0) and the discount is 1 (a missing
            // discount counts as 1), price, discountprice and taxprice must all be equal, and so
            // must the three totals. The column the user edited supplies the value the others
            // copy.
            if (grid.FindColumn("taxprice", false) != null && rowdata.GetValue<double>("tax", 0) == 0
                && grid.FindColumn("discountprice", false) != null && rowdata.GetValue<double>("discount", 1) == 1)
            {
                bModifyRow = true;
                // For example, with tax 0 and discount 1, editing taxprice to 8 sets discountprice
                // and price to 8, and copies tax_total into discounttotal and total.
                if (column.DataField == "taxprice" || column.DataField == "taxtotal" || column.DataField == "tax_total")
                {
                    //处理折扣后单价及折扣后合计
                    rowdata["discountprice"] = rowdata.GetValue<double>("taxprice");
                    rowdata["discounttotal"] = rowdata.GetValue<double>("tax_total");
                    //处理售价及合计金额
                    rowdata["price"] = rowdata.GetValue<double>("taxprice");
                    rowdata["total"] = rowdata.GetValue<double>("tax_total");
                }
                else if (column.DataField == "discountprice" || column.DataField == "discounttotal")
                {
                    //处理含税单价及含税合计
                    rowdata["taxprice"] = rowdata.GetValue<double>("discountprice");
                    // A discounted-side edit copies discountprice and discounttotal into both the
                    // taxed columns and the base price and total.
                    rowdata["tax_total"] = rowdata.GetValue<double>("discounttotal");
                    //处理售价及合计金额
                    rowdata["price"] = rowdata.GetValue<double>("discountprice");
                    rowdata["total"] = rowdata.GetValue<double>("discounttotal");
                }
                else
                {
                    //处理含税单价及含税合计
                    rowdata["taxprice"] = rowdata.GetValue<double>("price");
                    // Any other edited column, such as qty or price, makes price and total the
                    // source for the taxed and discounted columns.
                    rowdata["tax_total"] = rowdata.GetValue<double>("total");
                    //处理折扣后单价及折扣后合计
                    rowdata["discountprice"] = rowdata.GetValue<double>("price");
                    rowdata["discounttotal"] = rowdata.GetValue<double>("total");
                }
            }
            else if (grid.FindColumn("taxprice", false) != null && rowdata.GetValue<double>("tax", 0) == 0)
            {
                // With only the tax at 0 and a taxprice column present, the taxed and discounted
                // values must match. Taxed-column edits flow down, and every other edit flows up.
                bModifyRow = true;
                // For example, with tax 0, editing tax_total to 50 copies 50 into discounttotal,
                // and taxprice into discountprice.
                if (column.DataField == "taxprice" || column.DataField == "taxtotal" || column.DataField == "tax_total")
                {
                    //处理折扣后单价及折扣后合计
                    rowdata["discountprice"] = rowdata.GetValue<double>("taxprice");
                    rowdata["discounttotal"] = rowdata.GetValue<double>("tax_total");
                }
                else
                {
                    //处理含税单价及含税合计
                    rowdata["taxprice"] = rowdata.GetValue<double>("discountprice");
                    rowdata["tax_total"] = rowdata.GetValue<double>("discounttotal");
                }
            }
            else if (grid.FindColumn("discountprice", false) != null && rowdata.GetValue<double>("discount", 1) == 1)
            {
                // With only the discount at 1 and a discountprice column present, the discounted
                // and base values must match.
                bModifyRow = true;
                // A discounted-side edit copies into price and total. Every other edit copies
                // price and total into the discounted columns.
                if (column.DataField == "discountprice" || column.DataField == "discounttotal")
                {
                    rowdata["price"] = rowdata.GetValue<double>("discountprice");
                    rowdata["total"] = rowdata.GetValue<double>("discounttotal");
                }
                else
                {
                    rowdata["discountprice"] = rowdata.GetValue<double>("price");
                    rowdata["discounttotal"] = rowdata.GetValue<double>("total");
                }
            }
            // The row is written back only when a branch applied, so rows with a real tax and
            // discount cause no second update.
            if (bModifyRow)
                grid.ModifyRowData(row, rowdata, true);
        }

        /// <summary>
        /// Recalculates the cost total for a cost price edit. A nonzero cost price with zero qty is
        /// reverted by CheckInputValueValidity.
        /// </summary>
        public static void GridCostPriceColumnChange(object sender, ColumnChangeEventArgs e, int rowIndex, bool mustCalc, IHashObject oldData)
        {
            DataGrid dGrid = (sender as Column).OwningGrid;
            int n;
            if (rowIndex < 0)
                n = dGrid.SelectedRowIndex;
            else
                n = rowIndex;
            IHashObject rowData = dGrid.GetRowData(n);
            if (!CheckInputValueValidity(dGrid, n, rowData, oldData, e, mustCalc))
                return;
            // costtotal is costprice × qty. For example, 2.5 × 8 = 20. Nothing else in the row
            // changes.
            rowData["costtotal"] = Func.ToTotal(rowData.GetValue<double>("costprice") * rowData.GetValue<double>("qty"));
            CheckRange(dGrid, n, oldData, rowData, e, sender as Column);
        }
        /// <summary>
        /// Back-solves the unit cost from an edited cost total.
        /// </summary>
        public static void GridCostTotalColumnChange(object sender, ColumnChangeEventArgs e, int rowIndex, bool mustCalc, IHashObject oldData)
        {
            NumberColumn nc;
            DataGrid dGrid = (sender as Column).OwningGrid;
            int n;
            if (rowIndex < 0)
                n = dGrid.SelectedRowIndex;
            else
                n = rowIndex;
            IHashObject rowData = dGrid.GetRowData(n);
            if (!CheckInputValueValidity(dGrid, n, rowData, oldData, e, mustCalc))
                return;
            // A zero qty gives costprice 0. A nonzero costtotal with zero qty is already reverted
            // by the validity check unless mustCalc is set.
            if (rowData.GetValue<double>("qty") == 0)
                rowData["costprice"] = 0;
            else
            {
                // costprice is costtotal / qty, for example 20 / 8 = 2.5, passed through
                // Func.ToBillPrice with the costprice column's scale. When that column is absent,
                // costprice is left unchanged.
                nc = dGrid.FindColumn("costprice") as NumberColumn;
                if (nc != null)
                    rowData["costprice"] = Func.ToBillPrice(rowData.GetValue<double>("costtotal") / rowData.GetValue<double>("qty"), nc.DecimalScale);
            }
            CheckRange(dGrid, n, oldData, rowData, e, sender as Column);
        }
    }
}
