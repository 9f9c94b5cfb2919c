/*
 * Turns a list of selected product records into rows of the bill grid, one record at a time.
 * SetPtypeColumn clears needFocusNextRow and passes the list to RecursionSetPtype. That method
 * handles the first record, removes it from the caller's list and calls itself until the list is
 * empty, then moves focus. A serial-filtered or scanned record that matches an existing row only
 * raises that row's quantity by one. Any other record goes through SetColumnData, which fills the
 * row, stores it and reruns the quantity, block-number and formula calculations. The inherited
 * needFocusNextColumn and needFocusNextRow flags carry focus decisions between these calls.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using CommonClient.Bills.BillSelector;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Bills.BillsCalc;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.BuyManage.Bills.BillSelector
{
    public class BillBuyBackGridSelector : GridColumnSelector
    {
        /// <summary>
        /// Replaced by the form passed to the constructor; its header controls and Action supply
        /// the warehouse, date, partner and the calculation helpers used below.
        /// </summary>
        private BillBuyBackForm form = new BillBuyBackForm();

        public BillBuyBackGridSelector(CMXWGrid grid, TBills fbills, BillBuyBackForm form)
            : base(grid, fbills)
        {
            this.form = form;
        }

        protected override void SetPtypeColumn(List<BaseInfo> records)
        {
            needFocusNextRow = false;
            // The original count travels with the shrinking list so each level can tell whether it
            // is handling the first record (Count equals recordCount).
            RecursionSetPtype(records, records.Count);
            // SetColumnData sets this flag under the system-setting condition at its end;
            // selection then jumps to the next empty row once all records are placed.
            if (needFocusNextRow)
                grid.SelectedRowIndex = grid.GetNextEmptyRow();
            base.RefreshSerialNoGrid(grid);
        }

        private void RecursionSetPtype(List<BaseInfo> records, int recordCount)
        {
            // Base case: if needFocusNextColumn is still set, focus moves to the next editable
            // column after the one currently focused.
            if (records.Count == 0)
            {
                if (needFocusNextColumn)
                {
                    Column ACol = FindNextEditColumn(grid, grid.FocusedColumn.DataField);
                    if (ACol != null)
                        ACol.Focus();
                }
                return;
            }
            IHashObject data = new HashObject();
            // Only the first record starts from the selected row's data; later records take the
            // next empty row further down.
            if (records.Count == recordCount)
                data = grid.SelectedRowData;
            string ktypeId = "";
            Ptype ptypeInfo = (Ptype)records[0];
            if (ptypeInfo.IsFitlerSN)
            {
                // A serial-filtered record merges into an existing row with the same ptypeid
                // instead of creating a new row.
                int index = FindSerialNoSame("ptypeid", ptypeInfo, false);
                if (index >= 0)
                {
                    data = grid.FindRowData(index);
                    //过滤后不为相同序列号时为情况2
                    if (!FindSameSerialNo(grid, data.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField.Icheckid].szDataBaseName), ptypeInfo.FitlerSN))
                    {
                        // The row is cloned before the increment so the quantity calculation sees
                        // the prior values; for quantity 2 the row becomes 3, and the event
                        // carries new 3, old 2.
                        IHashObject oldData = data.Clone();
                        data[grid.CMVchNumbers[TBillColumnNumField.NQty].szDataBaseName] = data.GetValue<double>(grid.CMVchNumbers[TBillColumnNumField.NQty].szDataBaseName) + 1;
                        grid.ModifyRowData(index, data, true);
                        Column column = grid.FindColumn(grid.CMVchNumbers[TBillColumnNumField.NQty].szDataBaseName);
                        double NewValue1 = data.GetValue<double>(column.DataField);
                        double Oldvalue = NewValue1 - 1;
                        ColumnChangeEventArgs e = new ColumnChangeEventArgs(data, index, column, NewValue1, Oldvalue);
                        BillCalc.GridQtyColumnChange(column, e, index, true, oldData);
                        ((form.Action as BillBuyBackAction)).AutoSetBlockNo(grid, index, false);
                        (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.NQty].szDataBaseName, index, false);
                        AddOneSerialNo(data, ptypeInfo.FitlerSN, ptypeInfo.FitlerSNComment);
                    }

                    // The record is consumed here whether or not the serial was already present,
                    // and focus stays in place.
                    needFocusNextColumn = false;
                    records.Remove(ptypeInfo);
                    RecursionSetPtype(records, recordCount);
                    return;
                }
            }

            bool otherSelectCheck = false;
            if (ptypeInfo.isScan && ptypeInfo.CostMode != 3)
            {
                // A scanned record whose CostMode is not 3 merges into a row with the same product
                // and default unit, adding one to its quantity the same way as the serial path.
                int index = FindSameByPtypeAndUnit(ptypeInfo.TypeId, ptypeInfo.DefaultUnitId);
                if (index >= 0)
                {
                    data = grid.FindRowData(index);
                    IHashObject oldData = data.Clone();
                    data[FBills.BillMainFields[TBillColumnNumField.NQty].szDataBaseName] = data.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.NQty].szDataBaseName) + 1;
                    grid.ModifyRowData(index, data, true);
                    Column column = grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.NQty].szDataBaseName);
                    double NewValue1 = data.GetValue<double>(column.DataField);
                    double Oldvalue = NewValue1 - 1;
                    ColumnChangeEventArgs e = new ColumnChangeEventArgs(data, index, column, NewValue1, Oldvalue);
                    BillCalc.GridQtyColumnChange(column, e, index, true, oldData);
                    ((form.Action as BillBuyBackAction)).AutoSetBlockNo(grid, index, false);
                    (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.NQty].szDataBaseName, index, false);
                    needFocusNextColumn = false;
                    records.Remove(ptypeInfo);
                    RecursionSetPtype(records, recordCount);
                    return;
                }
                else
                {
                    // With no matching row, a selected row that already holds a product must not
                    // be overwritten, so the scan goes to the next empty row.
                    if (grid.SelectedRowData != null && grid.SelectedRowData.ContainsKey("ptypeid") && !string.IsNullOrEmpty(grid.SelectedRowData["ptypeid"].ToString()))
                    {
                        //如果已录入了一条数据，表明后面要新增
                        otherSelectCheck = true;
                    }
                }
            }

            int InsertRowIndex = 0;
            // InsertRowIndex stays 0 for the first record on the selected row, and SetColumnData
            // reads 0 as that row; for three records, the first fills the selected row and the
            // second and third each take the next empty row below it.
            if (records.Count != recordCount || otherSelectCheck)
            {
                InsertRowIndex = grid.GetNextEmptyRow(grid.SelectedRowIndex, "ptypeid");
                data = grid.CMGetRowData(InsertRowIndex);
            }
            if (data == null)
                data = new HashObject();

            // The warehouse is chosen from the row's current ktypeid, the header warehouse and the
            // product's own; an empty result falls back to the product's KtypeId.
            ktypeId = GetAutoDefaultKtype(data.GetValue<string>("ktypeid"), ptypeInfo.TypeId, form.edtKType.Value.ToString(),  ptypeInfo.KtypeId);
            if (ktypeId.Equals(string.Empty))
                ktypeId = ptypeInfo.KtypeId;

            // detailsign is read before Clear wipes the row, so the tag survives into the
            // rewritten row and decides whether the price lookup runs.
            int nTag = data.GetValue<int>("detailsign", 0);
            data.Clear();
            SetColumnData(data, !(records.Count == recordCount && !otherSelectCheck) ? InsertRowIndex : 0, ktypeId, ptypeInfo, nTag);
            records.Remove(ptypeInfo);
            RecursionSetPtype(records, recordCount);
        }

        /// <summary>
        /// Builds the whole row in data, writes it at index (0 meaning the selected row), then
        /// reruns the calculations. Field order matters: the price and free-domain lookups read
        /// ktypeid, the custom ids, the block number and the date back from data, so those fields
        /// must be set first.
        /// </summary>
        private void SetColumnData(IHashObject data, int index, string ktypeId, Ptype ptypeInfo, int nTag)
        {
            data["ktypeid"] = ktypeId;
            data["kusercode"] = LocalBaseInfo.GetBasicLocalValueByString("stock", "kusercode", ktypeId);
            data["kfullname"] = LocalBaseInfo.GetBasicLocalValueByString("stock", "kfullname", ktypeId);
            data["detailsign"] = nTag;

            data["ptypeid"] = ptypeInfo.TypeId;
            data["pfullname"] = ptypeInfo.FullName;
            data["pusercode"] = ptypeInfo.UserCode;
            data["type"] = ptypeInfo.Type;
            data["standard"] = ptypeInfo.Standard;
            data["barcode"] = ptypeInfo.Barcode;
            data["parea"] = ptypeInfo.Area;
            data["unit1"] = ptypeInfo.Unit;
            data["unitrate1"] = ptypeInfo.UnitRate1;
            data["unitrate2"] = ptypeInfo.UnitRate2;
            data["pname"] = ptypeInfo.Name;
            data["pnamepy"] = ptypeInfo.NamePy;
            data["comment1"] = ptypeInfo.Comment1;
            data["comment2"] = ptypeInfo.Comment2;
            data["comment3"] = ptypeInfo.Comment3;
            data["comment4"] = ptypeInfo.Comment4;
            data["comment5"] = ptypeInfo.Comment5;
            data["comment6"] = ptypeInfo.Comment6;
            data["comment7"] = ptypeInfo.Comment7;
            data["comment8"] = ptypeInfo.Comment8;
            data["pcostmode"] = ptypeInfo.pCostModeName;
            data["parea"] = ptypeInfo.Area;
            data["psafedaycount"] = ptypeInfo.Safedaycount;
            data["pcomment"] = ptypeInfo.Comment;
            data["punitother"] = ptypeInfo.UnitOther;
            data["billunit"] = ptypeInfo.DefaultUnit;
            data["unitfz"] = ptypeInfo.UnitFz;
            data["baseunit"] = ptypeInfo.Unit;
            data["billunitfz"] = ptypeInfo.Unit2;
            data["billunitfz2"] = ptypeInfo.Unit3;
            data["pbrandtypename"] = ptypeInfo.BrandName;
            data["unit"] = ptypeInfo.DefaultUnitId;
            // Default discount of 1; the price lookup below replaces it when nTag is 0.
            data["discount"] = 1;
            // Each new row gets a fresh GUID.
            data["serialguid"] = Guid.NewGuid().ToString();
            data["btypeothercode"] = ptypeInfo.BtypeOtherCode;
            data["manageblockno"] = ptypeInfo.ManageBlockNo;
            data["managecustom1"] = ptypeInfo.ManageCustom1;
            data["managecustom2"] = ptypeInfo.ManageCustom2;
            data["managecustom3"] = ptypeInfo.ManageCustom3;
            data["managecustom4"] = ptypeInfo.ManageCustom4;
            data["manageserialno"] = ptypeInfo.ManageSerialNo;
            // Block number, production date and custom type fields are copied only when the
            // product is flagged to manage them, so unmanaged ones stay absent and the lookups
            // read them as empty.
            if (ptypeInfo.ManageBlockNo == 1)
            {
                data["blockno"] = ptypeInfo.BlockNo;
                data["prodate"] = ptypeInfo.ProDate;
            }
            if (ptypeInfo.ManageCustom1 == 1)
            {
                data["ftypeid"] = ptypeInfo.ftypeid;
                data["ct1fullname"] = ptypeInfo.CustomName1;
            }
            if (ptypeInfo.ManageCustom2 == 1)
            {
                data["stypeid"] = ptypeInfo.stypeid;
                data["ct2fullname"] = ptypeInfo.CustomName2;
            }
            if (ptypeInfo.ManageCustom3 == 1)
                data["c3typeid"] = ptypeInfo.CustomName3;
            if (ptypeInfo.ManageCustom4 == 1)
                data["c4typeid"] = ptypeInfo.CustomName4;
            // The product's tax rate goes under the bill's tax field when the bill names one.
            if (FBills.BillMainFields[TBillColumnNumField.PTaxt].szDataBaseName != "")
                data[FBills.BillMainFields[TBillColumnNumField.PTaxt].szDataBaseName] = ptypeInfo.TaxRate;
            else
                data[FBills.BillMainFields[TBillColumnNumField.PTaxt].szDataBaseName] = 0;

            double qty = 0;
            // Quantity is 1 for a serial-filtered record, whose filter serial is recorded, and 1
            // for a scan with a CostMode other than 3; otherwise it is the entered InputQty.
            if (ptypeInfo.IsFitlerSN)
            {
                qty = 1;
                AddOneSerialNo(data, ptypeInfo.FitlerSN, ptypeInfo.FitlerSNComment); 
            }
            else if (ptypeInfo.isScan && ptypeInfo.CostMode != 3)
                qty = 1;
            else
                qty = ptypeInfo.InputQty;

            data[grid.CMVchNumbers[TBillColumnNumField.NQty].szDataBaseName] = qty;
            data[grid.CMVchNumbers[(TBillColumnNumField)40].szDataBaseName] = ptypeInfo.PrePrice4;

            // The price lookup runs only for rows whose detailsign is 0, and it overwrites
            // discount, tax and price with the returned values.
            if (nTag == 0)
            {
                TBillPtypePriceParam basePriceParam = new TBillPtypePriceParam();
                basePriceParam.VchType = FBills.vchtype;
                basePriceParam.ProcName = FBills.BillPtypePriceProcName;
                basePriceParam.BillDate = form.edtBillDate.Text;
                basePriceParam.BtypeId = form.edtBType.Value.ToString();
                basePriceParam.KtypeId = data.GetValue<string>("ktypeid", "");
                basePriceParam.PtypeId = ptypeInfo.TypeId;
                basePriceParam.Custom1 = data.GetValue<string>("ftypeid", "");
                basePriceParam.Custom2 = data.GetValue<string>("stypeid", "");
                basePriceParam.Custom3 = data.GetValue<string>("c3typeid", "");
                basePriceParam.Custom4 = data.GetValue<string>("c4typeid", "");
                basePriceParam.BlockNo = data.GetValue<string>("blockno", "");
                basePriceParam.ProDate = data.GetValue<string>("prodate", "");
                basePriceParam.Discount = 1;
                basePriceParam.TaxRate = data.GetValue<double>("tax", 0);
                basePriceParam.Qty = qty;
                basePriceParam.BillUnit = data.GetValue<int>("unit", 1);
                TBillPtypePriceInfo basePrice = GetBillPtypePrice(FBills, basePriceParam);
                data[grid.CMVchNumbers[TBillColumnNumField.NDiscount].szDataBaseName] = basePrice.Discount;
                data[grid.CMVchNumbers[TBillColumnNumField.PTaxt].szDataBaseName] = basePrice.TaxRate;
                data[grid.CMVchNumbers[TBillColumnNumField.NPrice].szDataBaseName] = basePrice.Price;
            }

            TBillFreeDomParam FreeDomParam = new TBillFreeDomParam();
            FreeDomParam.VchType = FBills.vchtype;
            FreeDomParam.ProcNames = FBills.BillFreeDomProcNames;
            FreeDomParam.BillDate = form.edtBillDate.Text;
            FreeDomParam.BtypeId = form.edtBType.Value.ToString();
            FreeDomParam.KtypeId = data.GetValue<string>("ktypeid", "");
            FreeDomParam.PtypeId = ptypeInfo.TypeId;
            FreeDomParam.Custom1 = data.GetValue<string>("ftypeid", "");
            FreeDomParam.Custom2 = data.GetValue<string>("stypeid", "");
            FreeDomParam.Custom3 = data.GetValue<string>("c3typeid", "");
            FreeDomParam.Custom4 = data.GetValue<string>("c4typeid", "");
            FreeDomParam.BlockNo = data.GetValue<string>("blockno", "");
            FreeDomParam.ProDate = data.GetValue<string>("prodate", "");
            FreeDomParam.BillUnit = data.GetValue<int>("unit", 1);
            // Free-domain values are filled from the same row keys, then the row is formatted for
            // the grid.
            base.GetGridFreeDomValue((grid), data, FreeDomParam);
            data = FormatRowData(grid, data);
            // Index 0 writes into the selected row, any other index into that row, and a new row
            // is appended either way.
            if (index == 0)
                grid.ModifySelRowDataAndAppendRow(data);
            else
                grid.ModifyRowDataAndAppendRow(index, data);
             // The clone is taken after the write and the old quantity is passed as 0, so the
             // whole quantity counts as newly entered; findindex turns 0 into the real selected
             // index for the calculations.
             IHashObject oldData = data.Clone();
            Column ACol = grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.NQty].szDataBaseName);
            int findindex = index;
            if (findindex == 0)
                findindex = grid.SelectedRowIndex;
            ColumnChangeEventArgs e = new ColumnChangeEventArgs(data, findindex, ACol, data.GetValue<double>(ACol.DataField), 0);
            BillCalc.GridQtyColumnChange(ACol, e, findindex, true, oldData);
            ((form.Action as BillBuyBackAction)).AutoSetBlockNo(grid,findindex,false);
            (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.NQty].szDataBaseName, findindex, false);
            (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.NQty].szDataBaseName, findindex, true);
            // When system setting 151 applies to a serial-filtered record, or 129 to a scan, focus
            // goes to the next empty row after all records instead of to the next column.
            if ((ptypeInfo.IsFitlerSN && ClientCommonLibrary.Common.GlobalStaticParams.CheckSysCon(151)) 
                || (ptypeInfo.isScan && ClientCommonLibrary.Common.GlobalStaticParams.CheckSysCon(129)))
            {
                needFocusNextColumn = false;
                needFocusNextRow = true;
            }
        }

    }
}
