/*
 * Fills loss bill grid rows from products picked in a selector or scanned. SetPtypeColumn hands
 * the list to RecursionSetPtype, which takes one record at a time, removes it and recurses until
 * the list is empty, then moves focus. A serial-number record or a scan can merge into an existing
 * row by adding 1 to its quantity. Otherwise SetColumnData fills the selected row (first record
 * only) or the next empty row, looks up price and custom field values, and reruns the quantity
 * recalculation and formulas. The shared flags needFocusNextColumn and needFocusNextRow decide
 * where focus goes afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using CommonClient.Bills.BillSelector;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using ClientCommonLibrary.Bills.Common;
using System.Xml.Linq;
using ClientCommonLibrary.Common;
using Carpa;
using ClientCommonLibrary.Bills.BillsCalc;

namespace IndustryTradeClient.StockManage.Bills.BillSelector
{
    /// <summary>
    /// 报损单明细表格选择器
    /// </summary>
    public class BillLoseGridSelector : GridColumnSelector
    {
        /// <summary>
        /// Form whose warehouse, bill date and Action are read when rows are filled; it is replaced
        /// by the form passed to the constructor.
        /// </summary>
        private BillLoseForm form = new BillLoseForm();

        /// <summary>
        /// 报损单明细表格选择器
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="fbills"></param>
        public BillLoseGridSelector(CMXWGrid grid, TBills fbills, BillLoseForm form)
            : base(grid, fbills)
        {
            this.form = form;
        }

        protected override void SetPtypeColumn(List<BaseInfo> records)
        {
            // Reset before the recursion. SetColumnData sets it when the system options checked
            // there apply to a serial-number or scanned entry.
            needFocusNextRow = false;
            // recordCount is the original list size. As records are removed, it lets the recursion
            // tell the first record (Count equal to it) from later ones.
            RecursionSetPtype(records, records.Count);
            if (needFocusNextRow)
                ((DataGrid)grid).SelectedRowIndex = grid.GetNextEmptyRow();
            // The serial number grid is refreshed once, after all records are placed.
            RefreshSerialNoGrid(grid);
        }

        private void RecursionSetPtype(List<BaseInfo> records, int recordCount)
        {
            // Base case: every record has been consumed. Focus moves to the next editable column
            // after the focused one only while needFocusNextColumn is still set; a merge or the
            // system options in SetColumnData clear it.
            if (records.Count == 0)
            {
                if (needFocusNextColumn)
                {
                    Column col = FindNextEditColumn((XWGrid)grid, ((DataGrid)grid).FocusedColumn.DataField);
                    if (col != null)
                        col.Focus();
                }
            }
            else
            {
                IHashObject newData = new HashObject();
                // Only the first record may reuse the currently selected row; later records start
                // from an empty HashObject and are sent to an empty row below.
                if (records.Count == recordCount)
                    newData = ((DataGrid)grid).SelectedRowData;
                string ktypeId = "";
                Ptype info = (Ptype)records[0];
                //序列号
                if (info.IsFitlerSN)
                {
                    // Looks for a row with the same product id; a non-negative result is that
                    // row's index.
                    int rpc = FindSerialNoSame("ptypeid", info, false);
                    if (rpc >= 0)
                    {
                        //存货从报损单不显示的符合序列号初始数量表的期初序列号中选取。
                        //当报损单自动添加一行存货时，相同的序列号数量加1，即要修改原行的总数量和修改毛利。
                        //如果没查到，或査到的序列号已经在报损单中存在，就添加一行新纪录。
                        newData = ((DataGrid)grid).FindRowData(rpc);
                        // The quantity rises by 1 and the serial number is added only when the
                        // serial is not already in that row. If it is, the record is dropped
                        // without changing anything.
                        if (!FindSameSerialNo(grid, newData.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField.serialno].szDataBaseName), info.FitlerSN))
                        //如果不是有多个相同的序列号,存货选择器是从序列号中查的，肯定有相同的序列号
                        {
                            // oldData keeps the row as it was before the increment so the quantity
                            // change handler can compare against it.
                            IHashObject oldData = newData.Clone();
                            newData[grid.CMVchNumbers[TBillColumnNumField.quantity].szDataBaseName] = newData.GetValue<double>(grid.CMVchNumbers[TBillColumnNumField.quantity].szDataBaseName) + 1;
                            ((DataGrid)grid).ModifyRowData(rpc, newData, true);
                            Column col = ((DataGrid)grid).FindColumn(grid.CMVchNumbers[TBillColumnNumField.quantity].szDataBaseName);
                            // oldValue is read after the increment, so for a row going from 2 to 3
                            // the event is built with 3 and then 2.
                            double oldValue = newData.GetValue<double>(col.DataField);
                            double newValue = oldValue - 1;
                            ColumnChangeEventArgs e = new ColumnChangeEventArgs(newData, rpc, col, oldValue, newValue);
                            BillCalc.GridQtyColumnChange(col, e, rpc, true, oldData);
                            ((BillLoseAction)form.Action).AutoSetBlockNo(grid, rpc, false);
                            ((BillForm)form.Action).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.quantity].szDataBaseName, rpc, false);
                            AddOneSerialNo(newData, info.FitlerSN, info.FitlerSNComment);
                        }
                        // A merged record clears the next-column focus, and the recursion
                        // continues with the remaining records.
                        needFocusNextColumn = false;
                        records.Remove(info);
                        RecursionSetPtype(records, recordCount);
                        return;
                    }
                }
                //扫描枪并且扫描枪的主计量单位与数据中的主计量单位相同
                bool showMessage = false;
                // A scanned product whose CostMode is not 3 merges into an existing row with the
                // same product and default unit, adding 1 to that row's quantity.
                if (info.isScan && info.CostMode != 3)
                {
                    int row = FindSameByPtypeAndUnit(info.TypeId, info.DefaultUnitId);
                    if (row >= 0)
                    {
                        newData = ((DataGrid)grid).FindRowData(row);
                        IHashObject oldData = newData.Clone();
                        newData[FBills.BillMainFields[TBillColumnNumField.quantity].szDataBaseName] = newData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.quantity].szDataBaseName) + 1;
                        ((DataGrid)grid).ModifyRowData(row, newData, true);
                        Column col = ((DataGrid)grid).FindColumn(FBills.BillMainFields[TBillColumnNumField.quantity].szDataBaseName);
                        double oldValue = newData.GetValue<double>(col.DataField);
                        double newValue = oldValue - 1;
                        ColumnChangeEventArgs e = new ColumnChangeEventArgs(newData, row, col, oldValue, newValue);
                        BillCalc.GridQtyColumnChange(col, e, row, true, oldData);
                        ((BillLoseAction)form.Action).AutoSetBlockNo(grid, row, false);
                        ((BillForm)form.Action).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.quantity].szDataBaseName, row, false);
                        needFocusNextColumn = false;
                        records.Remove(info);
                        RecursionSetPtype(records, recordCount);
                        return;
                    }
                    else
                    {
                        //如果存货为扫描枪录入并且只有1条数据的时候（已经从其他视图录入了1条）且选中的单元格
                        if (((DataGrid)grid).SelectedRowData != null &&
                        ((DataGrid)grid).SelectedRowData.ContainsKey("ptypeid") &&
                        !string.IsNullOrEmpty(((DataGrid)grid).SelectedRowData["ptypeid"].ToString()))
                        {
                            showMessage = true;
                        }

                    }
                }
                int emptyRow = 0;

                // Later records, or a scan blocked by an occupied selected row, go to the next row
                // after the selected one that has no product id. Otherwise the first record keeps
                // the selected row, passed as index 0.
                if (records.Count != recordCount || showMessage)//如果不是第一次保存那个空行或有多行数据（需增加新行保存）
                {
                    emptyRow = grid.GetNextEmptyRow(((DataGrid)grid).SelectedRowIndex, "ptypeid");
                    newData = grid.CMGetRowData(emptyRow);
                }
                // Falls back to a new row object when no data was found for the chosen row.
                if (newData == null)
                    newData = new HashObject();
                // The header warehouse takes priority; the record's own warehouse is used only
                // when the header one is empty.
                ktypeId = form.edtKType.Value.ToString();
                if (ktypeId.Equals(string.Empty))
                    ktypeId = info.KtypeId;
                // The target row is wiped so that no value from a previous product survives;
                // SetColumnData refills it.
                newData.Clear();
                // Example: three picked records with no occupied selected row give index 0 to the
                // first and an empty-row index to each of the other two.
                SetColumnData(newData, !(records.Count == recordCount &&
                !showMessage) ? emptyRow : 0, ktypeId, info);
                records.Remove(info);
                RecursionSetPtype(records, recordCount);
            }
        }
        /// <summary>
        /// Builds one grid row from a product and writes it to the selected row (index 0) or to row
        /// index. Steps run in order: product fields, managed values, quantity, price lookup,
        /// custom field lookup, formatting, writing the row, then quantity recalculation and
        /// formulas. Because of this order, the lookups read values set earlier in the same row.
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
            // Each filled row gets a new serialguid, even when the same product appears on several
            // rows.
            data["serialguid"] = Guid.NewGuid().ToString();

            data["manageblockno"] = ptypeInfo.ManageBlockNo;
            data["managecustom1"] = ptypeInfo.ManageCustom1;
            data["managecustom2"] = ptypeInfo.ManageCustom2;
            data["managecustom3"] = ptypeInfo.ManageCustom3;
            data["managecustom4"] = ptypeInfo.ManageCustom4;
            data["manageserialno"] = ptypeInfo.ManageSerialNo;
            // Batch and custom-dimension values are copied only when the product's flag is 1.
            // Otherwise those keys stay absent and the lookups below receive empty strings.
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
            // Serial-number entries and qualifying scans add exactly 1; any other pick uses the
            // product's InputQty.
            double quantity = 0;
            if (ptypeInfo.IsFitlerSN)
            {
                quantity = 1;
                AddOneSerialNo(data, ptypeInfo.FitlerSN, ptypeInfo.FitlerSNComment);
            }
            else if (ptypeInfo.isScan && ptypeInfo.CostMode != 3)
                quantity = 1;
            else
                quantity = ptypeInfo.InputQty;

            data[grid.CMVchNumbers[TBillColumnNumField.quantity].szDataBaseName] = quantity;
            data[grid.CMVchNumbers[TBillColumnNumField.preprice].szDataBaseName] = ptypeInfo.PrePrice4;

            // The price lookup uses the row's warehouse, custom values, batch, quantity and unit,
            // with discount fixed at 1 and tax read from the row (0 when absent).
            TBillPtypePriceParam pp = new TBillPtypePriceParam();

            pp.VchType = FBills.vchtype;
            pp.ProcName = FBills.BillPtypePriceProcName;
            pp.BillDate = form.edtBillDate.Text;

            // The chosen warehouse is stored in the row, so the price and custom-field lookups
            // below read it back from data.
            data["ktypeid"] = ktypeId;
            // The warehouse is written to the row first, so this and the custom field lookup below
            // read it back from data.
            pp.KtypeId = data.GetValue<string>("ktypeid", "");
            pp.PtypeId = ptypeInfo.TypeId;
            pp.Custom1 = data.GetValue<string>("ftypeid", "");
            pp.Custom2 = data.GetValue<string>("stypeid", "");
            pp.Custom3 = data.GetValue<string>("c3typeid", "");
            pp.Custom4 = data.GetValue<string>("c4typeid", "");
            pp.BlockNo = data.GetValue<string>("blockno", "");
            pp.ProDate = data.GetValue<string>("prodate", "");

            pp.Discount = 1;
            pp.TaxRate = data.GetValue<double>("tax", 0);
            pp.Qty = quantity;
            // unit is read as 1 when it is absent from the row.
            pp.BillUnit = data.GetValue<int>("unit", 1);

            TBillPtypePriceInfo PtypePriceInfo = GetBillPtypePrice(FBills, pp);

            data[grid.CMVchNumbers[TBillColumnNumField.price].szDataBaseName] = PtypePriceInfo.Price;

            // Custom field values are fetched with the same row values and an empty BtypeId.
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

            GetGridFreeDomValue(grid, data, param);

            // FormatRowData returns the row to write, so data is reassigned before it reaches the
            // grid.
            data = FormatRowData((XWGrid)grid, data);

            // Index 0 writes to the selected row; any other value names the row to modify.
            if (index == 0)
                grid.ModifySelRowDataAndAppendRow(data);
            else
                grid.ModifyRowDataAndAppendRow(index, data);
            IHashObject OldData = data.Clone();
            Column column = ((DataGrid)grid).FindColumn(FBills.BillMainFields[TBillColumnNumField.quantity].szDataBaseName);
            // row turns index 0 into the selected row index, so the recalculation below targets
            // the row just written.
            int row = index;
            if (row == 0)
                row = ((DataGrid)grid).SelectedRowIndex;
            // The quantity change event is built with the current quantity and 0 as its two
            // values, with OldData holding the written row.
            ColumnChangeEventArgs e = new ColumnChangeEventArgs(data, row, column, data.GetValue<double>(column.DataField), 0);
            BillCalc.GridQtyColumnChange(column, e, row, true, OldData);
            ((BillLoseAction)form.Action).AutoSetBlockNo(grid, row, false);
            ((BillForm)form.Action).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.quantity].szDataBaseName, row, false);
            ((BillForm)form.Action).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.quantity].szDataBaseName, row, true);
            // When system option 151 applies to a serial-number entry, or 129 to a scan, focus
            // moves to the next empty row instead of the next column.
            if ((ptypeInfo.IsFitlerSN && GlobalStaticParams.CheckSysCon(151)) ||
                (ptypeInfo.isScan && GlobalStaticParams.CheckSysCon(129)))
            {
                needFocusNextColumn = false;
                needFocusNextRow = true;
            }
        }
    }
}
