/*
 * Fills the rows of a stock-allotment bill grid from a list of chosen or scanned products.
 * SetPtypeColumn resets the row-focus flag and hands the list to RecursionSetPtype. That method
 * takes the first product and either adds one to the quantity of a matching row already in the
 * grid, or clears a target row and fills it through SetColumnData; it then removes the product and
 * calls itself on the rest. SetColumnData copies the product's fields, looks up the price and
 * free-field values, writes the row and reruns the quantity and formula calculations. The
 * needFocusNextRow and needFocusNextColumn flags set along the way decide where focus goes once
 * the list is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ClientCommonLibrary.Common;
using XTG = Grasp.IndustryTrade.Controls.CMControls;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using CommonClient.Bills.BillSelector;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Bills.BillsCalc;
using Grasp.IndustryTrade.Controls;

namespace IndustryTradeClient.StockManage.Bills.BillSelector
{
    public class BillAllotGridSelector : GridColumnSelector
    {
        /// <summary>
        /// The allotment form supplies the store selector edtKType2, the bill date edtBillDate and,
        /// through Action, the BillForm that recalculates column formulas; the constructor replaces
        /// this initial instance with the form passed in.
        /// </summary>
        BillAllotForm form = new BillAllotForm();
        public BillAllotGridSelector(XTG.CMXWGrid grid, TBills fbills, BillAllotForm form)
            : base(grid, fbills)
        { 
        
            this.form = form;
        }

        /// <summary>
        /// Runs the whole list, then, if any product asked for it, selects the next empty row and
        /// refreshes the serial-number grid. needFocusNextRow is cleared first so a value left from
        /// an earlier call has no effect.
        /// </summary>
        protected override void SetPtypeColumn(List<BaseInfo> records)
        {
            needFocusNextRow = false;
            RecursionSetPtype(records, records.Count);
            if (needFocusNextRow)
                grid.SelectedRowIndex = grid.GetNextEmptyRow();
            RefreshSerialNoGrid(grid);
        }

        /// <summary>
        /// recordCount is the list's length at the first call and never changes, so records.Count
        /// == recordCount holds only while handling the first product. Each call removes one
        /// product and recurses, so the depth equals the list length. Example: with three products,
        /// the first goes into the selected row and the second and third go to the next empty rows.
        /// </summary>
        private void RecursionSetPtype(List<BaseInfo> records, int recordCount)
        {
            // Base case: once every product is placed, focus moves to the editable column after
            // the focused one unless a scan cleared needFocusNextColumn.
            if (records.Count == 0)
            {
                if (needFocusNextColumn)
                {
                    Column column = FindNextEditColumn(grid, grid.FocusedColumn.DataField);
                    if (column != null) column.Focus();
                }
                return;
            }

            IHashObject data = new HashObject();
            // Only the first product starts from the selected row; later ones get their row
            // further down.
            if(records.Count == recordCount)
                data = grid.SelectedRowData;
            string ktypeId = "";

            Ptype ptypeInfo = (Ptype)records[0];
            int index;
            //处理扫描
            if (ptypeInfo.IsFitlerSN)
            {
                // A product carrying a scanned serial number: look for a row already holding this
                // product so the serial can join it instead of opening a new row.
                index = FindSerialNoSame("ptypeid", ptypeInfo, false);
                if(index >= 0)
                {
                    data = grid.FindRowData(index);
                    // If the serial is already in that row nothing changes, so scanning the same
                    // serial twice does not raise the quantity; either way no new row is made.
                    if (!FindSameSerialNo(grid, data.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField.SerialNo].szDataBaseName), ptypeInfo.FitlerSN))
                    {
                        // The row is cloned before the increment so the quantity calculation can
                        // compare against the old values.
                        IHashObject oldRowData = data.Clone();
                        data[grid.CMVchNumbers[TBillColumnNumField.ItemQty].szDataBaseName] = data.GetValue<double>(grid.CMVchNumbers[TBillColumnNumField.ItemQty].szDataBaseName) + 1;
                        grid.ModifyRowData(index, data, true);
                        Column column = grid.FindColumn(grid.CMVchNumbers[TBillColumnNumField.ItemQty].szDataBaseName);
                        Object newValue = data.GetValue<double>(column.DataField);
                        // Example: a row with quantity 2 becomes 3, and the change is reported as
                        // 2 to 3, as if typed into the quantity column.
                        Object oldValue = ((double)newValue) - 1;
                        ColumnChangeEventArgs args = new ColumnChangeEventArgs(data, index, column, newValue, oldValue);
                        BillCalc.GridQtyColumnChange(column, args, index, true, oldRowData);
                        //处理无税和含税价
                        (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.ItemQty].szDataBaseName, index, false);
                        AddOneSerialNo(data, ptypeInfo.FitlerSN, ptypeInfo.FitlerSNComment);
                    }
                    needFocusNextColumn = false;
                    // The product is consumed here and the rest continue, skipping the row filling
                    // below.
                    records.Remove(ptypeInfo);
                    RecursionSetPtype(records, recordCount);
                    return;
                }
            }

            //根据开单设置，是否判断已存在商品
            bool IsNeedBySelRow = false;
            // A barcode scan whose CostMode is not 3 merges into a row with the same product and
            // default unit, adding 1 to its quantity the same way as the serial case above.
            if (ptypeInfo.isScan && ptypeInfo.CostMode != 3)
            {
                index = FindSameByPtypeAndUnit(ptypeInfo.TypeId, ptypeInfo.DefaultUnitId);
                if(index >= 0)
                {
                    //如果已存在，设置数量，计算，然后直接跳出
                    data = grid.FindRowData(index);
                    IHashObject oldRowData = data.Clone();
                    data[FBills.BillMainFields[TBillColumnNumField.ItemQty].szDataBaseName] = data.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.ItemQty].szDataBaseName) + 1;
                    grid.ModifyRowData(index, data, true);
                    Column column = grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.ItemQty].szDataBaseName);
                    Object newValue = data.GetValue<double>(column.DataField);
                    Object oldValue = ((double)newValue) - 1;
                    ColumnChangeEventArgs args = new ColumnChangeEventArgs(data, index, column, newValue, oldValue);
                    BillCalc.GridQtyColumnChange(column, args, index, true, oldRowData);
                    (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.ItemQty].szDataBaseName, index, false);
                    needFocusNextColumn = false;
                    records.Remove(ptypeInfo);
                    RecursionSetPtype(records, recordCount);
                    return;
                }

                //判断是否使用商品的单位
                if (grid.SelectedRowData != null && grid.SelectedRowData.ContainsKey("ptypeid") && !String.IsNullOrEmpty(grid.SelectedRowData["ptypeid"].ToString()))
                {
                    // With no match, a selected row that already holds a product must not be
                    // overwritten, so the product is sent to the next empty row instead.
                    IsNeedBySelRow = true;
                }
            }

            //如果IsNeedBySelRow = true，即扫描时使用选中行，而不是新建行。
            int key = 0;
            if (records.Count != recordCount || IsNeedBySelRow)
            {
                // Later products and the redirected scan search for the next empty row from the
                // selected index, judged by ptypeid; data then refers to that row, or to a new
                // object if none comes back.
                key = grid.GetNextEmptyRow(grid.SelectedRowIndex, "ptypeid");
                data = grid.CMGetRowData(key);
            }
            if (data == null) data = new HashObject();
            // The store chosen on the form wins; the product's own KtypeId is used only when the
            // form's value is empty.
            ktypeId = form.edtKType2.Value.ToString();
            if (ktypeId.Equals(String.Empty)) ktypeId = ptypeInfo.KtypeId;

            //设置数据
            data.Clear();
            // Whatever the row held has just been cleared. Index 0 tells SetColumnData to write
            // the selected row, used only for a first product that was not redirected; otherwise
            // the empty row's index is passed.
            SetColumnData(data, (records.Count == recordCount && !IsNeedBySelRow) ? 0 : key, ktypeId, ptypeInfo);
            records.Remove(ptypeInfo);
            RecursionSetPtype(records, recordCount);
        }

        /// <summary>
        /// Builds a complete row for one product and writes it at index, where 0 means the selected
        /// row. The row's fields are set before the price lookup because the lookup reads them back
        /// from data.
        /// </summary>
        private void SetColumnData(IHashObject data, int index, string ktypeId, Ptype ptypeInfo)
        {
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
            data["discount"] = 1;
            data["serialguid"] = Guid.NewGuid().ToString();
            data["manageblockno"] = ptypeInfo.ManageBlockNo;
            data["managecustom1"] = ptypeInfo.ManageCustom1;
            data["managecustom2"] = ptypeInfo.ManageCustom2;
            data["managecustom3"] = ptypeInfo.ManageCustom3;
            data["managecustom4"] = ptypeInfo.ManageCustom4;
            data["manageserialno"] = ptypeInfo.ManageSerialNo;
            // Batch number and production date, and each custom type below, are filled only when
            // the product's matching management flag is 1; otherwise those keys stay absent and
            // the lookups below get empty strings.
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

            double ItemQty = 0;
            // Quantity is 1 for a serial scan, which also records the serial in the row, and for a
            // barcode scan with CostMode other than 3; otherwise it is the quantity entered in the
            // selector.
            if (ptypeInfo.IsFitlerSN)
            {
                ItemQty = 1;
                AddOneSerialNo(data, ptypeInfo.FitlerSN, ptypeInfo.FitlerSNComment);
            }
            else if (ptypeInfo.isScan && ptypeInfo.CostMode != 3)
            {
                ItemQty = 1;
            }
            else
            {
                ItemQty = ptypeInfo.InputQty;
            }
            data[grid.CMVchNumbers[TBillColumnNumField.ItemQty].szDataBaseName] = ItemQty;
            // The ItemPrice column starts at PrePrice4; the looked-up price goes into the
            // PriceEndTax column.
            data[grid.CMVchNumbers[TBillColumnNumField.ItemPrice].szDataBaseName] = ptypeInfo.PrePrice4;
            TBillPtypePriceParam paraPtypePrice = new TBillPtypePriceParam();
            paraPtypePrice.VchType = FBills.vchtype;
            paraPtypePrice.ProcName = FBills.BillPtypePriceProcName;
            paraPtypePrice.BillDate = form.edtBillDate.Text;
            // ktypeid is written into the row here, so these lookups use the store passed in.
            data["ktypeid"] = ktypeId;
            paraPtypePrice.KtypeId = data.GetValue<string>("ktypeid", "");
            paraPtypePrice.PtypeId = ptypeInfo.TypeId;
            paraPtypePrice.Custom1 = data.GetValue<string>("ftypeid", "");
            paraPtypePrice.Custom2 = data.GetValue<string>("stypeid", "");
            paraPtypePrice.Custom3 = data.GetValue<string>("c3typeid", "");
            paraPtypePrice.Custom4 = data.GetValue<string>("c4typeid", "");
            paraPtypePrice.BlockNo = data.GetValue<string>("blockno", "");
            paraPtypePrice.ProDate = data.GetValue<string>("prodate", "");
            paraPtypePrice.Discount = 1;
            paraPtypePrice.TaxRate = data.GetValue<double>("tax", 0);
            paraPtypePrice.Qty = ItemQty;
            paraPtypePrice.BillUnit = data.GetValue<int>("unit", 1);
            // The lookup uses the store, product, custom types, batch, date, quantity and unit
            // taken from the row, with discount 1; unit falls back to 1 if missing.
            TBillPtypePriceInfo BillPtypePrice = GetBillPtypePrice(FBills, paraPtypePrice);
            data[grid.CMVchNumbers[TBillColumnNumField.PriceEndTax].szDataBaseName] = BillPtypePrice.Price ;
            //读取FreeDom，以便计算最后单据金额
            TBillFreeDomParam param = new TBillFreeDomParam();
            param.VchType = FBills.vchtype;
            param.ProcNames = FBills.BillFreeDomProcNames;
            param.BillDate = form.edtBillDate.Text;
            param.BtypeId = "";
            param.KtypeId = data.GetValue<string>("ktypeid", "");
            param.PtypeId = ptypeInfo.TypeId;
            param.Custom1 = data.GetValue<string>("ftypeid", "");
            param.Custom2 = data.GetValue<string>("stypeid", "");
            param.Custom3 = data.GetValue<string>("c3typeid", "");
            param.Custom4 = data.GetValue<string>("c4typeid", "");
            param.BlockNo = data.GetValue<string>("blockno", "");
            param.ProDate = data.GetValue<string>("prodate", "");
            param.BillUnit = data.GetValue<int>("unit", 1);
            // GetGridFreeDomValue gets the row and parameters, with an empty BtypeId, so the
            // free-field values used for the bill totals are in place before the row is formatted
            // and written.
            GetGridFreeDomValue(grid, data, param);
            data = FormatRowData(grid, data);
            // Index 0 writes the selected row, any other index writes that row; both calls go
            // through the grid's modify-and-append methods.
            if (index == 0)
                grid.ModifySelRowDataAndAppendRow(data);
            else
                grid.ModifyRowDataAndAppendRow(index, data);

            IHashObject oldRowData1 = data.Clone();
            Column column1 = grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.ItemQty].szDataBaseName);
            // newIndex turns 0 back into the selected row index so the calculation targets the row
            // just written.
            int newIndex = index;
            if (newIndex == 0)
                newIndex = grid.SelectedRowIndex;
            // Old quantity 0 is passed because the row was just filled, so the whole quantity
            // counts as the change; for example, an input quantity of 5 is reported as 0 to 5.
            ColumnChangeEventArgs args1 = new ColumnChangeEventArgs(data, newIndex, column1, data.GetValue<double>(column1.DataField), 0);
            BillCalc.GridQtyColumnChange(column1, args1, newIndex, true, oldRowData1);
            (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.ItemQty].szDataBaseName, newIndex, false);
            (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.ItemQty].szDataBaseName, newIndex, true);
            // && binds tighter than ||, so this reads as (serial scan and system setting 151) or
            // (barcode scan and setting 129). When it holds, focus skips the next column and
            // SetPtypeColumn later moves to the next empty row.
            if (ptypeInfo.IsFitlerSN && GlobalStaticParams.CheckSysCon(151) || ptypeInfo.isScan && GlobalStaticParams.CheckSysCon(129))
            {
                needFocusNextColumn = false;
                needFocusNextRow = true;
            }
        }
    }
}
