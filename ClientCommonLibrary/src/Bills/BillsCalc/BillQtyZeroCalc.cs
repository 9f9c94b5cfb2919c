/*
 * Recalculates one row of a bill detail grid after a cell changes, so that quantity, unit,
 * discount, tax rate, unit prices and amounts stay consistent, including rows that carry amounts
 * but no quantity. CalcBillRow and GridColumnChange route by the column's DataField; quantity-type
 * fields go to handlers in BillCalc, and the rest go to handlers here. Each handler finds the row,
 * validates the edited value, rewrites dependent fields in the row's hash object and usually ends
 * in CheckRange. CheckRange either rolls the grid row back to the oldData snapshot or writes the
 * new data and calls BillCalc.DealDiscountAndTaxrate. Unit changes go through InternalSetUnit,
 * which ResetUnit also drives with the marker unit -1.
 */
using System;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using ClientCommonLibrary.Common;

namespace ClientCommonLibrary.Bills.BillsCalc
{    
    /// <summary>
    /// Static calculation routines for bill grid rows. Calls without a qualifier reach the handlers
    /// defined here, while the quantity handlers are called explicitly through BillCalc. Every
    /// handler takes the same arguments: a sender that must be a Column, the change event (which
    /// may be null), a row index where a negative value selects the grid's current row, a mustCalc
    /// flag, and an oldData snapshot that CheckRange restores on failure.
    /// </summary>
    public class BillQtyZeroCalc : BillCalc
    {
        #region Grid RowData Calc 明细网格行数据运算

        /// <summary>
        /// Recalculates a row for a given column without a grid event. The column is passed as the
        /// sender so each handler can reach the grid through its OwningGrid. mustCalc is always
        /// false here, so when e is non-null, an edit whose numeric value did not change is skipped
        /// by validation. A DataField not listed in the switch does nothing. The caller's oldData
        /// is used as the rollback snapshot, and validation writes e.OldValue into it.
        /// </summary>
        public static void CalcBillRow(int nRow, Column column, ColumnChangeEventArgs e, IHashObject oldData)
        {
            // The keys are grid DataField names; qty, qtyother, fzqty, baseqty and fzqty2 go to
            // the base-class quantity handlers, and the price, amount, discount, tax and unit
            // fields go to this class.
            switch (column.DataField)
            {
                case "qty":
                    BillCalc.GridQtyColumnChange(column, e, nRow, false, oldData);
                    break;
                case "qtyother":
                    BillCalc.GridQtyOtherColumnChange(column, e, nRow, false, oldData);
                    break;
                case "discount":
                    GridDiscountColumnChange(column, e, nRow, false, oldData);
                    break;
                case "price":
                    GridPriceColumnChange(column, e, nRow, false, oldData);
                    break;
                case "discountprice":
                    GridDiscountPriceColumnChange(column, e, nRow, false, oldData);
                    break;
                case "total":
                    GridTotalColumnChange(column, e, nRow, false, oldData);
                    break;
                case "discounttotal":
                    GridDiscountTotalColumnChange(column, e, nRow, false, oldData);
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
                    BillCalc.GridFZQty1ColumnChange(column, e, nRow, false, oldData);
                    break;
                case "tax":
                    GridTaxColumnChange(column, e, nRow, false, oldData);
                    break;
                case "baseqty":
                    BillCalc.GridBaseQtyColumnChange(column, e, nRow, false, oldData);
                    break;
                case "fzqty2":
                    BillCalc.GridFZQty2ColumnChange(column, e, nRow, false, oldData);
                    break;
                // The unit handler reads the previous unit from oldData, so the snapshot must
                // already hold the unit as it was before the change.
                case "unit":
                    GridUnitColumnChange(column, e, nRow, false, oldData);
                    break;
            }
        }

        /// <summary>
        /// Grid event entry point. It builds its own rollback snapshot and then dispatches exactly
        /// as CalcBillRow does, except that the event sender is passed on, and the handlers cast it
        /// to Column.
        /// </summary>
        public static void GridColumnChange(Object sender, ColumnChangeEventArgs e)
        {
            // The clone is taken before any handler mutates the row, so CheckRange can put the
            // whole row back; when the event carries no row data, nothing is recalculated.
            IHashObject oldData = e.RowData == null ? null : (e.RowData as IHashObject).Clone();
            if (oldData == null)
                return;
            // The cloned row already holds the edited value, so the edited field is set back to
            // e.OldValue; a rollback then also undoes the user's own edit, and
            // GridUnitColumnChange can read the previous unit from the snapshot.
            oldData[e.Column.DataField] = e.OldValue;
            switch (e.Column.DataField)
            {
                case "qty":
                    BillCalc.GridQtyColumnChange(sender, e, e.RowIndex, false, oldData);
                    break;
                case "qtyother":
                    BillCalc.GridQtyOtherColumnChange(sender, e, e.RowIndex, false, oldData);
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
                    BillCalc.GridFZQty1ColumnChange(sender, e, e.RowIndex, false, oldData);
                    break;	
                case "tax":
                    GridTaxColumnChange(sender, e, e.RowIndex, false, oldData);
                    break;	
                case "baseqty":
                    BillCalc.GridBaseQtyColumnChange(sender, e, e.RowIndex, false, oldData);
                    break;
                case "fzqty2":
                    BillCalc.GridFZQty2ColumnChange(sender, e, e.RowIndex, false, oldData);
                    break;
                case "unit":
                    GridUnitColumnChange(sender, e, e.RowIndex, false, oldData);
                    break;
            }
        }

        /// <summary>
        /// Handles an edited unit price. It rounds price to the price column's scale, turns a zero
        /// discount into 1, and derives discountprice = discount × price and taxprice =
        /// discountprice × (1 + tax/100). When quantity is nonzero, the amounts are rebuilt from
        /// quantity and the prices are re-derived from those rounded amounts. For example, qty 3,
        /// price 10, discount 0.9 and tax 13 give total 30, discounttotal 27, tax_total 30.51,
        /// taxtotal 3.51, discountprice 9 and taxprice 10.17.
        /// </summary>
        public static void GridPriceColumnChange(Object sender, ColumnChangeEventArgs e, int rowIndex, bool mustCalc, IHashObject oldData)
        {
            NumberColumn numberColumn = new NumberColumn();
            // The sender must be a Column that belongs to a grid, because every later lookup goes
            // through this grid.
            DataGrid grid = (sender as Column).OwningGrid;
            int row = 0;
            // A negative row index means the caller did not know the row, so the grid's selected
            // row is used.
            if (rowIndex < 0)
                row = grid.SelectedRowIndex;
            else 
                row = rowIndex;
            IHashObject data = grid.GetRowData(row);
            // Returns without touching the row when the data is missing, when the value did not
            // change (unless mustCalc is set), or when it is out of range; in the out-of-range
            // case the validator has already cancelled and restored the edit.
            if (!CheckInputValueValidity(grid, row, data, oldData, e, mustCalc))
                return;
            // Rounding to the grid column's DecimalScale happens only when that column exists as a
            // NumberColumn; otherwise the value keeps the precision produced by the Func helpers.
            numberColumn = grid.FindColumn("price") as NumberColumn;
            if (numberColumn!=null)
                data["price"] = Func.ToBillPrice(data.GetValue<double>("price"), numberColumn.DecimalScale);
            //discount
            if (Func.ToQty(data.GetValue<double>("discount")) == 0)
                data["discount"] = 1;
            //discountprice
            data["discountprice"] = Func.ToTaxPrice(data.GetValue<double>("discount") * data.GetValue<double>("price"));
            // discountprice is rounded to its own column's scale before taxprice is derived from
            // it, so taxprice is based on the displayed discount price.
            numberColumn = grid.FindColumn("discountprice") as NumberColumn;
            if (numberColumn != null)
                data["discountprice"] = Func.ToBillPrice(data.GetValue<double>("discountprice"), numberColumn.DecimalScale);
            //taxprice
            if (Func.ToTaxPrice(data.GetValue<double>("discountprice")) == 0)
                data["taxprice"] = 0;
            else
                data["taxprice"] = Func.ToTaxPrice((1 + data.GetValue<double>("tax") / 100) * data.GetValue<double>("discountprice"));
            // taxprice is rounded to its column's scale here; when quantity is nonzero it is
            // re-derived from the amounts further down.
            numberColumn = grid.FindColumn("taxprice") as NumberColumn;
            if (numberColumn != null)
                data["taxprice"] = Func.ToBillPrice(data.GetValue<double>("taxprice"), numberColumn.DecimalScale);
            // A quantity within 1e-07 of zero after Func.ToQty rounding counts as zero; such a row
            // is treated as an amount-only line.
            if (Math.Abs(Func.ToQty(data.GetValue<double>("qty"))) <= 1e-07)
            {
                // An amount-only line with any nonzero amount cannot carry unit prices, so the
                // price just entered is discarded and all four prices, including costprice, become
                // 0; when all amounts are zero, the entered price and its derived prices remain.
                if (Math.Abs(data.GetValue<double>("total")) > 1e-07 || Math.Abs(data.GetValue<double>("discounttotal")) > 1e-07 || Math.Abs(data.GetValue<double>("taxtotal")) > 1e-07 || Math.Abs(data.GetValue<double>("tax_total")) > 1e-07)
                {
                    data["price"] = 0;
                    data["costprice"] = 0;
                    data["discountprice"] = 0;
                    data["taxprice"] = 0;
                }
            }
            else
            {
                //total
                data["total"] = Func.ToTotal(data.GetValue<double>("qty") * data.GetValue<double>("price"));
                //discounttotal
                data["discounttotal"] = Func.ToTotal(data.GetValue<double>("total") * data.GetValue<double>("discount"));
                //tax_total
                data["tax_total"] = Func.ToTotal(data.GetValue<double>("discounttotal") * (1 + data.GetValue<double>("tax") / 100));
                //taxtotal
                data["taxtotal"] = data.GetValue<double>("tax_total") - data.GetValue<double>("discounttotal");
                //discountprice
                numberColumn = grid.FindColumn("discountprice") as NumberColumn;
                // discountprice is recomputed as discounttotal ÷ qty so that the price matches the
                // rounded amount; for example, discounttotal 10 on qty 3 gives 3.3333 at scale 4.
                // This only happens when the column exists.
                if (numberColumn != null)
                    data["discountprice"] = Func.ToBillPrice(data.GetValue<double>("discounttotal") / Func.ToQty(data.GetValue<double>("qty")), numberColumn.DecimalScale);
                //taxprice
                numberColumn = grid.FindColumn("taxprice") as NumberColumn;
                // taxprice is likewise taken from tax_total ÷ qty rather than from the earlier
                // price-based value.
                if (numberColumn != null)
                    data["taxprice"] = Func.ToBillPrice(data.GetValue<double>("tax_total") / Func.ToQty(data.GetValue<double>("qty")), numberColumn.DecimalScale);
            }
            // Either commits the recalculated row or, if total, tax_total, discount, tax or
            // qtyother came out of bounds, restores oldData.
            CheckRange(grid, row, oldData, data, e, sender as Column);
        }

        /// <summary>
        /// Handles an edited net amount (total). With zero quantity, only the amounts are
        /// recalculated and all unit prices are cleared. Otherwise price = total ÷ qty and the
        /// remaining prices and amounts follow. For example, qty 4, total 50, discount 0.8 and tax
        /// 10 give price 12.5, discounttotal 40, discountprice 10, tax_total 44, taxtotal 4 and
        /// taxprice 11.
        /// </summary>
        public static void GridTotalColumnChange(Object sender, ColumnChangeEventArgs e, int rowIndex, bool mustCalc, IHashObject oldData)
        {
            NumberColumn numberColumn = new NumberColumn();
            DataGrid grid = (sender as Column).OwningGrid;
            int row = 0;
            if (rowIndex < 0)
                row = grid.SelectedRowIndex;
            else 
                row = rowIndex;
            IHashObject data = grid.GetRowData(row);
            if (!CheckInputValueValidity(grid, row, data, oldData, e, mustCalc))
                return;
            //discount
            if (Func.ToQty(data.GetValue<double>("discount")) == 0 )
                data["discount"] = 1;
            // In the zero-quantity branch, the tax amount is rounded first and tax_total is the
            // sum. In the quantity branch, tax_total is rounded first and the tax amount is the
            // difference. Both keep tax_total equal to discounttotal plus taxtotal.
            if (Math.Abs(Func.ToQty(data.GetValue<double>("qty"))) <= 1e-07)
            {
                //discounttotal
                data["discounttotal"] = Func.ToTotal(data.GetValue<double>("discount") * data.GetValue<double>("total"));
                //taxtotal
                data["taxtotal"] = Func.ToTotal(data.GetValue<double>("discounttotal") * (data.GetValue<double>("tax") / 100));
                //tax_total
                data["tax_total"] = Func.ToTotal(data.GetValue<double>("discounttotal") + data.GetValue<double>("taxtotal"));
                // With no quantity there is nothing to divide the amounts by, so all three unit
                // prices are set to 0.
                data["price"] = 0;
                data["discountprice"] = 0;
                data["taxprice"] = 0;
            }
            else
            {
                //price
                data["price"] = Func.ToTaxPrice(data.GetValue<double>("total") / data.GetValue<double>("qty"));
                // price is rounded to the price column's scale before discounttotal is taken from
                // total rather than from the rounded price, so the amount stays as entered.
                numberColumn = grid.FindColumn("price") as NumberColumn;
                if (numberColumn != null)
                    data["price"] = Func.ToBillPrice(data.GetValue<double>("price"), numberColumn.DecimalScale);
                //discounttotal
                data["discounttotal"] = Func.ToTotal(data.GetValue<double>("total") * data.GetValue<double>("discount"));
                //discountprice
                data["discountprice"] = Func.ToTaxPrice(data.GetValue<double>("discounttotal") / data.GetValue<double>("qty"));
                // discountprice comes from discounttotal ÷ qty and is then rounded to its column's
                // scale.
                numberColumn = grid.FindColumn("discountprice") as NumberColumn;
                if (numberColumn != null)
                    data["discountprice"] = Func.ToBillPrice(data.GetValue<double>("discountprice"), numberColumn.DecimalScale);
                //tax_total
                data["tax_total"] = Func.ToTotal(data.GetValue<double>("discounttotal") * (1 + data.GetValue<double>("tax") / 100));
                //taxtotal
                data["taxtotal"] = data.GetValue<double>("tax_total") - data.GetValue<double>("discounttotal");
                //taxprice
                data["taxprice"] = Func.ToTaxPrice(data.GetValue<double>("tax_total") / data.GetValue<double>("qty"));
                // taxprice comes from tax_total ÷ qty and is rounded to its column's scale.
                numberColumn = grid.FindColumn("taxprice") as NumberColumn;
                if (numberColumn != null)
                    data["taxprice"] = Func.ToBillPrice(data.GetValue<double>("taxprice"), numberColumn.DecimalScale);
            }
            // Commits the row or rolls it back to oldData when a derived field is out of range.
            CheckRange(grid, row, oldData, data, e, sender as Column);
        }

        /// <summary>
        /// Handles an edited discount rate. It uses the discount-specific validator, which accepts
        /// only 0 to 10. It derives discountprice and discounttotal from the rate, then taxprice,
        /// then the tax amounts; unlike most handlers here, it does not clear the unit prices when
        /// quantity is zero. For example, price 20, total 200, discount 0.75 and tax 10 with qty 10
        /// give discountprice 15, discounttotal 150, taxprice 16.5, tax_total 165 and taxtotal 15.
        /// </summary>
        public static void GridDiscountColumnChange(Object sender, ColumnChangeEventArgs e, int rowIndex, bool mustCalc, IHashObject oldData)
        {
            NumberColumn numberColumn = new NumberColumn();
            DataGrid grid = (sender as Column).OwningGrid;
            int row = 0;
            if (rowIndex < 0)
                row = grid.SelectedRowIndex;
            else 
                row = rowIndex;
            IHashObject data = grid.GetRowData(row);
            // Validation here rejects rates below 0 or above 10 instead of the ±1e8 bound the
            // other handlers use.
            if (!CheckDiscountInputValueValidity(grid, row, data, oldData, e, mustCalc))
                return;
            // An emptied discount cell becomes 1; e.Value is also set, so the grid cell shows 1
            // instead of staying blank.
            if (string.IsNullOrEmpty(data.GetValue<string>("discount")))
            {
                data["discount"] = 1;
                e.Value = 1;
            }
            // A rate of 0 is replaced by 1 as well, so entering 0 means no discount rather than a
            // zero price.
            if (Func.ToQty(data.GetValue<double>("discount")) == 0)
            {
                data["discount"] = 1;
                e.Value = 1;
            }
            //discountprice
            data["discountprice"] = Func.ToTaxPrice(data.GetValue<double>("discount") * data.GetValue<double>("price"));
            // discountprice = discount × price, rounded to the column's scale.
            numberColumn = grid.FindColumn("discountprice") as NumberColumn;
            if (numberColumn != null)
                data["discountprice"] = Func.ToBillPrice(data.GetValue<double>("discountprice"), numberColumn.DecimalScale);
            //discounttotal
            data["discounttotal"] = Func.ToTotal(data.GetValue<double>("total") * data.GetValue<double>("discount"));
            // After discounttotal = total × discount, if quantity is nonzero and the rounded
            // discountprice × qty does not reproduce discounttotal, the price is recomputed from
            // the amount. For example, with qty 3, total 10 and discount 0.5, discounttotal is 5;
            // when the rounded price × 3 does not round back to 5, discountprice becomes 5 ÷ 3 at
            // the column's scale.
            numberColumn = grid.FindColumn("discountprice") as NumberColumn;
            if (numberColumn != null)
                if (Math.Abs(Func.ToQty(data.GetValue<double>("qty"))) > 1e-07 && Func.ToTotal(data.GetValue<double>("discountprice") * data.GetValue<double>("qty")) != data.GetValue<double>("discounttotal"))
                     data["discountprice"] = Func.ToBillPrice(data.GetValue<double>("discounttotal") / data.GetValue<double>("qty"), numberColumn.DecimalScale);
            //taxprice
            data["taxprice"] = Func.ToTaxPrice((1 + data.GetValue<double>("tax") / 100) * data.GetValue<double>("discountprice"));
            // taxprice follows from the possibly corrected discountprice and is rounded to its
            // column's scale.
            numberColumn = grid.FindColumn("taxprice") as NumberColumn;
            if (numberColumn != null)
                data["taxprice"] = Func.ToBillPrice(data.GetValue<double>("taxprice"), numberColumn.DecimalScale);
            // With zero quantity, the tax amount is computed directly from discounttotal ×
            // tax/100; with a quantity, tax_total is rounded first and the tax amount is the
            // remainder.
            if (Math.Abs(Func.ToQty(data.GetValue<double>("qty"))) <= 1e-07)
            {
                //taxtotal
                data["taxtotal"] = Func.ToTotal(data.GetValue<double>("discounttotal") * (data.GetValue<double>("tax") / 100));
                //tax_total
                data["tax_total"] = Func.ToTotal(data.GetValue<double>("discounttotal") + data.GetValue<double>("taxtotal"));
            }
            else
            {
                //tax_total
                data["tax_total"] = Func.ToTotal(data.GetValue<double>("discounttotal") * (1 + data.GetValue<double>("tax") / 100));
                //taxtotal
                data["taxtotal"] = data.GetValue<double>("tax_total") - data.GetValue<double>("discounttotal");
            }
            // Commits the row or rolls it back; a discount outside 0 to 10 can no longer reach
            // this point from the entered value, but CheckRange still tests it.
            CheckRange(grid, row, oldData, data, e, sender as Column);
        }

        /// <summary>
        /// Handles an edited discounted unit price. It back-solves the discount rate as
        /// discountprice ÷ price, derives taxprice, and, with a quantity, rebuilds discounttotal,
        /// tax_total and taxtotal from qty × discountprice. total is not recomputed here, so it
        /// keeps its previous value. For example, price 20 and discountprice 15 give discount 0.75;
        /// price 1 with discountprice 20 gives 20, which CheckRange rejects and rolls back.
        /// </summary>
        public static void GridDiscountPriceColumnChange(Object sender, ColumnChangeEventArgs e, int rowIndex, bool mustCalc, IHashObject oldData)
        {
            NumberColumn numberColumn = new NumberColumn();
            DataGrid grid = (sender as Column).OwningGrid;
            int row = 0;
            if (rowIndex < 0)
                row = grid.SelectedRowIndex;
            else 
                row = rowIndex;
            IHashObject data = grid.GetRowData(row);
            if (!CheckInputValueValidity(grid, row, data, oldData, e, mustCalc))
                return;
            // When there is a quantity but no base price, the rate cannot be back-solved, so the
            // edit is cancelled, the old value is restored in the row and the event, and a message
            // naming the price column's caption is shown.
            if (Math.Abs(Func.ToQty(data.GetValue<double>("qty"))) > 1e-07 && Math.Abs(Func.ToTaxPrice(data.GetValue<double>("price"))) < 1e-07)
            {
                // e is null for programmatic calls; then only the message is shown and the row
                // data is left as it was.
                if (e != null)
                {
                    e.Cancel = true;
                    data[e.Column.DataField] = e.OldValue;
                    e.Value = e.OldValue;
                }
                MessageBox.Show(String.Format("请先录入{0}。", grid.FindColumn("price").Caption));
                return;
            }
            //discountprice
            numberColumn = grid.FindColumn("discountprice") as NumberColumn;
            // The entered discountprice is rounded to its column's scale before the rate is
            // derived from it.
            if (numberColumn != null)
                data["discountprice"] = Func.ToBillPrice(data.GetValue<double>("discountprice"), numberColumn.DecimalScale);
            //discount
            if (Func.ToQty(data.GetValue<double>("discount")) == 0 )
                data["discount"] = 1;
            // The rate is only re-derived when price is nonzero; otherwise the defaulted rate of 1
            // or the existing rate stays.
            if (Func.ToTaxPrice(data.GetValue<double>("price")) != 0)
                data["discount"] = Func.ToQty(data.GetValue<double>("discountprice") / data.GetValue<double>("price"));
            //taxprice
            data["taxprice"] = Func.ToTaxPrice((1 + data.GetValue<double>("tax") / 100) * data.GetValue<double>("discountprice"));
            // taxprice = discountprice × (1 + tax/100), rounded to its column's scale.
            numberColumn = grid.FindColumn("taxprice") as NumberColumn;
            if (numberColumn != null)
                data["taxprice"] = Func.ToBillPrice(data.GetValue<double>("taxprice"), numberColumn.DecimalScale);
            // An amount-only row with any nonzero amount discards the entered price and clears all
            // unit prices, as in GridPriceColumnChange; with all amounts zero, the prices stay.
            if (Math.Abs(Func.ToQty(data.GetValue<double>("qty"))) <= 1e-07)
            {
                if (Math.Abs(data.GetValue<double>("total")) > 1e-07 || Math.Abs(data.GetValue<double>("discounttotal")) > 1e-07 || Math.Abs(data.GetValue<double>("taxtotal")) > 1e-07 || Math.Abs(data.GetValue<double>("tax_total")) > 1e-07)
                {
                    data["price"] = 0;
                    data["costprice"] = 0;
                    data["discountprice"] = 0;
                    data["taxprice"] = 0;
                }
            }
            else
            {
                //discounttotal
                data["discounttotal"] = Func.ToTotal(data.GetValue<double>("qty") * data.GetValue<double>("discountprice"));
                //tax_total
                data["tax_total"] = Func.ToTotal(data.GetValue<double>("discounttotal") * (1 + data.GetValue<double>("tax") / 100));
                //taxtotal
                data["taxtotal"] = data.GetValue<double>("tax_total") - data.GetValue<double>("discounttotal");
                //taxprice
                numberColumn = grid.FindColumn("taxprice") as NumberColumn;
                // taxprice is replaced by tax_total ÷ qty so the price matches the rounded
                // tax-inclusive amount.
                if (numberColumn != null)
                    data["taxprice"] = Func.ToBillPrice(data.GetValue<double>("tax_total") / Func.ToQty(data.GetValue<double>("qty")), numberColumn.DecimalScale);
            }
            // Commits or rolls back; a back-solved discount above 10 is rolled back here with a
            // message.
            CheckRange(grid, row, oldData, data, e, sender as Column);
        }

        /// <summary>
        /// Handles an edited discounted amount. It refuses the edit when there is a quantity but no
        /// price, as GridDiscountPriceColumnChange does. With zero quantity, it back-solves the
        /// rate from total, or sets total from the amount when total is zero, and clears the unit
        /// prices. With a quantity, it derives discountprice = discounttotal ÷ qty, re-derives the
        /// rate, and then derives taxprice and the tax amounts.
        /// </summary>
        public static void GridDiscountTotalColumnChange(Object sender, ColumnChangeEventArgs e, int rowIndex, bool mustCalc, IHashObject oldData)
        {
            NumberColumn numberColumn = new NumberColumn();
            DataGrid grid = (sender as Column).OwningGrid;
            int row = 0;
            if (rowIndex < 0)
                row = grid.SelectedRowIndex;
            else 
                row = rowIndex;
            IHashObject data = grid.GetRowData(row);
            if (!CheckInputValueValidity(grid, row, data, oldData, e, mustCalc))
                return;
            // A quantity with a zero price blocks the edit; the old value goes back into the row
            // and the event, and a message naming the price column is shown.
            if (Math.Abs(Func.ToQty(data.GetValue<double>("qty"))) > 1e-07 && Math.Abs(Func.ToTaxPrice(data.GetValue<double>("price"))) < 1e-07)
            {
                if (e != null)
                {
                    e.Cancel = true;
                    data[e.Column.DataField] = e.OldValue;
                    e.Value = e.OldValue;
                }
                MessageBox.Show(String.Format("请先录入{0}。", grid.FindColumn("price").Caption));
                return;
            }
            //discount
            if (Func.ToQty(data.GetValue<double>("discount")) == 0 )
                data["discount"] = 1;
            // Zero-quantity branch: the amount itself defines the row, and prices are cleared at
            // the end.
            if (Math.Abs(Func.ToQty(data.GetValue<double>("qty"))) <= 1e-07)
            {
                // With no total to compare against, the rate is set to 1 and total becomes the
                // entered amount; for example, discounttotal 150 gives total 150.
                if (Math.Abs(data.GetValue<double>("total")) <= 1e-07)
                {
                    // The rate is set to 1 here even if it was already nonzero, so that total ÷
                    // discount equals the entered amount.
                    data["discount"] = 1;
                    //total
                    data["total"] = Func.ToTotal(data.GetValue<double>("discounttotal") / data.GetValue<double>("discount"));
                }
                else
                    data["discount"] = Func.ToQty(data.GetValue<double>("discounttotal") / data.GetValue<double>("total"));
                //taxtotal
                data["taxtotal"] = Func.ToTotal(data.GetValue<double>("discounttotal") * (data.GetValue<double>("tax") / 100));
                //tax_total
                data["tax_total"] = Func.ToTotal(data.GetValue<double>("discounttotal") + data.GetValue<double>("taxtotal"));
                //price
                data["price"] = 0;
                // Amount-only rows carry no unit prices, so discountprice and taxprice are cleared
                // together with price.
                data["discountprice"] = 0;
                data["taxprice"] = 0;
            }
            else
            {
                //discountprice
                data["discountprice"] = Func.ToTaxPrice(data.GetValue<double>("discounttotal") / data.GetValue<double>("qty"));
                // discountprice = discounttotal ÷ qty, rounded to its column's scale; for example,
                // 150 over qty 10 gives 15.
                numberColumn = grid.FindColumn("discountprice") as NumberColumn;
                if (numberColumn != null)
                    data["discountprice"] = Func.ToBillPrice(data.GetValue<double>("discountprice"), numberColumn.DecimalScale);
                // The rate is back-solved only when total is nonzero; for example, total 200 and
                // discounttotal 150 give 0.75, while 2500 over 200 gives 12.5, which CheckRange
                // rolls back.
                if (data.GetValue<double>("total") != 0)
                    data["discount"] = Func.ToQty(data.GetValue<double>("discounttotal") / data.GetValue<double>("total"));
                //taxprice
                data["taxprice"] = Func.ToTaxPrice((1 + data.GetValue<double>("tax") / 100) * data.GetValue<double>("discountprice"));
                // taxprice follows from the new discountprice, rounded to its column's scale.
                numberColumn = grid.FindColumn("taxprice") as NumberColumn;
                if (numberColumn != null)
                    data["taxprice"] = Func.ToBillPrice(data.GetValue<double>("taxprice"), numberColumn.DecimalScale);
                //tax_total
                data["tax_total"] = Func.ToTotal(data.GetValue<double>("discounttotal") * (1 + data.GetValue<double>("tax") / 100));
                //taxtotal
                data["taxtotal"] = data.GetValue<double>("tax_total") - data.GetValue<double>("discounttotal");
            }
            // Commits or rolls back; out-of-range rates produced by the back-solve are caught
            // here.
            CheckRange(grid, row, oldData, data, e, sender as Column);
        }

        /// <summary>
        /// Handles an edited tax rate, using the tax validator, which accepts only 0 to 100. With
        /// zero quantity, discounttotal is rebuilt from discount × total, taxtotal = discounttotal
        /// × tax/100, and the prices are cleared. For example, discounttotal 100 at tax 13 gives
        /// taxtotal 13 and tax_total 113. With a quantity, discounttotal is kept, and with qty 2
        /// the same figures give taxprice 56.5.
        /// </summary>
        public static void GridTaxColumnChange(Object sender, ColumnChangeEventArgs e, int rowIndex, bool mustCalc, IHashObject oldData)
        {
            NumberColumn numberColumn = new NumberColumn();
            DataGrid grid = (sender as Column).OwningGrid;
            int row = 0;
            if (rowIndex < 0)
                row = grid.SelectedRowIndex;
            else 
                row = rowIndex;
            IHashObject data = grid.GetRowData(row);
            // Validation here bounds the rate to 0 to 100 instead of ±1e8.
            if (!CheckTaxInputValueValidity(grid, row, data, oldData, e, mustCalc))
                return;
            // Zero-quantity branch: only the amounts change, and the prices are set to 0.
            if (Math.Abs(Func.ToQty(data.GetValue<double>("qty"))) <= 1e-07)
            {
                //discounttotal
                data["discounttotal"] = Func.ToTotal(data.GetValue<double>("discount") * data.GetValue<double>("total"));
                //taxtotal
                data["taxtotal"] = Func.ToTotal(data.GetValue<double>("discounttotal") * (data.GetValue<double>("tax") / 100));
                //tax_total
                data["tax_total"] = Func.ToTotal(data.GetValue<double>("discounttotal") + data.GetValue<double>("taxtotal"));
                // No quantity means no unit prices, so all three are cleared.
                data["price"] = 0;
                data["discountprice"] = 0;
                data["taxprice"] = 0;
            }
            else
            {
                //tax_total
                data["tax_total"] = Func.ToTotal(data.GetValue<double>("discounttotal") * (1 + data.GetValue<double>("tax") / 100));
                //taxtotal
                data["taxtotal"] = data.GetValue<double>("tax_total") - data.GetValue<double>("discounttotal");
                //taxprice
                data["taxprice"] = Func.ToTaxPrice(data.GetValue<double>("tax_total") / data.GetValue<double>("qty"));
                // taxprice = tax_total ÷ qty, rounded to its column's scale.
                numberColumn = grid.FindColumn("taxprice") as NumberColumn;
                if (numberColumn != null)
                    data["taxprice"] = Func.ToBillPrice(data.GetValue<double>("taxprice"), numberColumn.DecimalScale);
            }
            // Commits the row or restores oldData when a derived field is out of range.
            CheckRange(grid, row, oldData, data, e, sender as Column);
        }

        /// <summary>
        /// Handles an edited tax amount. With a quantity, the tax rate is back-solved as taxtotal ×
        /// 100 ÷ discounttotal (when discounttotal is nonzero), and then tax_total and taxprice are
        /// updated. With zero quantity, it either derives the base amounts from the tax amount or
        /// back-solves the rate, and then clears the prices. For example, qty 2, discounttotal 200
        /// and taxtotal 26 give tax 13, tax_total 226 and taxprice 113.
        /// </summary>
        public static void GridTaxTotalColumnChange(Object sender, ColumnChangeEventArgs e, int rowIndex, bool mustCalc, IHashObject oldData)
        {
            NumberColumn numberColumn = new NumberColumn();
            DataGrid grid = (sender as Column).OwningGrid;
            int row = 0;
            if (rowIndex < 0)
                row = grid.SelectedRowIndex;
            else 
                row = rowIndex;
            IHashObject data = grid.GetRowData(row);
            if (!CheckInputValueValidity(grid, row, data, oldData, e, mustCalc))
                return;
            //discount
            if (Func.ToQty(data.GetValue<double>("discount")) == 0)
                data["discount"] = 1;
            // Zero-quantity branch. The result depends on whether a rate is set and whether there
            // is a base amount.
            if (Math.Abs(Func.ToQty(data.GetValue<double>("qty"))) <= 1e-07)
            {
                // With a zero rate, a tax amount cannot be turned into a base amount, because that
                // would divide by tax/100.
                if (Math.Abs(data.GetValue<double>("tax")) < 1e-07)
                {
                    // The row is put back to the snapshot directly and the method returns. No
                    // message is shown, e.Cancel is not set, and CheckRange and
                    // DealDiscountAndTaxrate do not run.
                    grid.ModifyRowData(row, oldData, true);
                    return;
                }
                //discounttotal
                data["discounttotal"] = Func.ToTotal(data.GetValue<double>("total") * data.GetValue<double>("discount"));
                //tax_total
                data["tax_total"] = Func.ToTotal(data.GetValue<double>("discounttotal") + data.GetValue<double>("taxtotal"));
                // When total × discount rounds to zero, there is no base amount, so it is derived
                // backward from the tax amount.
                if (Math.Abs(Func.ToTotal(data.GetValue<double>("discounttotal"))) < 1e-07)
                {
                    // For example, taxtotal 5 at tax 10 gives discounttotal 50; with discount 1,
                    // total is 50 and tax_total is 55.
                    data["discounttotal"] = Func.ToTotal(data.GetValue<double>("taxtotal") / (data.GetValue<double>("tax") / 100));
                    //total
                    data["total"] = Func.ToTotal(data.GetValue<double>("discounttotal") / data.GetValue<double>("discount"));
                    //tax_total
                    data["tax_total"] = Func.ToTotal(data.GetValue<double>("discounttotal") + data.GetValue<double>("taxtotal"));
                }
                else
                {
                    // With a base amount present, the amounts are kept and the rate is
                    // back-solved; for example, discounttotal 200 and taxtotal 26 give tax 13.
                    data["tax"] = Func.ToTotal(100 * data.GetValue<double>("taxtotal") / data.GetValue<double>("discounttotal"));
                    // A rate at or below -0.01% means the tax amount and the base amount have
                    // opposite signs. The rate is made positive, and total and discounttotal are
                    // negated to follow the tax amount. For example, discounttotal 200 with
                    // taxtotal -26 gives tax 13, discounttotal -200 and tax_total -226.
                    if (data.GetValue<double>("tax") / 100 <=  - (0.0001))
                    {
                        // Only the sign is dropped; the magnitude of the back-solved rate is kept
                        // and later checked against 0 to 100 in CheckRange.
                        data["tax"] = Math.Abs(data.GetValue<double>("tax"));
                        //total
                        data["total"] = Func.ToTotal(-1 * data.GetValue<double>("total"));
                        //discounttotal
                        data["discounttotal"] = Func.ToTotal(-1 * data.GetValue<double>("discounttotal"));
                        //tax_total
                        data["tax_total"] = Func.ToTotal(data.GetValue<double>("discounttotal") + data.GetValue<double>("taxtotal"));
                    }
                }
                // Amount-only rows carry no unit prices, so they are cleared after the amounts are
                // settled.
                data["price"] = 0;
                data["discountprice"] = 0;
                data["taxprice"] = 0;
            }
            else
            {
                //tax
                if (data.GetValue<double>("discounttotal") != 0)
                    data["tax"] = Func.ToTotal(data.GetValue<double>("taxtotal") * 100 / data.GetValue<double>("discounttotal"));
                //tax_total
                data["tax_total"] = Func.ToTotal(data.GetValue<double>("discounttotal") + data.GetValue<double>("taxtotal"));
                //taxprice
                data["taxprice"] = Func.ToTaxPrice(data.GetValue<double>("tax_total") / data.GetValue<double>("qty"));
                // taxprice is the tax-inclusive amount divided by qty, rounded to its column's
                // scale.
                numberColumn = grid.FindColumn("taxprice") as NumberColumn;
                if (numberColumn != null)
                    data["taxprice"] = Func.ToBillPrice(data.GetValue<double>("taxprice"), numberColumn.DecimalScale);
            }
            // Commits or rolls back; a back-solved rate above 100 is rejected here.
            CheckRange(grid, row, oldData, data, e, sender as Column);
        }

        /// <summary>
        /// Handles an edited tax-inclusive unit price. It works backward: discountprice = taxprice
        /// ÷ (1 + tax/100), price = discountprice ÷ discount, and all amounts are rebuilt from qty.
        /// For example, taxprice 113, tax 13, discount 0.5 and qty 2 give discountprice 100, price
        /// 200, total 400, discounttotal 200, tax_total 226 and taxtotal 26.
        /// </summary>
        public static void GridTaxPriceColumnChange(Object sender, ColumnChangeEventArgs e, int rowIndex, bool mustCalc, IHashObject oldData)
        {
            NumberColumn numberColumn = new NumberColumn();
            DataGrid grid = (sender as Column).OwningGrid;
            int row = 0;
            if (rowIndex < 0)
                row = grid.SelectedRowIndex;
            else 
                row = rowIndex;
            IHashObject data = grid.GetRowData(row);
            if (!CheckInputValueValidity(grid, row, data, oldData, e, mustCalc))
                return;
            //taxprice
            numberColumn = grid.FindColumn("taxprice") as NumberColumn;
            // The entered taxprice is rounded to its column's scale before anything is derived
            // from it.
            if (numberColumn != null)
                data["taxprice"] = Func.ToBillPrice(data.GetValue<double>("taxprice"), numberColumn.DecimalScale);
            //discount
            if (Func.ToQty(data.GetValue<double>("discount")) == 0)
                data["discount"] = 1;
            // Only an amount-only row with some nonzero amount clears the prices, discarding the
            // entered value. A zero-quantity row with all amounts zero takes the else branch, so
            // its prices are set and its amounts come out as zero.
            if (Math.Abs(Func.ToQty(data.GetValue<double>("qty"))) <= 1e-07 && (Math.Abs(data.GetValue<double>("total")) > 1e-07 || Math.Abs(data.GetValue<double>("discounttotal")) > 1e-07 || Math.Abs(data.GetValue<double>("taxtotal")) > 1e-07 || Math.Abs(data.GetValue<double>("tax_total")) > 1e-07))
            {
                //price
                data["price"] = 0;
                // costprice is cleared together with the sale prices, as in the price and
                // discount-price handlers.
                data["costprice"] = 0;
                data["discountprice"] = 0;
                data["taxprice"] = 0;
            }
            else
            {
                //discountprice
                data["discountprice"] = Func.ToTaxPrice(data.GetValue<double>("taxprice") / (1 + data.GetValue<double>("tax") / 100));
                // discountprice is rounded to its column's scale before price is divided out of
                // it, so price reflects the displayed discount price.
                numberColumn = grid.FindColumn("discountprice") as NumberColumn;
                if (numberColumn != null)
                    data["discountprice"] = Func.ToBillPrice(data.GetValue<double>("discountprice"), numberColumn.DecimalScale);
                //price
                data["price"] = Func.ToTaxPrice(data.GetValue<double>("discountprice") / data.GetValue<double>("discount"));
                // price is rounded to its column's scale before total = qty × price is formed.
                numberColumn = grid.FindColumn("price") as NumberColumn;
                if (numberColumn != null)
                    data["price"] = Func.ToBillPrice(data.GetValue<double>("price"), numberColumn.DecimalScale);
                //discounttotal
                data["total"] = Func.ToTotal(data.GetValue<double>("qty") * data.GetValue<double>("price"));
                // discounttotal comes from qty × discountprice rather than from total × discount,
                // so it agrees with the displayed discounted price.
                data["discounttotal"] = Func.ToTotal(data.GetValue<double>("qty") * data.GetValue<double>("discountprice"));
                // tax_total comes from qty × the rounded taxprice, and the tax amount is the
                // difference between the two amounts.
                data["tax_total"] = Func.ToTotal(data.GetValue<double>("qty") * data.GetValue<double>("taxprice"));
                data["taxtotal"] = Func.ToTotal(data.GetValue<double>("tax_total") - data.GetValue<double>("discounttotal"));
            }
            // Commits the row or restores oldData when an amount exceeds its bound.
            CheckRange(grid, row, oldData, data, e, sender as Column);
        }

        /// <summary>
        /// Handles an edited tax-inclusive amount (tax_total). With zero quantity, the base amounts
        /// are found by dividing out the tax factor and the discount, and the prices are cleared.
        /// With a quantity, taxtotal = tax_total × r ÷ (1 + r) with r = tax/100, the base amount is
        /// the remainder, and the three prices are divided by qty. For example, tax_total 113, tax
        /// 13 and discount 0.5 give discounttotal 100, taxtotal 13 and total 200.
        /// </summary>
        public static void GridHaveTaxTotalColumnChange(Object sender, ColumnChangeEventArgs e, int rowIndex, bool mustCalc, IHashObject oldData)
        {
            NumberColumn numberColumn = new NumberColumn();
            DataGrid grid = (sender as Column).OwningGrid;
            int row = 0;
            if (rowIndex < 0)
                row = grid.SelectedRowIndex;
            else 
                row = rowIndex;
            IHashObject data = grid.GetRowData(row);
            if (!CheckInputValueValidity( grid, row, data, oldData, e, mustCalc))
                return;
            //discount
            if (Func.ToQty(data.GetValue<double>("discount")) == 0 )
                data["discount"] = 1;
            // In this branch the base amount is rounded first and the tax amount is the remainder;
            // in the quantity branch the tax amount is rounded first. Both keep tax_total equal to
            // discounttotal plus taxtotal.
            if (Math.Abs(Func.ToQty(data.GetValue<double>("qty"))) <= 1e-07)
            {
                //total
                data["total"] = Func.ToTotal(data.GetValue<double>("tax_total") / (1 + data.GetValue<double>("tax") / 100) / data.GetValue<double>("discount"));
                //discounttotal
                data["discounttotal"] = Func.ToTotal(data.GetValue<double>("tax_total") / (1 + data.GetValue<double>("tax") / 100));
                //taxtotal
                data["taxtotal"] = data.GetValue<double>("tax_total") - data.GetValue<double>("discounttotal");
                //price
                data["price"] = 0;
                // No quantity means no unit prices, so discountprice and taxprice are cleared
                // along with price.
                data["discountprice"] = 0;
                data["taxprice"] = 0;
            }
            else
            {
                //taxtotal
                data["taxtotal"] = Func.ToTotal(data.GetValue<double>("tax_total") * (data.GetValue<double>("tax") / 100) / (1 + data.GetValue<double>("tax") / 100));
                //discounttotal
                data["discounttotal"] = Func.ToTotal(data.GetValue<double>("tax_total") - data.GetValue<double>("taxtotal"));
                //total
                data["total"] = Func.ToTotal(data.GetValue<double>("discounttotal") / data.GetValue<double>("discount"));
                //taxprice
                data["taxprice"] = Func.ToTaxPrice(data.GetValue<double>("tax_total") / data.GetValue<double>("qty"));
                // taxprice = tax_total ÷ qty, rounded to its column's scale; for example, 113 over
                // qty 2 gives 56.5.
                numberColumn = grid.FindColumn("taxprice") as NumberColumn;
                if (numberColumn != null)
                    data["taxprice"] = Func.ToBillPrice(data.GetValue<double>("taxprice"), numberColumn.DecimalScale);
                //discountprice
                data["discountprice"] = Func.ToTaxPrice(data.GetValue<double>("discounttotal") / data.GetValue<double>("qty"));
                // discountprice = discounttotal ÷ qty, rounded to its column's scale.
                numberColumn = grid.FindColumn("discountprice") as NumberColumn;
                if (numberColumn != null)
                    data["discountprice"] = Func.ToBillPrice(data.GetValue<double>("discountprice"), numberColumn.DecimalScale);
                //price
                data["price"] = Func.ToTaxPrice(data.GetValue<double>("total") / data.GetValue<double>("qty"));
                // price = total ÷ qty, rounded to its column's scale; for example, total 200 over
                // qty 2 gives 100.
                numberColumn = grid.FindColumn("price") as NumberColumn;
                if (numberColumn != null)
                    data["price"] = Func.ToBillPrice(data.GetValue<double>("price"), numberColumn.DecimalScale);
            }
            // Commits the row or rolls it back when tax_total or the derived total exceeds 1e8 in
            // absolute value.
            CheckRange(grid, row, oldData, data, e, sender as Column);
        }

        /// <summary>
        /// Validates an edited quantity value with the same rules as CheckInputValueValidity. It
        /// returns false for missing row data, for an unchanged value when mustCalc is false, and
        /// for a value above 1e8 in absolute value. In the last case it cancels the edit and
        /// restores the old value first. With a null event, only the data check applies.
        /// </summary>
        private static bool CheckQtyInputValueValidity(DataGrid grid, int row, IHashObject data, IHashObject oldData, ColumnChangeEventArgs e, bool mustCalc)
        {
            if (data == null)
                return false;
            if (e != null)
            {
                if (!mustCalc && AppUtils.ToDouble(e.Value) == AppUtils.ToDouble(e.OldValue))
                    return false;
                if (Math.Abs(AppUtils.ToDouble(e.Value)) > 1e+08)
                {
                    if (e != null)
                    {
                        // Cancelling the event and writing e.OldValue back into both the row and
                        // e.Value undoes the edit in the cell as well as in the data.
                        e.Cancel = true;
                        data[e.Column.DataField] = e.OldValue;
                        e.Value = e.OldValue;
                    }
                    // Tells the user that the value exceeded the limit and the previous value was
                    // restored.
                    MessageBox.Show("超过允许的值，系统自动还原为修改前的值。");
                    return false;
                }
                // Records the pre-edit value in the snapshot, so a later rollback in CheckRange
                // also undoes the edit itself.
                oldData[e.Column.DataField] = e.OldValue;
            }
            return true;
        }

        /// <summary>
        /// Validates an edited discount rate. The rules match CheckInputValueValidity except that
        /// the accepted range is 0 to 10 inclusive; for example, 1.2 passes, while 11 and -0.1 are
        /// cancelled and restored.
        /// </summary>
        private static bool CheckDiscountInputValueValidity(DataGrid grid, int row, IHashObject data, IHashObject oldData, ColumnChangeEventArgs e, bool mustCalc)
        {
            if (data == null)
                return false;
            if (e != null)
            {
                if (!mustCalc && AppUtils.ToDouble(e.Value) == AppUtils.ToDouble(e.OldValue))
                    return false;
                // Both ends are inclusive, so 0 passes here, and GridDiscountColumnChange then
                // turns it into 1.
                if (AppUtils.ToDouble(e.Value) > 10 || AppUtils.ToDouble(e.Value) < 0)
                {
                    if (e != null)
                    {
                        e.Cancel = true;
                        data[e.Column.DataField] = e.OldValue;
                        e.Value = e.OldValue;
                    }
                    MessageBox.Show("超过允许的值，系统自动还原为修改前的值。");
                    return false;
                }
                // The old rate goes into the snapshot so CheckRange can restore it if a derived
                // amount fails.
                oldData[e.Column.DataField] = e.OldValue;
            }
            return true;
        }

        /// <summary>
        /// Validates an edited tax rate. The rules match the other validators except that the
        /// accepted range is 0 to 100 inclusive; for example, 13 passes, while 120 or -1 is
        /// cancelled and restored with a message.
        /// </summary>
        private static bool CheckTaxInputValueValidity(DataGrid grid, int row, IHashObject data, IHashObject oldData, ColumnChangeEventArgs e, bool mustCalc)
        {
            if (data == null)
                return false;
            if (e != null)
            {
                if (!mustCalc && AppUtils.ToDouble(e.Value) == AppUtils.ToDouble(e.OldValue))
                    return false;
                // A rate outside 0 to 100 is rejected before any amount is recalculated.
                if (AppUtils.ToDouble(e.Value) > 100 || AppUtils.ToDouble(e.Value) < 0)
                {
                    if (e != null)
                    {
                        e.Cancel = true;
                        data[e.Column.DataField] = e.OldValue;
                        e.Value = e.OldValue;
                    }
                    MessageBox.Show("超过允许的值，系统自动还原为修改前的值。");
                    return false;
                }
                // The pre-edit rate is written into the snapshot for a possible rollback.
                oldData[e.Column.DataField] = e.OldValue;
            }
            return true;
        }

        /// <summary>
        /// General validator used by the price, amount and tax-amount handlers. It rejects missing
        /// data, unchanged values (unless mustCalc is set) and values above 1e8 in absolute value;
        /// on rejection it restores the old value and shows a message. With a null event, it
        /// returns true as long as the row data exists.
        /// </summary>
        private static bool CheckInputValueValidity(DataGrid grid, int row, IHashObject data, IHashObject oldData, ColumnChangeEventArgs e, bool mustCalc)
        {
            if ( data == null)
                return false;
            if (e != null)
            {
                // mustCalc true forces the recalculation even when the numeric value did not
                // change.
                if (!mustCalc && AppUtils.ToDouble(e.Value) == AppUtils.ToDouble(e.OldValue)) 
                    return false;
                // The bound applies to the absolute value, so -1e8 is accepted and -100000001 is
                // rejected.
                if (Math.Abs(AppUtils.ToDouble(e.Value)) > 1e+08)
                {
                    if (e != null)
                    {
                        e.Cancel = true;
                        data[e.Column.DataField] = e.OldValue;
                        e.Value = e.OldValue;
                    }
                    MessageBox.Show("超过允许的值，系统自动还原为修改前的值。");
                    return false;
                }
                // The snapshot receives the pre-edit value, so a failed range check after
                // recalculation undoes the user's edit too.
                oldData[e.Column.DataField] = e.OldValue;
            }
            return true;
        }

        /// <summary>
        /// Last step of the handlers. It checks the recalculated row in a fixed order: total,
        /// tax_total, discount, tax, qtyother. For the first field that is out of range and whose
        /// column exists in the grid, it cancels the event, restores oldData into the grid, reports
        /// the column caption and stops. A failing field whose column is absent does not block the
        /// row. When every check passes, newData is written to the grid and DealDiscountAndTaxrate
        /// runs.
        /// </summary>
        private static void CheckRange(DataGrid grid, int rowIndex, IHashObject oldData, IHashObject newData, ColumnChangeEventArgs e, Column sender, bool abort = false)
        {
            Column column = new Column();
            String msg = "";
            // Amounts are tested after Func.ToTotal rounding against 1e8 in absolute value; for
            // example, qty 20000 × price 10000 gives total 2e8, which restores the row.
            if (Math.Abs(Func.ToTotal(newData.GetValue<double>("total"))) > 1e+08)
            {
                column = grid.FindColumn("total");
                if (column != null)
                {
                    if (e != null) e.Cancel = true;
                    msg = column.Caption;
                    // Restoring the whole snapshot undoes every derived field the handler changed,
                    // not just the edited cell.
                    grid.ModifyRowData(rowIndex, oldData, true);
                    // With abort set, which only GridUnitColumnChange uses, the failure is raised
                    // through CommonFunc.ThrowErrorMsg instead of a message box.
                    if (abort)
                        CommonFunc.ThrowErrorMsg(String.Format("运算结果{0}列超过允许的值，系统自动还原为修改前的值。", msg));
                    else
                        MessageBox.Show(String.Format("运算结果{0}列超过允许的值，系统自动还原为修改前的值。", msg));
                    return;
                }
            }
            // The tax-inclusive amount has the same ±1e8 bound as total.
            if (Math.Abs(Func.ToTotal(newData.GetValue<double>("tax_total"))) > 1e+08)
            {
                column = grid.FindColumn("tax_total");
                if (column != null)
                {
                    if (e != null) e.Cancel = true;
                    msg = column.Caption;
                    grid.ModifyRowData(rowIndex, oldData, true);
                    if (abort)
                        CommonFunc.ThrowErrorMsg(String.Format("运算结果{0}列超过允许的值，系统自动还原为修改前的值。", msg));
                    else
                        MessageBox.Show(String.Format("运算结果{0}列超过允许的值，系统自动还原为修改前的值。", msg));
                    return;
                }
            }
            // Derived rates outside 0 to 10 are rejected; for example, a discount of 12.5
            // back-solved from an amount restores the row.
            if (Math.Abs(Func.ToQty(newData.GetValue<double>("discount"))) > 10 || Func.ToQty(newData.GetValue<double>("discount")) < 0)
            {
                column = grid.FindColumn("discount");
                if (column != null)
                {
                    if (e != null) e.Cancel = true;
                    msg = column.Caption;
                    grid.ModifyRowData(rowIndex, oldData, true);
                    if (abort)
                        CommonFunc.ThrowErrorMsg(String.Format("运算结果{0}列超过允许的值，系统自动还原为修改前的值。", msg));
                    else
                        MessageBox.Show(String.Format("运算结果{0}列超过允许的值，系统自动还原为修改前的值。", msg));
                    return;
                }
            }
            // Tax rates outside 0 to 100 are rejected, which catches rates back-solved in
            // GridTaxTotalColumnChange.
            if (Math.Abs(Func.ToTotal(newData.GetValue<double>("tax"))) > 100 || Func.ToTotal(newData.GetValue<double>("tax")) < 0)
            {
                column = grid.FindColumn("tax");
                if (column != null)
                {
                    if (e != null) e.Cancel = true;
                    msg = column.Caption;
                    grid.ModifyRowData(rowIndex, oldData, true);
                    if (abort)
                        CommonFunc.ThrowErrorMsg(String.Format("运算结果{0}列超过允许的值，系统自动还原为修改前的值。", msg));
                    else
                        MessageBox.Show(String.Format("运算结果{0}列超过允许的值，系统自动还原为修改前的值。", msg));
                    return;
                }
            }
            // The other-quantity field is also bounded by ±1e8, although none of the handlers here
            // write it.
            if (Math.Abs(Func.ToQty(newData.GetValue<double>("qtyother"))) > 1e+08)
            {
                column = grid.FindColumn("qtyother");
                if (column != null)
                {
                    if (e != null) e.Cancel = true;
                    msg = column.Caption;
                    grid.ModifyRowData(rowIndex, oldData, true);
                    if (abort)
                        CommonFunc.ThrowErrorMsg(String.Format("运算结果{0}列超过允许的值，系统自动还原为修改前的值。", msg));
                    else
                        MessageBox.Show(String.Format("运算结果{0}列超过允许的值，系统自动还原为修改前的值。", msg));
                    return;
                }
            }
            // Only a row that passed every check is written back to the grid.
            grid.ModifyRowData(rowIndex, newData, true);
            // Runs after the row is committed, so it sees the new values.
            BillCalc.DealDiscountAndTaxrate(sender, rowIndex);
        }

        /// <summary>
        /// Handles a changed unit. It skips value validation and reads the previous unit from the
        /// snapshot, so oldData must be non-null and hold the pre-change unit, as
        /// GridColumnChange's snapshot does. InternalSetUnit converts quantities and prices, and
        /// CheckRange runs with abort set, so an out-of-range result raises an error after the row
        /// is restored.
        /// </summary>
        public static void GridUnitColumnChange(Object sender, ColumnChangeEventArgs e, int rowIndex, bool mustCalc, IHashObject oldData)
        {
            DataGrid grid = (sender as Column).OwningGrid;
            int row = 0;
            if (rowIndex < 0)
                row = grid.SelectedRowIndex;
            else 
                row = rowIndex;
            IHashObject data = grid.GetRowData(row);
            // The first argument is the unit as it was before the change; the new unit is already
            // in data.
            InternalSetUnit(oldData.GetValue<int>("unit"), grid, data);
            // The final true makes range failures throw rather than only show a message.
            CheckRange(grid, row, oldData, data, e, sender as Column, true);
        }

        // 根据新的计量单元设置标准数量、辅助数量1和辅助数量2
        private static void InternalSetUnit(int oldunit, DataGrid grid, IHashObject data)
        {
            // A zero discount is normalised to 1 before any price is derived from it in the
            // recalculation below.
            if (Func.ToQty(data.GetValue<double>("discount")) == 0)
                data["discount"] = 1;
            NumberColumn numberColumn;
            int newUnitValue = data.GetValue<int>("unit");
            // 进行运算的小数点位
            int decScal = 4;
            // Every conversion rounds to the price column's scale, falling back to 4 decimals when
            // the grid has no such NumberColumn.
            numberColumn = grid.FindColumn("price") as NumberColumn;
            if (numberColumn != null)
                decScal = numberColumn.DecimalScale;

            double baseqty = 0;
            // Unit -1 marks the assembly recalculation that ResetUnit requests. The real unit then
            // arrives in oldunit, quantities are derived from baseqty, and the price and amount
            // recalculation at the end is skipped.
            bool isAssembleCalc = (newUnitValue == -1);
            if (newUnitValue == -1)	//套装计算
            {
                // The real unit is written back into the row, and oldunit becomes 1 because
                // baseqty is expressed in the base unit.
                newUnitValue = oldunit;
                oldunit = 1;
                data["unit"] = newUnitValue;
                // baseqty has already been set by the caller; the bill quantity for the real unit
                // is derived from it.
                baseqty = Func.ToQty(data.GetValue<double>("baseqty"));
                if (newUnitValue == 1)
                {
                    data["qty"] = baseqty;
                    data["billunit"] = data.GetValue<string>("baseunit");
                }
                else if (newUnitValue == 2)
                {
                    // For the first auxiliary unit, qty is baseqty ÷ unitrate1; for example,
                    // baseqty 24 with unitrate1 12 gives qty 2.
                    data["qty"] = Func.ToQty(baseqty / data.GetValue<double>("unitrate1"));
                    data["billunit"] = data.GetValue<string>("billunitfz");
                }
                else if (newUnitValue == 3)
                {
                    // For the second auxiliary unit, qty is baseqty ÷ unitrate2.
                    data["qty"] = Func.ToQty(baseqty / data.GetValue<double>("unitrate2"));
                    data["billunit"] = data.GetValue<string>("billunitfz2");
                }

                // Both auxiliary quantities are recomputed from baseqty whatever the unit; for
                // example, baseqty 24 with unitrate2 6 gives fzqty2 4.
                data["fzqty"] = Func.ToQty(baseqty / data.GetValue<double>("unitrate1"));
                data["fzqty2"] = Func.ToQty(baseqty / data.GetValue<double>("unitrate2"));

                // For auxiliary units, unit prices are re-derived by dividing the existing amounts
                // by the new qty; for example, total 240 over qty 2 gives price 120. For the base
                // unit, the prices are left unchanged.
                if (newUnitValue == 2 || newUnitValue == 3)
                {
                    data["price"] = Func.ToBillPrice(data.GetValue<double>("total", 0) / data.GetValue<double>("qty"), decScal);
                    data["costprice"] = Func.ToBillPrice(data.GetValue<double>("costtotal", 0) / data.GetValue<double>("qty"), decScal);
                    data["discountprice"] = Func.ToBillPrice(data.GetValue<double>("discounttotal", 0) / data.GetValue<double>("qty"), decScal);
                    data["taxprice"] = Func.ToBillPrice(data.GetValue<double>("tax_total", 0) / data.GetValue<double>("qty"), decScal);
                }
            }
            else
            {
                // Normal unit change: the entered quantity keeps its number and is reinterpreted
                // in the new unit, while baseqty and the prices are converted.
                double qty = Func.ToQty(data.GetValue<double>("qty", 0));
                // 数量根据原单位转换成新的计量单元
                if (newUnitValue == 1)	//变为标准单位
                {
                    // In the base unit, the quantity is the base quantity, and the two auxiliary
                    // quantities are divided from it.
                    baseqty = qty;
                    data["billunit"] = data.GetValue<string>("baseunit");
                    data["fzqty"] = Func.ToQty(baseqty / data.GetValue<double>("unitrate1"));
                    data["fzqty2"] = Func.ToQty(baseqty / data.GetValue<double>("unitrate2"));

                    // A price per first auxiliary unit is divided by unitrate1; for example, 60
                    // with rate 12 gives 5 per base unit. A previous unit of 1 leaves the prices
                    // unchanged.
                    if (oldunit == 2)	//变更为默认单位的价格
                    {
                        data["price"] = Func.ToBillPrice(data.GetValue<double>("price", 0) / data.GetValue<double>("unitrate1"), decScal);
                        data["costprice"] = Func.ToBillPrice(data.GetValue<double>("costprice", 0) / data.GetValue<double>("unitrate1"), decScal);

                    }
                    else if (oldunit == 3)//变更为默认单位的价格
                    {
                        // A price per second auxiliary unit is divided by unitrate2 to get the
                        // base-unit price.
                        data["price"] = Func.ToBillPrice(data.GetValue<double>("price", 0) / data.GetValue<double>("unitrate2"), decScal);
                        data["costprice"] = Func.ToBillPrice(data.GetValue<double>("costprice", 0) / data.GetValue<double>("unitrate2"), decScal);
                    }
                }
                else if (newUnitValue == 2)	//变为辅助单位1
                {
                    // baseqty = qty × unitrate1; for example, qty 2 with rate 12 gives 24, and
                    // fzqty takes the entered quantity.
                    baseqty = Func.ToQty(qty * data.GetValue<double>("unitrate1"));
                    data["billunit"] = data.GetValue<string>("billunitfz");
                    data["fzqty"] = qty;
                    data["fzqty2"] = Func.ToQty(baseqty / data.GetValue<double>("unitrate2"));
                    // A base-unit price is multiplied by unitrate1; for example, 5 becomes 60 per
                    // first auxiliary unit.
                    if (oldunit == 1)	//变更为辅助单位的价格
                    {
                        data["price"] = Func.ToBillPrice(data.GetValue<double>("price", 0) * data.GetValue<double>("unitrate1"), decScal);
                        data["costprice"] = Func.ToBillPrice(data.GetValue<double>("costprice", 0) * data.GetValue<double>("unitrate1"), decScal);
                    }
                    else if (oldunit == 3)
                    {
                        // From the second to the first auxiliary unit, the price is divided by
                        // unitrate2 and multiplied by unitrate1; for example, 30 with rates 6 and
                        // 12 gives 60.
                        data["price"] = Func.ToBillPrice(data.GetValue<double>("price", 0) / data.GetValue<double>("unitrate2") * data.GetValue<double>("unitrate1"), decScal);
                        data["costprice"] = Func.ToBillPrice(data.GetValue<double>("costprice", 0) / data.GetValue<double>("unitrate2") * data.GetValue<double>("unitrate1"), decScal);
                    }
                }
                else if (newUnitValue == 3)
                {
                    // baseqty = qty × unitrate2, and fzqty2 takes the entered quantity.
                    baseqty = Func.ToQty(qty * data.GetValue<double>("unitrate2"));
                    data["billunit"] = data.GetValue<string>("billunitfz2");
                    data["fzqty"] = Func.ToQty(baseqty / data.GetValue<double>("unitrate1"));
                    data["fzqty2"] = qty;
                    // A base-unit price is multiplied by unitrate2 to get the price per second
                    // auxiliary unit.
                    if (oldunit == 1)	//变更为辅助单位的价格
                    {
                        data["price"] = Func.ToBillPrice(data.GetValue<double>("price", 0) * data.GetValue<double>("unitrate2"), decScal);
                        data["costprice"] = Func.ToBillPrice(data.GetValue<double>("costprice", 0) * data.GetValue<double>("unitrate2"), decScal);
                    }
                    else if (oldunit == 2)
                    {
                        // From the first to the second auxiliary unit, the price is divided by
                        // unitrate1 and multiplied by unitrate2.
                        data["price"] = Func.ToBillPrice(data.GetValue<double>("price", 0) / data.GetValue<double>("unitrate1") * data.GetValue<double>("unitrate2"), decScal);
                        data["costprice"] = Func.ToBillPrice(data.GetValue<double>("costprice", 0) / data.GetValue<double>("unitrate1") * data.GetValue<double>("unitrate2"), decScal);
                    }
                }
                // baseqty is written only in this branch; for a unit other than 1, 2 or 3 it stays
                // 0. The assembly branch keeps the baseqty already in the row.
                data["baseqty"] = baseqty;
            }
            // 根据单位换算率针对辅助数量赋值
            if (!GlobalStaticParams.CheckSysCon(144))
            {
                // Unless GlobalStaticParams.CheckSysCon(144) returns true, an auxiliary quantity
                // whose conversion rate is 1 is stored as 0.
                if (Func.ToUnitRate(data.GetValue<double>("unitrate1")) == 1)
                    data["fzqty"] = 0;
                if (Func.ToUnitRate(data.GetValue<double>("unitrate2")) == 1)
                    data["fzqty2"] = 0;
            }

            // 重新计算套装
            data["assemblageqty"] = CommonFunc.ComputeFz2(
                    data.GetValue<string>("baseunit", ""),
                    data.GetValue<string>("billunitfz", ""),
                    data.GetValue<string>("billunitfz2", ""),
                    data.GetValue<double>("baseqty"),
                    data.GetValue<double>("unitrate1"),
                    data.GetValue<double>("unitrate2"));
            // 如果不是套装设置，则进行价格及金额的计算
            if (!isAssembleCalc)
            {                
                // Normal unit changes only: prices and amounts are recalculated as in
                // GridPriceColumnChange, starting from the converted price rounded to its column's
                // scale.
                numberColumn = grid.FindColumn("price") as NumberColumn;
                if (numberColumn != null)
                    data["price"] = Func.ToBillPrice(data.GetValue<double>("price"), numberColumn.DecimalScale);
                // 折扣价
                data["discountprice"] = Func.ToQty(data.GetValue<double>("discount")) * Func.ToTaxPrice(data.GetValue<double>("price"));
                // discountprice = discount × price, rounded to its column's scale before taxprice
                // is derived.
                numberColumn = grid.FindColumn("discountprice") as NumberColumn;
                if (numberColumn != null)
                    data["discountprice"] = Func.ToBillPrice(data.GetValue<double>("discountprice"), numberColumn.DecimalScale);
                // 含税价
                if (Func.ToTaxPrice(data.GetValue<double>("discountprice")) == 0)
                    data["taxprice"] = 0;
                else
                    data["taxprice"] = Func.ToTaxPrice((1 + data.GetValue<double>("tax") / 100) * data.GetValue<double>("discountprice"));
                // taxprice is zero when discountprice rounds to zero; otherwise it is
                // discountprice × (1 + tax/100). It is then rounded to its column's scale.
                numberColumn = grid.FindColumn("taxprice") as NumberColumn;
                if (numberColumn != null)
                    data["taxprice"] = Func.ToBillPrice(data.GetValue<double>("taxprice"), numberColumn.DecimalScale);

                // With a quantity, the amounts, including the cost amount, are rebuilt from qty
                // and the converted prices. With zero quantity, the amounts are kept as they were.
                if (Math.Abs(Func.ToQty(data.GetValue<double>("qty"))) > 1e-07)
                {
                    // 不含税金额
                    data["total"] = Func.ToTotal(data.GetValue<double>("qty") * data.GetValue<double>("price"));
                    // 不含税成本
                    data["costtotal"] = Func.ToTotal(data.GetValue<double>("qty") * data.GetValue<double>("costprice"));
                    // 折扣额
                    data["discounttotal"] = Func.ToTotal(data.GetValue<double>("total") * data.GetValue<double>("discount"));
                    // 含税金额
                    data["tax_total"] = Func.ToTotal(data.GetValue<double>("discounttotal") * (1 + data.GetValue<double>("tax") / 100));
                    // 税额
                    data["taxtotal"] = data.GetValue<double>("tax_total") - data.GetValue<double>("discounttotal");

                    // 折扣价
                    data["discountprice"] = data.GetValue<double>("discounttotal") / Func.ToQty(data.GetValue<double>("qty"));
                    // discountprice is re-derived from the rounded discounttotal ÷ qty so that it
                    // matches the amount.
                    numberColumn = grid.FindColumn("discountprice") as NumberColumn;
                    if (numberColumn != null)
                        data["discountprice"] = Func.ToBillPrice(data.GetValue<double>("discountprice"), numberColumn.DecimalScale);
                    // 含税价
                    if (Func.ToTaxPrice(data.GetValue<double>("discountprice")) == 0)
                        data["taxprice"] = 0;
                    else
                        data["taxprice"] = data.GetValue<double>("tax_total") / Func.ToQty(data.GetValue<double>("qty"));
                    // taxprice, taken from tax_total ÷ qty unless discountprice is zero, is
                    // rounded to its column's scale.
                    numberColumn = grid.FindColumn("taxprice") as NumberColumn;
                    if (numberColumn != null)
                        data["taxprice"] = Func.ToBillPrice(data.GetValue<double>("taxprice"), numberColumn.DecimalScale);
                }
            }
        }

        // 单位相关字段重置
        public static void ResetUnit(DataGrid grid, IHashObject rowdata)
        {
            // Does nothing for a missing row or a row without a unit field; it only edits rowdata
            // and does not write to the grid.
            if (rowdata == null || !rowdata.ContainsKey("unit"))
                return;
            // The incoming qty is taken as a base-unit quantity; for example, qty 24 with unit 2
            // and unitrate1 12 ends as baseqty 24, qty 2 and price = total ÷ 2.
            rowdata["baseqty"] = rowdata["qty"];
            int newUnitValue = rowdata.GetValue<int>("unit");
            // With zero quantity, only the displayed unit name is set to match the unit code.
            if (Func.ToQty(rowdata.GetValue<double>("qty")) == 0)
            {
                if (newUnitValue == 1)
                    rowdata["billunit"] = rowdata.GetValue<string>("baseunit");
                else if (newUnitValue == 2)
                    rowdata["billunit"] = rowdata.GetValue<string>("billunitfz");
                else if (newUnitValue == 3)
                    rowdata["billunit"] = rowdata.GetValue<string>("billunitfz2");
            }
            else
            {
                rowdata["unit"] = -1;       // 赋值为-1可避免对套装进行单位相关运算
                // The real unit travels as oldunit; InternalSetUnit puts it back into the row,
                // derives quantities from baseqty, and skips the price and amount recalculation.
                // The grid is only used to read the price column's scale.
                InternalSetUnit(newUnitValue, grid, rowdata);
            }
        }

        #endregion    
    }
}
