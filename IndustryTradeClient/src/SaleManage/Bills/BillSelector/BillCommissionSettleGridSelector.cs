/*
 * Adds products picked in a selector to a commission settlement bill grid, merging repeats into
 * existing rows. SetPtypeColumn overrides the GridColumnSelector hook. When FindSerialNoSame
 * returns a row for a serial-number product, or a scanned product matches a row by product and
 * default unit, that row's quantity rises by one and the form's action reprices it. Other records
 * are written to a cleared row, either the selected one or the next empty one, with quantity, tax
 * and free-field values; quantity and price change events plus formulas then recalculate amounts.
 * Focus moves once all records are processed.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Bills.BillsCalc;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeServer;
using CommonClient.Bills.BillSelector;

namespace IndustryTradeClient.SaleManage.Bills.BillSelector
{
    /// <summary>
    /// Grid selector for the commission settlement form. Bill date, btype and the action used for
    /// repricing come from the form passed to the constructor, which replaces the field's initial
    /// instance.
    /// </summary>
    public class BillCommissionSettleGridSelector : GridColumnSelector
    {
        private BillCommissionSettleForm form = new BillCommissionSettleForm();
        public BillCommissionSettleGridSelector(CMXWGrid grid, TBills fbills, BillCommissionSettleForm form)
            : base(grid, fbills)
        {
            this.form = form;
        }

        /// <summary>
        /// Processes records in order. A merged record ends its iteration with continue and writes
        /// no new row, while later new records always go to the next empty row because i is above
        /// 0.
        /// </summary>
        protected override void SetPtypeColumn(List<BaseInfo> records)
        {
            needFocusNextRow = false;
            IHashObject tRow = grid.SelectedRowData;
            for (int i = 0; i < records.Count; i++)
            {
                #region
                Ptype ptype = (Ptype)records[i];
                // For a serial-number product, a row index of 0 or more from FindSerialNoSame
                // means the record is added to that row instead of a new one.
                if (ptype.IsFitlerSN)
                {
                    int xRole = FindSerialNoSame("ptypeid", ptype, false);
                    if (xRole >= 0)
                    {
                        tRow = grid.FindRowData(xRole);
                        IHashObject oldRow = tRow.Clone();
                        // Quantity goes up by one. For example, a row at 3 becomes 4, and the
                        // change event below reports new 4 and old 3, with the clone as the prior
                        // row; the action then reprices by quantity and reruns the formulas.
                        tRow[grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName] = tRow.GetValue<double>(grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName) + 1;

                        grid.ModifyRowData(xRole, tRow, true);
                        Column column = grid.FindColumn(grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName);
                        double newValue = tRow.GetValue<double>(column.DataField);
                        double oldValue = newValue - 1;
                        ColumnChangeEventArgs e = new ColumnChangeEventArgs(tRow, xRole, column, newValue, oldValue);
                        BillCalc.GridQtyColumnChange(column, e, xRole, true, oldRow);

                        ((BillCommissionSettleAction)form.Action).SetPriceByQty(grid, xRole);
                        ((BillForm)form.Action).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName, xRole);

                        // The serial is logged on the merged row after repricing.
                        // needFocusNextColumn is cleared so focus does not jump to the next column
                        // after the loop.
                        AddOneSerialNo(tRow, ptype.FitlerSN, ptype.FitlerSNComment);
                        needFocusNextColumn = false;
                        continue;
                    }
                }
                bool addrecord = false;
                // Scanned products whose cost mode is not 3 are merged by product and default
                // unit. The same item scanned twice in one unit raises a single row to quantity 2,
                // while a different unit gets its own row.
                if (ptype.isScan && ptype.CostMode != 3)
                {
                    int xRole = FindSameByPtypeAndUnit(ptype.TypeId, ptype.DefaultUnitId);
                    if (xRole >= 0)
                    {
                        tRow = grid.FindRowData(xRole);
                        IHashObject oldRow = tRow.Clone();
                        // This is the same increment as the serial branch, but the quantity key
                        // comes from the bill's field table rather than the grid's number columns,
                        // and no serial is added.
                        tRow[FBills.BillMainFields[TBillColumnNumField.Qty].szDataBaseName] = tRow.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.Qty].szDataBaseName) + 1;


                        grid.ModifyRowData(xRole, tRow, true);


                        Column column = grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.Qty].szDataBaseName);
                        double newValue = tRow.GetValue<double>(column.DataField);
                        double oldValue = newValue - 1;
                        ColumnChangeEventArgs e = new ColumnChangeEventArgs(tRow, xRole, column, newValue, oldValue);
                        BillCalc.GridQtyColumnChange(column, e, xRole, true, oldRow);
                        needFocusNextColumn = false;


                        ((BillCommissionSettleAction)form.Action).SetPriceByQty(grid, xRole);
                        ((BillForm)form.Action).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName, xRole);

                        continue;
                    }
                    // With no match, if the selected row already holds a product, addrecord sends
                    // this record to the next empty row instead of overwriting it.
                    if (grid.SelectedRowData != null && grid.SelectedRowData.ContainsKey("ptypeid") && !string.IsNullOrEmpty(grid.SelectedRowData["ptypeid"].ToString()))
                    {
                        addrecord = true;
                    }
                }
                int rowIndex = 0;
                // The selected row is reused only for the first record, and only when addrecord is
                // false.
                if (i > 0 || addrecord)
                {
                    rowIndex = grid.GetNextEmptyRow(grid.SelectedRowIndex, "ptypeid");
                    tRow = grid.CMGetRowData(rowIndex);
                }
                if (tRow == null)
                    tRow = new HashObject();
                // detailsign survives the Clear, and a value of 0 later decides whether the price
                // lookup runs.
                int detailsign = tRow.GetValue<int>("detailsign", 0);
                tRow.Clear();
                tRow["detailsign"] = detailsign;
                //设置商品上的数据
                tRow["ptypeid"] = ptype.TypeId;
                tRow["pfullname"] = ptype.FullName;
                tRow["pusercode"] = ptype.UserCode;
                tRow["type"] = ptype.Type;
                tRow["standard"] = ptype.Standard;
                tRow["barcode"] = ptype.Barcode;
                tRow["area"] = ptype.Area;
                tRow["unit1"] = ptype.Unit;
                tRow["unitrate1"] = ptype.UnitRate1;
                tRow["unitrate2"] = ptype.UnitRate2;
                tRow["pname"] = ptype.Name;
                tRow["pnamepy"] = ptype.NamePy;
                tRow["comment1"] = ptype.Comment1;
                tRow["comment2"] = ptype.Comment2;
                tRow["comment3"] = ptype.Comment3;
                tRow["comment4"] = ptype.Comment4;
                tRow["comment5"] = ptype.Comment5;
                tRow["comment6"] = ptype.Comment6;
                tRow["comment7"] = ptype.Comment7;
                tRow["comment8"] = ptype.Comment8;
                tRow["pcostmode"] = ptype.pCostModeName;
                tRow["parea"] = ptype.Area;
                tRow["psafedaycount"] = ptype.Safedaycount;
                tRow["pcomment"] = ptype.Comment;
                tRow["punitother"] = ptype.UnitOther;
                // The row takes the product's default unit and its unit id, which the free-field
                // and price lookups later read as BillUnit.
                tRow["billunit"] = ptype.DefaultUnit;
                tRow["unitfz"] = ptype.UnitFz;
                tRow["baseunit"] = ptype.Unit;
                tRow["billunitfz"] = ptype.Unit2;
                tRow["billunitfz2"] = ptype.Unit3;
                tRow["pbrandtypename"] = ptype.BrandName;
                tRow["unit"] = ptype.DefaultUnitId;
                tRow["discount"] = 1;
                tRow["serialguid"] = Guid.NewGuid().ToString();
                tRow["manageblockno"] = ptype.ManageBlockNo;
                tRow["managecustom1"] = ptype.ManageCustom1;
                tRow["managecustom2"] = ptype.ManageCustom2;
                tRow["managecustom3"] = ptype.ManageCustom3;
                tRow["managecustom4"] = ptype.ManageCustom4;
                if (ptype.ManageBlockNo == 1)
                {
                    tRow["blockno"] = ptype.BlockNo;
                    tRow["prodate"] = ptype.ProDate;
                }
                if (ptype.ManageCustom1 == 1)
                {
                    tRow["ftypeid"] = ptype.ftypeid;
                    tRow["ct1fullname"] = ptype.CustomName1;
                }
                if (ptype.ManageCustom2 == 1)
                {
                    tRow["stypeid"] = ptype.stypeid;
                    tRow["ct2fullname"] = ptype.CustomName2;
                }
                if (ptype.ManageCustom3 == 1)
                    tRow["c3typeid"] = ptype.CustomName3;
                if (ptype.ManageCustom4 == 1)
                    tRow["c4typeid"] = ptype.CustomName4;
                // The tax rate is seeded from the product when the bill has a tax column; the
                // price lookup may overwrite it below.
                if (FBills.BillMainFields[TBillColumnNumField.Tax].szDataBaseName != "")
                    tRow[FBills.BillMainFields[TBillColumnNumField.Tax].szDataBaseName] = ptype.TaxRate;
                else
                {
                    tRow[FBills.BillMainFields[TBillColumnNumField.Tax].szDataBaseName] = 0;
                }
                // Serial-number products and scans with cost mode other than 3 start at quantity
                // 1, and serial products also log their serial on the row. Any other record takes
                // InputQty.
                double qty = 0;
                if (ptype.IsFitlerSN)
                {
                    qty = 1;
                    AddOneSerialNo(tRow, ptype.FitlerSN, ptype.FitlerSNComment);
                }
                else if (ptype.isScan && ptype.CostMode != 3)
                    qty = 1;
                else
                    qty = ptype.InputQty;
                tRow[grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName] = qty;

                // PrePrice4 fills the retail price column.
                tRow[grid.CMVchNumbers[TBillColumnNumField.RetailPrice].szDataBaseName] = ptype.PrePrice4;

                // The free-field lookup uses the row keys as set above and runs before
                // FormatRowData, so any values it writes are formatted too.
                TBillFreeDomParam FBillFreeDomParam = new TBillFreeDomParam();
                FBillFreeDomParam.VchType = FBills.vchtype;
                FBillFreeDomParam.ProcNames = FBills.BillFreeDomProcNames;
                FBillFreeDomParam.BillDate = form.edtBillDate.Text;
                FBillFreeDomParam.BtypeId = form.edtBType.Value.ToString();
                FBillFreeDomParam.KtypeId = tRow.GetValue<string>("ktypeid", "");
                FBillFreeDomParam.PtypeId = ptype.TypeId;
                FBillFreeDomParam.Custom1 = tRow.GetValue<string>("ftypeid", "");
                FBillFreeDomParam.Custom2 = tRow.GetValue<string>("stypeid", "");
                FBillFreeDomParam.Custom3 = tRow.GetValue<string>("c3typeid", "");
                FBillFreeDomParam.Custom4 = tRow.GetValue<string>("c4typeid", "");
                FBillFreeDomParam.BlockNo = tRow.GetValue<string>("blockno", "");
                FBillFreeDomParam.ProDate = tRow.GetValue<string>("prodate", "");
                FBillFreeDomParam.BillUnit = tRow.GetValue<int>("unit", 1);
                GetGridFreeDomValue(grid, tRow, FBillFreeDomParam);

                tRow = FormatRowData(grid, tRow);

                // The row goes to the selected row only for the first record with addrecord false;
                // otherwise it is written at rowIndex.
                if ((i == 0) && !addrecord)
                    grid.ModifySelRowDataAndAppendRow(tRow);
                else
                    grid.ModifyRowDataAndAppendRow(rowIndex, tRow);

                // The quantity change event treats the row as new, with old value 0 and new value
                // the quantity just written; the clone is the prior row.
                IHashObject oldQty = tRow.Clone();
                Column column1 = grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.Qty].szDataBaseName);
                // A rowIndex of 0 stands for the selected row, which is where a first record
                // without addrecord went.
                int trow_index = rowIndex;
                if (trow_index == 0)
                    trow_index = grid.SelectedRowIndex;
                ColumnChangeEventArgs e1 = new ColumnChangeEventArgs(tRow, trow_index, column1, tRow.GetValue<double>(column1.DataField), 0);
                BillCalc.GridQtyColumnChange(column1, e1, trow_index, true, oldQty);
                // When detailsign is 0, GetBillPtypePrice supplies price, discount and tax rate
                // from the bill date, btype, product keys, quantity and unit, with the incoming
                // discount fixed at 1.
                if (detailsign == 0)
                {
                    TBillPtypePriceParam FBillPtypePriceParam = new TBillPtypePriceParam();
                    FBillPtypePriceParam.VchType = FBills.vchtype;
                    FBillPtypePriceParam.ProcName = FBills.BillPtypePriceProcName;
                    FBillPtypePriceParam.BillDate = form.edtBillDate.Text;
                    FBillPtypePriceParam.BtypeId = form.edtBType.Value.ToString();
                    FBillPtypePriceParam.KtypeId = tRow.GetValue<string>("ktypeid", "");
                    FBillPtypePriceParam.PtypeId = ptype.TypeId;
                    FBillPtypePriceParam.Custom1 = tRow.GetValue<string>("ftypeid", "");
                    FBillPtypePriceParam.Custom2 = tRow.GetValue<string>("stypeid", "");
                    FBillPtypePriceParam.Custom3 = tRow.GetValue<string>("c3typeid", "");
                    FBillPtypePriceParam.Custom4 = tRow.GetValue<string>("c4typeid", "");
                    FBillPtypePriceParam.BlockNo = tRow.GetValue<string>("blockno", "");
                    FBillPtypePriceParam.ProDate = tRow.GetValue<string>("prodate", "");
                    FBillPtypePriceParam.Discount = 1;
                    FBillPtypePriceParam.TaxRate = tRow.GetValue<double>("tax", 0);
                    FBillPtypePriceParam.Qty = qty;
                    FBillPtypePriceParam.BillUnit = tRow.GetValue<int>("unit", 1);
                    TBillPtypePriceInfo FBillPtypePrice = GetBillPtypePrice(FBills, FBillPtypePriceParam);
                    tRow[grid.CMVchNumbers[TBillColumnNumField.Discount].szDataBaseName] = FBillPtypePrice.Discount;
                    tRow[grid.CMVchNumbers[TBillColumnNumField.Tax].szDataBaseName] = FBillPtypePrice.TaxRate;

                    // When IsFromQtyOrBtype is true, the IsFromAgio column is set to 1, but only
                    // if the bill has that column.
                    if (FBillPtypePrice.IsFromQtyOrBtype && !string.IsNullOrEmpty(grid.CMVchNumbers[TBillColumnNumField.IsFromAgio].szDataBaseName))
                        tRow[grid.CMVchNumbers[TBillColumnNumField.IsFromAgio].szDataBaseName] = 1;

                    // IsTaxPrice chooses whether the price goes to the TaxPrice or the Price
                    // column, and which change handler recalculates the row.
                    string szPriceColumn;
                    if (FBillPtypePrice.IsTaxPrice)
                        szPriceColumn = grid.CMVchNumbers[TBillColumnNumField.TaxPrice].szDataBaseName;
                    else
                        szPriceColumn = grid.CMVchNumbers[TBillColumnNumField.Price].szDataBaseName;

                    // The row is cloned before the price is written, so the event's old value is
                    // the column's prior price. On a fresh row that is 0, and the new value is the
                    // looked-up price.
                    oldQty = tRow.Clone();
                    Column column = grid.FindColumn(szPriceColumn);
                    ColumnChangeEventArgs e = new ColumnChangeEventArgs(tRow, trow_index, column, FBillPtypePrice.Price, oldQty.GetValue<double>(szPriceColumn));
                    tRow[szPriceColumn] = FBillPtypePrice.Price;

                    if (FBillPtypePrice.IsTaxPrice)
                        BillCalc.GridTaxPriceColumnChange(column, e, trow_index, true, oldQty);
                    else
                        BillCalc.GridPriceColumnChange(column, e, trow_index, true, oldQty);
                }

                ((BillForm)form.Action).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName, trow_index);
                ((BillForm)form.Action).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName, trow_index, true);

                // When switch 151 is on for a serial-number product, or switch 129 for a scanned
                // one, focus goes to the next empty row instead of the next column.
                if (((ptype.IsFitlerSN && GlobalStaticParams.CheckSysCon(151)) || (ptype.isScan && GlobalStaticParams.CheckSysCon(129))))
                {
                    needFocusNextColumn = false;
                    needFocusNextRow = true;
                }
                #endregion
            }
            // Focus is moved once after the loop. The serial grid is refreshed either way, so
            // serials from both merged and new rows are shown.
            if (needFocusNextRow)
                grid.SelectedRowIndex = grid.GetNextEmptyRow();
            RefreshSerialNoGrid(grid);
            if (needFocusNextColumn)
            {
                // The next editable column is searched from the focused one; a null result leaves
                // focus unchanged.
                Column column = FindNextEditColumn(grid, grid.FocusedColumn.DataField);
                if (column != null)
                    column.Focus();
            }
        }
    }
}
