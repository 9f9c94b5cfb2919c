/*
 * Fills bill grid rows for an opening stock bill from products chosen in a selector. A chosen
 * product may first merge into an existing row: a serial-filtered product adds one unit and its
 * serial to a row with the same product, and a scanned product adds one unit to a row with the
 * same product and unit. Otherwise a target row is picked, cleared and filled with product,
 * warehouse, tracking and free-field values, then written back before quantity calculations and
 * column formulas run. After the loop, selection, the serial-number grid and column focus are
 * updated from flags set during it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using ClientCommonLibrary.Bills.BillsCalc;

namespace IndustryTradeClient.StockManage.Bills.BillSelector
{
    public class BillIniGoodsStockGridSelector : CommonClient.Bills.BillSelector.GridColumnSelector
    {
        /// <summary>
        /// Replaced by the constructor's form, which supplies the warehouse, business unit and bill
        /// date editors and the Action used for column formulas.
        /// </summary>
        private BillIniGoodsStockForm form = new BillIniGoodsStockForm();
		
		public BillIniGoodsStockGridSelector(CMXWGrid grid, ClientCommonLibrary.Bills.Common.TBills ABills, BillIniGoodsStockForm form)
			: base(grid, ABills)
		{
            this.form = form;
		}


        protected override void SetPtypeColumn(System.Collections.Generic.List<ClientCommonLibrary.Common.BaseInfo> records)
        {
            // needFocusNextRow is reset on each call and set true only inside the loop;
            // needFocusNextColumn is only ever cleared here, so its incoming value decides the
            // final focus move unless a record clears it.
            needFocusNextRow = false;
            // Target for the first record; later records and the merge branches replace it.
            IHashObject row = grid.SelectedRowData;
            string defaultKTypeId = "";
            for (int i = 0; i < records.Count; i++)
            {
                Ptype ptype = (Ptype)records[i];
                if (ptype.IsFitlerSN)
                {
                    // Looks for a row with the same ptypeid; a negative index means none, and the
                    // product then falls through to normal row filling.
                    int rowIndex = FindSerialNoSame("ptypeid", ptype, false);
                    if (rowIndex >= 0)
                    {
                        row = grid.FindRowData(rowIndex);
                        // When the serial is already in that row's serial list nothing changes;
                        // either way the record is consumed by continue, so no new row is added.
                        if (!FindSameSerialNo(grid, row.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField.pserialno].szDataBaseName), ptype.FitlerSN))
                        {
                            // The clone keeps the pre-increment values that GridQtyColumnChange
                            // compares against.
                            IHashObject oldRow = row.Clone();
                            row[grid.CMVchNumbers[TBillColumnNumField.qty].szDataBaseName] = row.GetValue<double>(grid.CMVchNumbers[TBillColumnNumField.qty].szDataBaseName) + 1;
                            grid.ModifyRowData(rowIndex, row, true);
                            Column column = grid.FindColumn(grid.CMVchNumbers[TBillColumnNumField.qty].szDataBaseName);
                            double newValue = row.GetValue<double>(column.DataField);
                            // The change is described as exactly one unit, so qty 4 becoming 5 is
                            // passed as new 5 and old 4, and dependent amounts are recalculated
                            // from that step.
                            double oldValue = newValue - 1;
                            ColumnChangeEventArgs e1 = new ColumnChangeEventArgs(row, rowIndex, column, newValue, oldValue);
                            BillCalc.GridQtyColumnChange(column, e1, rowIndex, true, oldRow);
                            (form.Action as ClientCommonLibrary.Common.BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.qty].szDataBaseName, rowIndex, false);
                            // The serial is added after the recalculation, to the row already
                            // written back to the grid.
                            AddOneSerialNo(row, ptype.FitlerSN, ptype.FitlerSNComment);
                        }
                        needFocusNextColumn = false;
                        continue;
                    }
                }
                bool needSetHKTypeId = false;
                // Scanned products merge only when CostMode is not 3; products with CostMode 3
                // always get a row of their own.
                if (ptype.isScan && ptype.CostMode != 3)
                {
                    // A match needs both the product id and its default unit, so the same product
                    // in another unit gets a new row.
                    int rowIndex = FindSameByPtypeAndUnit(ptype.TypeId, ptype.DefaultUnitId);
                    if (rowIndex >= 0)
                    {
                        row = grid.FindRowData(rowIndex);
                        IHashObject oldRow = row.Clone();
                        row[FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName] = row.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName) + 1;
                        grid.ModifyRowData(rowIndex, row, true);
                        Column column = grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName);
                        double newValue = row.GetValue<double>(column.DataField);
                        double oldValue = newValue - 1;
                        ColumnChangeEventArgs e1 = new ColumnChangeEventArgs(row, rowIndex, column, newValue, oldValue);
                        BillCalc.GridQtyColumnChange(column, e1, rowIndex, true, oldRow);
                        (form.Action as ClientCommonLibrary.Common.BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.qty].szDataBaseName, rowIndex, false);
                        needFocusNextColumn = false;
                        continue;
                    }
                    else
                    {
                        // The selected row already holds a product, so the scanned product must go
                        // to an empty row instead of overwriting it.
                        if (grid.SelectedRowData != null && grid.SelectedRowData.ContainsKey("ptypeid") && !string.IsNullOrEmpty(grid.SelectedRowData["ptypeid"].ToString()))
                        {
                            needSetHKTypeId = true;
                        }
                    }
                }
                int AddGridRow = 0;
                // The first record without needSetHKTypeId writes into the selected row and leaves
                // AddGridRow at 0; every other record goes to the next empty row after the
                // selected index.
                if (i > 0 || needSetHKTypeId)
                {
                    AddGridRow = grid.GetNextEmptyRow(grid.SelectedRowIndex, "ptypeid");
                    row = grid.CMGetRowData(AddGridRow);
                }
                if (row == null)
                    row = new HashObject();
                // Computed before row.Clear because it reads the row's current ktypeid; an empty
                // result falls back to the product's own KtypeId.
                defaultKTypeId = GetAutoDefaultKtype(
                    row.GetValue<string>("ktypeid"),
                    ptype.TypeId,
                    form.edtKType.Value.ToString(),
                    ptype.KtypeId
                );
                if (defaultKTypeId.Equals(string.Empty))
                    defaultKTypeId = ptype.KtypeId;
                // Clearing drops every value left from the row's previous content, so only the
                // fields set below remain.
                row.Clear();
                row["ktypeid"] = defaultKTypeId;
                // Code and full name are looked up in the local base-info cache by the chosen
                // warehouse id.
                row["kusercode"] = LocalBaseInfo.GetBasicLocalValueByString("stock", "kusercode", defaultKTypeId);
                row["kfullname"] = LocalBaseInfo.GetBasicLocalValueByString("stock", "kfullname", defaultKTypeId);
                row["ptypeid"] = ptype.TypeId;
                row["pfullname"] = ptype.FullName;
                row["pusercode"] = ptype.UserCode;
                row["type"] = ptype.Type;
                row["standard"] = ptype.Standard;
                row["barcode"] = ptype.Barcode;
                row["area"] = ptype.Area;
                row["unit1"] = ptype.Unit;
                row["unitrate1"] = ptype.UnitRate1;
                row["unitrate2"] = ptype.UnitRate2;
                row["pname"] = ptype.Name;
                row["pnamepy"] = ptype.NamePy;
                row["comment1"] = ptype.Comment1;
                row["comment2"] = ptype.Comment2;
                row["comment3"] = ptype.Comment3;
                row["comment4"] = ptype.Comment4;
                row["comment5"] = ptype.Comment5;
                row["comment6"] = ptype.Comment6;
                row["comment7"] = ptype.Comment7;
                row["comment8"] = ptype.Comment8;
                row["pcostmode"] = ptype.pCostModeName;
                row["parea"] = ptype.Area;
                row["psafedaycount"] = ptype.Safedaycount;
                row["pcomment"] = ptype.Comment;
                row["punitother"] = ptype.UnitOther;//商品其它换算
                row["billunit"] = ptype.DefaultUnit;
                row["unitfz"] = ptype.UnitFz;
                row["baseunit"] = ptype.Unit;
                row["billunitfz"] = ptype.Unit2;
                row["billunitfz2"] = ptype.Unit3;
                row["pbrandtypename"] = ptype.BrandName;
                row["unit"] = ptype.DefaultUnitId;
                row["discount"] = 1;
                // Each written row gets a new GUID.
                row["serialguid"] = Guid.NewGuid().ToString();
                row["manageblockno"] = ptype.ManageBlockNo;
                row["managecustom1"] = ptype.ManageCustom1;
                row["managecustom2"] = ptype.ManageCustom2;
                row["managecustom3"] = ptype.ManageCustom3;
                row["managecustom4"] = ptype.ManageCustom4;
                row["manageserialno"] = ptype.ManageSerialNo;
                // Block, custom and type fields are copied only when the matching management flag
                // equals 1.
                if (ptype.ManageBlockNo == 1)
                {
                    row["blockno"] = ptype.BlockNo;
                    row["prodate"] = ptype.ProDate;
                }
                if (ptype.ManageCustom1 == 1)
                {
                    row["ftypeid"] = ptype.ftypeid;
                    row["ct1fullname"] = ptype.CustomName1;
                }
                if (ptype.ManageCustom2 == 1)
                {
                    row["stypeid"] = ptype.stypeid;
                    row["ct2fullname"] = ptype.CustomName2;
                }
                if (ptype.ManageCustom3 == 1)
                    row["c3typeid"] = ptype.CustomName3;
                if (ptype.ManageCustom4 == 1)
                    row["c4typeid"] = ptype.CustomName4;
                row[FBills.BillMainFields[TBillColumnNumField.saleprice].szDataBaseName] = ptype.PrePrice4; //销售单价
                // Quantity is 1 for serial-filtered products and for scanned products with
                // CostMode not 3, otherwise the product's InputQty.
                if (ptype.IsFitlerSN)
                {
                    row[FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName] = 1;
                    AddOneSerialNo(row, ptype.FitlerSN, ptype.FitlerSNComment);
                }
                else if (ptype.isScan && ptype.CostMode != 3)
                    row[FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName] = 1;
                else
                    row[FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName] = ptype.InputQty;
                // The free-field parameters combine bill-level values from the form with the row's
                // warehouse, custom, block and unit values, using empty strings and unit 1 when a
                // value is missing.
                TBillFreeDomParam freeParam = new TBillFreeDomParam();
                freeParam.VchType = FBills.vchtype;
                freeParam.ProcNames = FBills.BillFreeDomProcNames;
                freeParam.BillDate = form.edtBillDate.Text;
                freeParam.BtypeId = form.edtBType.Value.ToString();
                freeParam.KtypeId = row.GetValue<string>("ktypeid", "");
                freeParam.PtypeId = ptype.TypeId;
                freeParam.Custom1 = row.GetValue<string>("ftypeid", "");
                freeParam.Custom2 = row.GetValue<string>("stypeid", "");
                freeParam.Custom3 = row.GetValue<string>("c3typeid", "");
                freeParam.Custom4 = row.GetValue<string>("c4typeid", "");
                freeParam.BlockNo = row.GetValue<string>("blockno", "");
                freeParam.ProDate = row.GetValue<string>("prodate", "");
                freeParam.BillUnit = row.GetValue<int>("unit", 1);
                GetGridFreeDomValue(grid, row, freeParam);
                // The object FormatRowData returns replaces row and is what gets stored.
                row = FormatRowData(grid, row);
                // Same split as the target choice above: the selected row for the first record,
                // AddGridRow otherwise; both calls also append a row.
                if (i == 0 && !needSetHKTypeId)
                {
                    grid.ModifySelRowDataAndAppendRow(row);
                }
                else
                {
                    grid.ModifyRowDataAndAppendRow(AddGridRow, row);
                }
                IHashObject oldRow1 = row.Clone();
                Column currColumn1 = grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName);
                int rowIndex1 = AddGridRow;
                // AddGridRow stays 0 when the selected row was used, and 0 is then replaced by the
                // selected index.
                if (rowIndex1 == 0)
                    rowIndex1 = grid.SelectedRowIndex;
                // An old value of 0 makes the calculation treat the whole quantity as newly
                // entered.
                ColumnChangeEventArgs e = new ColumnChangeEventArgs(row, rowIndex1, currColumn1, row.GetValue<double>(currColumn1.DataField), 0);
                BillCalc.GridQtyColumnChange(currColumn1, e, rowIndex1, true, oldRow1);
                (form.Action as ClientCommonLibrary.Common.BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.qty].szDataBaseName, rowIndex1, false);
                (form.Action as ClientCommonLibrary.Common.BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.qty].szDataBaseName, rowIndex1, true);

                // && binds before ||, so this reads (serial-filtered and CheckSysCon(151)) or
                // (scanned and CheckSysCon(129)); either one moves focus to a new row instead of
                // the next column.
                if (ptype.IsFitlerSN 
                    && GlobalStaticParams.CheckSysCon(151)
                    || ptype.isScan
                    && GlobalStaticParams.CheckSysCon(129))
                {
                    needFocusNextColumn = false;
                    needFocusNextRow = true;
                }
            }
            // Done once after all records, selecting the next empty row.
            if (needFocusNextRow)
                grid.SelectedRowIndex = grid.GetNextEmptyRow();
            RefreshSerialNoGrid(grid);
            // Focuses the editable column after the current one unless a record cleared the flag;
            // nothing is focused when no such column exists.
            if (needFocusNextColumn)
            {
                Column column = FindNextEditColumn(grid, grid.FocusedColumn.DataField);
                if (column != null)
                    column.Focus();
            }
        }
    }
}
