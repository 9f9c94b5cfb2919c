/*
 * Adds products picked in a selector to one of the two grids of a split-bill form, either the main
 * grid or the other grid as chosen at construction. SetPtypeColumn runs RecursionSetPtype, which
 * consumes the record list one product at a time. For each product it either bumps the quantity of
 * a matching row (serial-number filter or barcode scan) or fills a row through SetColumnData.
 * SetColumnData builds the row, prices it, writes it and recalculates it. The inherited flags
 * needFocusNextColumn and needFocusNextRow carry the focus decision back to SetPtypeColumn after
 * the recursion ends.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Bills.BillsCalc;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using CommonClient.Bills.BillSelector;

namespace IndustryTradeClient.StockManage.Bills.BillSelector {
    public class BillBuildSplitGridSelector : GridColumnSelector {
        /// <summary>
        /// Replaced by the form passed to the constructor; its Action is cast to
        /// BillBuildSplitAction for block numbers and to BillForm for column formulas after every
        /// row change.
        /// </summary>
        BillBuildSplitForm form = new BillBuildSplitForm();
        /// <summary>
        /// 是否来自单据表格
        /// </summary>
        bool isMainGrid = true;
        /// <summary>
        /// Grid表格列编码
        /// </summary>
        Dictionary<TBillColumnNumField,BillColumn> billFields = new Dictionary<TBillColumnNumField, BillColumn>();

        /// <summary>
        /// The isMainGrid flag decides both which default-warehouse editor is read and which field
        /// map billFields points at.
        /// </summary>
        public BillBuildSplitGridSelector(CMXWGrid grid, ClientCommonLibrary.Bills.Common.TBills fbills,BillBuildSplitForm form,bool isMainGrid) : base(grid,fbills)
        {
            this.form = form;
            this.isMainGrid = isMainGrid;
            // billFields is the fbills field map for this side (BillMainFields or
            // BillOtherFields), not a copy.
            if (isMainGrid) billFields = fbills.BillMainFields; else billFields = fbills.BillOtherFields;
        }

        /// <summary>
        /// Linear scan returning the first row index whose dataField string equals value, or -1
        /// when none matches; rows with no data or an empty value are never treated as a match.
        /// </summary>
        private int FindSame(XWGrid grid, string dataField, string value)
        {
            int findRow = -1;
            for (int i = 0; i < grid.RecordCount; i++)
            {
                IHashObject data = grid.FindRowData(i);
                if (data == null) continue;
                if (string.IsNullOrEmpty(data.GetValue<string>(dataField))) continue;
                if (data.GetValue<string>(dataField) != value) continue;
                return i;
            }
            return findRow;
        }

        protected override void SetPtypeColumn(List<ClientCommonLibrary.Common.BaseInfo> records)
        {
            // Cleared before the recursion so that only a product processed in this call can
            // request the jump to the next empty row.
            needFocusNextRow = false;
            RecursionSetPtype(records, records.Count);
            if (needFocusNextRow)
                grid.SelectedRowIndex = grid.GetNextEmptyRow();
            // Runs after all rows are written so the serial-number grid reflects the final row
            // state.
            RefreshSerialNoGrid(grid);
        }

        private void RecursionSetPtype(List<ClientCommonLibrary.Common.BaseInfo> records,int recordCount)
        {
            // Base case: every record has been consumed, and the focus moves to the next editable
            // column only if no step cleared needFocusNextColumn.
            if (records.Count == 0)
            {
                if (needFocusNextColumn)
                {
                    Column nextColumn = FindNextEditColumn(grid, grid.FocusedColumn.DataField);
                    if (nextColumn != null) nextColumn.Focus();
                }
            }
            else
            {
                IHashObject data = new HashObject();
                // Only the first record (list still at its original size) writes into the
                // currently selected row; later records start from an empty object and are placed
                // in the next empty row below.
                if (records.Count == recordCount) 
                    data = grid.SelectedRowData;
                string ktypeId = "";
                Ptype ptypeInfo = (Ptype)records[0];
                if (ptypeInfo.IsFitlerSN)
                {
                    // Serial-number filter path: if a row for this product already exists, the
                    // scanned serial is merged into it instead of starting a new row.
                    int findRow = FindSerialNoSame("ptypeid", ptypeInfo, false);
                    if (findRow >= 0)
                    {
                        data = grid.FindRowData(findRow);
                        // The quantity is raised and the serial is added only when that serial is
                        // not already in the row, so scanning the same serial twice leaves the row
                        // unchanged but still consumes the record.
                        if (!FindSameSerialNo(grid, data.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField.SerialNo].szDataBaseName), ptypeInfo.FitlerSN))
                        {
                            // dataOld holds the row before the increment, so the quantity-change
                            // calculation can compare old and new values.
                            IHashObject dataOld = data.Clone();
                            data[grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName] = data.GetValue<double>(grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName) + 1;
                            grid.ModifyRowData(findRow, data, true);
                            Column column = grid.FindColumn(grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName);
                            double oldValue = data.GetValue<double>(column.DataField);
                            double newValue = oldValue - 1;
                            // The event carries the incremented quantity as oldValue and that
                            // value minus one as newValue, e.g. 3 → 4 gives oldValue 4 and
                            // newValue 3.
                            ColumnChangeEventArgs ee = new ColumnChangeEventArgs(data, findRow, column, oldValue, newValue);
                            BillCalc.GridQtyColumnChange(column, ee, findRow, true, dataOld);
                            (form.Action as BillBuildSplitAction).AutoSetBlockNo(grid, findRow, false);
                            (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName, findRow, false);
                            AddOneSerialNo(data, ptypeInfo.FitlerSN, ptypeInfo.FitlerSNComment);
                        }
                        // The product was absorbed into an existing row, so no column focus jump
                        // follows; the record is removed and the rest are processed.
                        needFocusNextColumn = false;
                        records.Remove(ptypeInfo);
                        RecursionSetPtype(records, recordCount);
                        return;
                    }
                }
                bool isContinue = false;
                // Scanned products whose CostMode is not 3 are merged by product and default unit,
                // adding 1 to an existing row's quantity.
                if (ptypeInfo.isScan && ptypeInfo.CostMode != 3)
                {
                    int findRow = FindSameByPtypeAndUnit(ptypeInfo.TypeId, ptypeInfo.DefaultUnitId);
                    if (findRow >= 0)
                    {
                        data = grid.FindRowData(findRow);
                        IHashObject dataOld = data.Clone();
                        // The increment goes through billFields (this side's map), while the
                        // column used for the change event comes from BillMainFields.
                        data[billFields[TBillColumnNumField.Qty].szDataBaseName] = data.GetValue<double>(billFields[TBillColumnNumField.Qty].szDataBaseName) + 1;
                        grid.ModifyRowData(findRow, data, true);
                        Column column = grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.Qty].szDataBaseName);
                        double oldValue = data.GetValue<double>(column.DataField);
                        double newValue = oldValue - 1;
                        ColumnChangeEventArgs ee = new ColumnChangeEventArgs(data, findRow, column, oldValue, newValue);
                        BillCalc.GridQtyColumnChange(column, ee, findRow, true, dataOld);
                        (form.Action as BillBuildSplitAction).AutoSetBlockNo(grid, findRow, false);
                        (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName, findRow, false);
                        needFocusNextColumn = false;
                        records.Remove(ptypeInfo);
                        RecursionSetPtype(records, recordCount);
                        return;
                    }
                    else if (grid.SelectedRowData != null && grid.SelectedRowData.ContainsKey("ptypeid") && !string.IsNullOrEmpty(grid.SelectedRowData["ptypeid"].ToString()))
                    {
                        // The selected row already holds a product, so the scanned product must go
                        // to the next empty row rather than overwrite it.
                        isContinue = true;
                    }
                }
                int index = 0;
                // Example with three products picked and no scan: the first call has Count ==
                // recordCount (3) and uses index 0; the next two calls have Count 2 and 1 and look
                // up the next empty row after the selection.
                if (records.Count != recordCount || isContinue)
                {
                    index = grid.GetNextEmptyRow(grid.SelectedRowIndex, "ptypeid");
                    data = grid.CMGetRowData(index);
                }
                if (data == null) data = new HashObject();
                // The default warehouse comes from a different header editor depending on which
                // grid this selector serves.
                if (isMainGrid)
                    ktypeId = GetAutoDefaultKtype(data.GetValue<string>("ktypeid"), ptypeInfo.TypeId, form.edtKType2.Value.ToString(), ptypeInfo.KtypeId);
                else
                    ktypeId = GetAutoDefaultKtype(data.GetValue<string>("ktypeid"), ptypeInfo.TypeId, form.edtKType.Value.ToString(), ptypeInfo.KtypeId);
                // An empty result falls back to the product's own warehouse id.
                if (ktypeId.Equals(string.Empty))
                    ktypeId = ptypeInfo.KtypeId;
                // The row object is emptied so that values from a product previously in the row do
                // not survive into the new one.
                data.Clear();
                // Index 0 is read by SetColumnData as "the selected row", so the first record,
                // when not redirected, always lands there.
                SetColumnData(data, (records.Count != recordCount || isContinue) ? index : 0, ktypeId, ptypeInfo);
                records.Remove(ptypeInfo);
                RecursionSetPtype(records, recordCount);
            }
        }

        /// <summary>
        /// 给表格设置商品信息
        /// </summary>
        /// <param name="data">表格数据对象</param>
        /// <param name="index">行序号</param>
        /// <param name="ktypeId">选中仓库ID</param>
        /// <param name="ptypeInfo">选中的商品</param>
        private void SetColumnData(IHashObject data, int index, string ktypeId, Ptype ptypeInfo)
        {
            //目前单据商品表格选中或新行赋固定值区域
            data["ktypeid"] = ktypeId;
            // The warehouse code and name are looked up from the locally cached stock list by the
            // chosen warehouse id.
            data["kusercode"] = LocalBaseInfo.GetBasicLocalValueByString("stock", "kusercode", ktypeId);
            data["kfullname"] = LocalBaseInfo.GetBasicLocalValueByString("stock", "kfullname", ktypeId);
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
            // Batch, production date and custom-type fields are copied only when the product
            // manages them (flag equal to 1); otherwise they stay absent and the price and
            // custom-column queries below see empty strings.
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
            // The quantity is 1 for a serial-filtered product, which also records that serial, and
            // 1 for a scan with CostMode not 3; otherwise it is the quantity typed in the
            // selector.
            double qty = 0;
            if (ptypeInfo.IsFitlerSN)
            {
                qty = 1;
                AddOneSerialNo(data, ptypeInfo.FitlerSN,ptypeInfo.FitlerSNComment);
            }
            else if (ptypeInfo.isScan && ptypeInfo.CostMode != 3)
                qty = 1;
            else 
                qty = ptypeInfo.InputQty;
            data[grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName] = qty;
            // The ProductionDate column is filled from PrePrice4.
            data[grid.CMVchNumbers[TBillColumnNumField.ProductionDate].szDataBaseName] = ptypeInfo.PrePrice4;

            //价格策略应用
            TBillPtypePriceParam priceParam = new TBillPtypePriceParam();
            priceParam.VchType = this.FBills.vchtype;
            priceParam.ProcName = this.FBills.BillPtypePriceProcName;
            priceParam.BillDate = form.edtBillDate.Text;
            priceParam.KtypeId = data.GetValue<string>("ktypeid","");
            priceParam.PtypeId = ptypeInfo.TypeId;
            priceParam.Custom1 = data.GetValue<string>("ftypeid","");
            priceParam.Custom2 = data.GetValue<string>("stypeid","");
            priceParam.Custom3 = data.GetValue<string>("c3typeid","");
            priceParam.Custom4 = data.GetValue<string>("c4typeid","");
            priceParam.BlockNo = data.GetValue<string>("blockno","");
            priceParam.ProDate = data.GetValue<string>("prodate","");
            priceParam.Discount = 1;
            priceParam.TaxRate = data.GetValue<double>("tax",0);
            priceParam.Qty = qty;
            priceParam.BillUnit = data.GetValue<int>("unit", 1);
            TBillPtypePriceInfo priceInfo = GetBillPtypePrice(FBills, priceParam);
            // On the main grid a zero strategy price is replaced by the cost price for the
            // product, warehouse and batch; the other grid keeps the strategy price even when it
            // is 0.
            if (isMainGrid && priceInfo.Price == 0)
                data[grid.CMVchNumbers[TBillColumnNumField.Price2].szDataBaseName] = GetCostPtypePrice(ptypeInfo.TypeId, ktypeId, priceParam.BlockNo);
            else
                data[grid.CMVchNumbers[TBillColumnNumField.Price2].szDataBaseName] = priceInfo.Price;

            #region 自定义列处理区
            // The same row keys feed the custom-column procedures with no business unit, and
            // GetGridFreeDomValue fills those custom columns into data.
            TBillFreeDomParam freeParas = new TBillFreeDomParam();
            freeParas.VchType = this.FBills.vchtype;
            freeParas.ProcNames = this.FBills.BillFreeDomProcNames;
            freeParas.BillDate = form.edtBillDate.Text;
            freeParas.BtypeId = "";
            freeParas.KtypeId = data.GetValue<string>("ktypeid", "");
            freeParas.PtypeId = ptypeInfo.TypeId;
            freeParas.Custom1 = data.GetValue<string>("ftypeid", "");
            freeParas.Custom2 = data.GetValue<string>("stypeid", "");
            freeParas.Custom3 = data.GetValue<string>("c3typeid", "");
            freeParas.Custom4 = data.GetValue<string>("c4typeid", "");
            freeParas.BlockNo = data.GetValue<string>("blockno", "");
            freeParas.ProDate = data.GetValue<string>("prodate", "");
            freeParas.BillUnit = data.GetValue<int>("unit", 1);
            GetGridFreeDomValue(grid, data, freeParas);
            #endregion

            data = FormatRowData(grid, data);
            // Index 0 writes the selected row; any other index writes that row. Both calls also
            // append a row after it.
            if (index == 0)
                grid.ModifySelRowDataAndAppendRow(data);
            else
                grid.ModifyRowDataAndAppendRow(index, data);
            // The clone snapshots the written row as the "before" state for the quantity-change
            // calculation.
            IHashObject cloneData = data.Clone();
            Column calcColumn = grid.FindColumn(this.FBills.BillMainFields[TBillColumnNumField.Qty].szDataBaseName);
            // With index 0 the row actually written is the selected one, so its real index is read
            // back for the recalculation calls.
            int rowIndex = index != 0 ? index : grid.SelectedRowIndex;
            ColumnChangeEventArgs ee = new ColumnChangeEventArgs(data, rowIndex, calcColumn, data.GetValue<double>(calcColumn.DataField), 0);
            // Recalculates amounts from the new quantity; the event passes the row's quantity as
            // oldValue and 0 as newValue.
            BillCalc.GridQtyColumnChange(calcColumn, ee, rowIndex, true, cloneData);
            (form.Action as BillBuildSplitAction).AutoSetBlockNo(grid, rowIndex, false);
            (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName, rowIndex, false);
            (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.Qty].szDataBaseName, rowIndex, true);
            // When the system setting checked for the case is on (151 for serial-filtered
            // products, 129 for scans), focus goes to the next empty row after all records instead
            // of the next column.
            if ((ptypeInfo.IsFitlerSN && GlobalStaticParams.CheckSysCon(151))
                || (ptypeInfo.isScan && GlobalStaticParams.CheckSysCon(129)))
            {
                needFocusNextColumn = false;
                needFocusNextRow = true;
            }
        }
    }
}
