/*
 * Moves products chosen in a product picker into the detail grid of an outbound-stock bill, one
 * product per step, then runs the bill's quantity, batch and formula recalculation on each changed
 * row. SetPtypeColumn resets the focus flags, and RecursionSetPtype consumes the records list from
 * the front. For each record it either adds 1 to an existing row's quantity (serial-number or scan
 * input) or fills a row through SetColumnData. SetColumnData looks up price and custom-field
 * values, writes the row and may ask for the selection to move to the next empty row. The shared
 * fields needFocusNextRow and needFocusNextColumn carry focus decisions from the per-row work back
 * to the end of the run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Bills.BillsCalc;
using CommonClient.Bills.BillSelector;
using Carpa.Collections;

namespace IndustryTradeClient.StockManage.Bills.BillSelector
{
    /// <summary>
    /// Grid selector for the outbound bill; it reads editors and the Action object from the form it
    /// is given.
    /// </summary>
    public class BillOutLibGridSelector : GridColumnSelector
    {
        /// <summary>
        /// The constructor replaces this instance with the caller's form, whose warehouse, date and
        /// partner editors and Action feed every row fill.
        /// </summary>
        private BillOutLibForm form = new BillOutLibForm();

        /// <summary>
        /// The grid and bill definitions go to the base selector, which supplies grid, FBills and
        /// the lookup helpers used below.
        /// </summary>
        public BillOutLibGridSelector(CMXWGrid grid, TBills fbills, BillOutLibForm form)
            : base(grid, fbills)
        {
            this.form = form;
        }

        protected override void SetPtypeColumn(List<BaseInfo> records)
        {
            // Cleared before the run because SetColumnData may set it to true; only then does the
            // selection jump to the next empty row after all records are placed.
            needFocusNextRow = false;
            // The starting count is passed along so each recursive step can tell whether it is
            // handling the first record, since records shrinks as items are removed.
            RecursionSetPtype(records, records.Count);
            if (needFocusNextRow) grid.SelectedRowIndex = grid.GetNextEmptyRow();
            // The serial-number grid is refreshed once, after every record has been placed.
            RefreshSerialNoGrid(grid);
        }

        //递归将选择的物品入grid表中
        private void RecursionSetPtype(List<BaseInfo> records, int recordCount)
        {
            // Base case: the list is empty, because each step removes the record it handled, so
            // the recursion depth equals the number of selected records.
            if (records.Count == 0)
            {
                if (needFocusNextColumn)
                {
                    // Focus moves to the next editable column after the one currently focused,
                    // unless some record turned needFocusNextColumn off.
                    Column newColumn = FindNextEditColumn(grid, ((Galbenia.Windows.Controls.DataGrid)grid).FocusedColumn.DataField);
                    if (newColumn != null) newColumn.Focus();
                }
                return;
            }
            IHashObject sdata = new HashObject();
            // Only the first record starts from the selected row's data; later records start from
            // a fresh object and are given the next empty row further down.
            if (records.Count == recordCount) sdata = grid.SelectedRowData;
            string KtypeId = "";
            Ptype ptypeInfo = (Ptype)records[0];
            // Serial-number input: if a row for this product already exists, that row is updated
            // instead of a new one being added.
            if (ptypeInfo.IsFitlerSN)           //假如商品传入了串号，则判断是否能定位到此串号在串号grid的物品，并增加1个数量 
            {
                int sameRow = FindSerialNoSame("ptypeid", ptypeInfo, false);
                if (sameRow >= 0)                
                {
                    sdata = grid.FindRowData(sameRow);
                    // When the serial is already in that row's serial list, nothing is changed,
                    // but the record is still consumed, so a repeated serial is not counted twice.
                    if (!FindSameSerialNo(grid, sdata.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField.serialNo].szDataBaseName), ptypeInfo.FitlerSN))                   
                    {
                        IHashObject oldSourceData = sdata.Clone();
                        // Adds 1 to the quantity, for example 3 becomes 4, and oldValue below is
                        // then 3, so the change event reports the true before and after values.
                        sdata[grid.CMVchNumbers[TBillColumnNumField.number].szDataBaseName] = sdata.GetValue<double>(grid.CMVchNumbers[TBillColumnNumField.number].szDataBaseName) + 1;
                        grid.ModifyRowData(sameRow, sdata, true);
                        Column column = grid.FindColumn(grid.CMVchNumbers[TBillColumnNumField.number].szDataBaseName);
                        double newValue = sdata.GetValue<double>(column.DataField);
                        double oldValue = newValue - 1;
                        ColumnChangeEventArgs e = new ColumnChangeEventArgs(sdata, sameRow, column, newValue, oldValue);
                        // The recalculation order is quantity change from the pre-edit clone, then
                        // automatic batch assignment, then the column formulas for the number
                        // field.
                        BillCalc.GridQtyColumnChange(column, e, sameRow, true, oldSourceData);
                        (form.Action as BillOutLibAction).AutoSetBlockNo(grid, sameRow, false);
                        (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.number].szDataBaseName, sameRow);
                        AddOneSerialNo(sdata, ptypeInfo.FitlerSN, ptypeInfo.FitlerSNComment);
                    }
                    // Focus stays where it is after merging into an existing row.
                    needFocusNextColumn = false;
                    records.Remove(ptypeInfo);
                    RecursionSetPtype(records, recordCount);   //递归
                    return;
                }
            }
            
            bool isExistPtype = false;

            // Scanned input, except where CostMode is 3, is merged into a row with the same
            // product and default unit.
            if (ptypeInfo.isScan && ptypeInfo.CostMode != 3)           //假如是扫描进入,则判断是否能定位到grid中此物品\商品条码对应的物品,若定位则表示将此物品数量+1，并重算总计
            {
                int sameRow = FindSameByPtypeAndUnit(ptypeInfo.TypeId, ptypeInfo.DefaultUnitId);
                if (sameRow >= 0)
                {
                    sdata = grid.FindRowData(sameRow);
                    IHashObject oldSourceData = sdata.Clone();
                    // Same +1 merge as the serial branch; here the quantity field name is read
                    // from FBills.BillMainFields.
                    sdata[FBills.BillMainFields[TBillColumnNumField.number].szDataBaseName] = sdata.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.number].szDataBaseName) + 1;
                    grid.ModifyRowData(sameRow, sdata, true);
                    Column column = grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.number].szDataBaseName);
                    double newValue = sdata.GetValue<double>(column.DataField);
                    double oldValue = newValue - 1;
                    ColumnChangeEventArgs e = new ColumnChangeEventArgs(sdata, sameRow, column, newValue, oldValue);
                    BillCalc.GridQtyColumnChange(column, e, sameRow, true, oldSourceData);
                    (form.Action as BillOutLibAction).AutoSetBlockNo(grid, sameRow, false);
                    (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.number].szDataBaseName, sameRow);
                    needFocusNextColumn = false;
                    records.Remove(ptypeInfo);
                    RecursionSetPtype(records, recordCount);   //递归
                    return;
                }
                else if (null != grid.SelectedRowData && grid.SelectedRowData.ContainsKey("ptypeid") && !string.IsNullOrEmpty(grid.SelectedRowData["ptypeid"].ToString()))
                {
                    isExistPtype = true;
                }
            }

            int currentRow = 0;
            // Later records, or a scan that found the selected row occupied, look for the next row
            // without a ptypeid after the selected index.
            if (records.Count != recordCount || isExistPtype)
            {
                currentRow = grid.GetNextEmptyRow(grid.SelectedRowIndex, "ptypeid");
                sdata = grid.CMGetRowData(currentRow);
            }

            // A missing row gives an empty object, so the lookups below read nothing from it.
            if (sdata == null) sdata = new HashObject();
            // Picks the warehouse from the row's existing value, the product, the header warehouse
            // and the product's own warehouse; an empty result falls back to the product's
            // warehouse.
            KtypeId = GetAutoDefaultKtype(sdata.GetValue<string>("ktypeid"), ptypeInfo.TypeId, form.edtKType.Value.ToString(), ptypeInfo.KtypeId);
            if (KtypeId.Equals(string.Empty)) KtypeId = ptypeInfo.KtypeId;
            // The row data is wiped so no column from a previous product survives; the chosen
            // warehouse was read out before this.
            sdata.Clear();
            // Index 0 tells SetColumnData to write into the selected row; any other index is the
            // empty row found above.
            SetColumnData(sdata, (records.Count == recordCount && !isExistPtype) ? 0 : currentRow, KtypeId, ptypeInfo);
            records.Remove(ptypeInfo);
            RecursionSetPtype(records, recordCount);   //递归
        }

        //设置grid列数据
        private void SetColumnData(IHashObject data, int index, string ktypeId, Ptype ptypeInfo)
        {
            // Fills every column of one new row from the product record, prices it, writes it to
            // the grid and recalculates it.
            data["ktypeid"] = ktypeId;
            // Warehouse code and full name are read from the local stock cache by the warehouse
            // id.
            data["kusercode"] = LocalBaseInfo.GetBasicLocalValueByString("stock", "kusercode", ktypeId);
            data["kfullname"] = LocalBaseInfo.GetBasicLocalValueByString("stock", "kfullname", ktypeId);
            data["ptypeid"] = ptypeInfo.TypeId;
            data["pfullname"] = ptypeInfo.FullName;
            data["pusercode"] = ptypeInfo.UserCode;
            data["type"] = ptypeInfo.Type;
            data["standard"] = ptypeInfo.Standard;
            data["barcode"] = ptypeInfo.Barcode;
            data["area"] = ptypeInfo.Area;
            data["unit1"] = ptypeInfo.Unit; //单位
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
            data["billunit"] = ptypeInfo.DefaultUnit; //开单单位
            data["unitfz"] = ptypeInfo.UnitFz;
            data["baseunit"] = ptypeInfo.Unit;
            data["billunitfz"] = ptypeInfo.Unit2;
            data["billunitfz2"] = ptypeInfo.Unit3;
            data["pbrandtypename"] = ptypeInfo.BrandName;
            data["unit"] = ptypeInfo.DefaultUnitId;
            // New rows start with a discount factor of 1 and their own serialguid, so every added
            // row gets a distinct key.
            data["discount"] = 1;
            data["serialguid"] = Guid.NewGuid().ToString();
            data["btypeothercode"] = ptypeInfo.BtypeOtherCode;
            //扩展数据
            data["manageblockno"] = ptypeInfo.ManageBlockNo;
            data["managecustom1"] = ptypeInfo.ManageCustom1;
            data["managecustom2"] = ptypeInfo.ManageCustom2;
            data["managecustom3"] = ptypeInfo.ManageCustom3;
            data["managecustom4"] = ptypeInfo.ManageCustom4;
            data["manageserialno"] = ptypeInfo.ManageSerialNo;
            // Batch, production date and the custom type ids are copied only when the matching
            // manage flag equals 1; otherwise those keys stay absent and the lookups below get "".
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

            double qty = 0;
            // Quantity is 1 for a serial-number entry, which also records that serial on the row,
            // and 1 for a scan unless CostMode is 3; otherwise it is the quantity typed in the
            // picker.
            if (ptypeInfo.IsFitlerSN) //是连续扫描串号进来的,则数量设为1
            {
                qty = 1;
                AddOneSerialNo(data, ptypeInfo.FitlerSN, ptypeInfo.FitlerSNComment);
            }
            else if (ptypeInfo.isScan && ptypeInfo.CostMode != 3) qty = 1;  //是扫描进来的,则数量设为1
            else qty = ptypeInfo.InputQty;
            data[grid.CMVchNumbers[TBillColumnNumField.number].szDataBaseName] = qty;
            data[grid.CMVchNumbers[TBillColumnNumField.price].szDataBaseName] = ptypeInfo.PrePrice4;
            

            // Price lookup keyed by bill type, date, partner, warehouse, product, custom fields,
            // batch, unit and quantity.
            TBillPtypePriceParam param = new TBillPtypePriceParam();
            param.VchType = FBills.vchtype;
            param.ProcName = FBills.BillPtypePriceProcName;
            param.BillDate = form.edtBillDate.Text;
            param.BtypeId = form.edtBType.Value.ToString();
            param.KtypeId = data.GetValue<string>("ktypeid", "");
            param.PtypeId = ptypeInfo.TypeId;
            param.Custom1 = data.GetValue<string>("ftypeid", "");
            param.Custom2 = data.GetValue<string>("stypeid", "");
            param.Custom3 = data.GetValue<string>("c3typeid", "");
            param.Custom4 = data.GetValue<string>("c4typeid", "");
            param.BlockNo = data.GetValue<string>("blockno", "");
            param.ProDate = data.GetValue<string>("prodate", "");
            param.Discount = 1;
            // The "tax" key was cleared with the row, so this resolves to its default of 0 unless
            // something above set it.
            param.TaxRate = data.GetValue<double>("tax", 0);
            param.Qty = qty;
            param.BillUnit = data.GetValue<int>("unit", 1);

            TBillPtypePriceInfo ptpInfo = GetBillPtypePrice(FBills, param);

            // The price column takes the unit Price returned by the lookup; the amount is that price times the quantity.
            data[grid.CMVchNumbers[TBillColumnNumField.price].szDataBaseName] = ptpInfo.Price;
            // For example, a price of 2.5 and a qty of 4 give an amount of 10.
            data[grid.CMVchNumbers[TBillColumnNumField.subTotal].szDataBaseName] = ptpInfo.Price * qty; //金额


            // Second lookup with the same keys, this time to fill the bill's custom free-form
            // fields into the row.
            TBillFreeDomParam freeParam = new TBillFreeDomParam();
            freeParam.VchType = FBills.vchtype;
            freeParam.ProcNames = FBills.BillFreeDomProcNames;
            freeParam.BillDate = form.edtBillDate.Text;
            freeParam.BtypeId = form.edtBType.Value.ToString();
            freeParam.KtypeId = data.GetValue<string>("ktypeid", "");
            freeParam.PtypeId = ptypeInfo.TypeId;
            freeParam.Custom1 = data.GetValue<string>("ftypeid", "");
            freeParam.Custom2 = data.GetValue<string>("stypeid", "");
            freeParam.Custom3 = data.GetValue<string>("c3typeid", "");
            freeParam.Custom4 = data.GetValue<string>("c4typeid", "");
            freeParam.BlockNo = data.GetValue<string>("blockno", "");
            freeParam.ProDate = data.GetValue<string>("prodate", "");
            freeParam.BillUnit = data.GetValue<int>("unit", 1);
            GetGridFreeDomValue(grid, data, freeParam); //因为grid为空,参数返回单据自定义字段

            // The formatted row returned here, not the one built above, is what gets written and
            // recalculated.
            data = FormatRowData(grid, data);

            // Either call writes the row and appends a row after it, so the grid keeps space for
            // more input.
            if (index == 0) grid.ModifySelRowDataAndAppendRow(data);
            else grid.ModifyRowDataAndAppendRow(index, data);

            // The clone is the pre-calculation snapshot passed to GridQtyColumnChange as the old
            // row state.
            IHashObject oldSourceData = data.Clone();
            Column numColumn = ((Galbenia.Windows.Controls.DataGrid)grid).FindColumn(FBills.BillMainFields[TBillColumnNumField.number].szDataBaseName);
            int rowIndex = index;
            // Index 0 stands for the selected row, so its real index is resolved before the events
            // fire.
            if(rowIndex == 0) rowIndex = ((Galbenia.Windows.Controls.DataGrid)grid).SelectedRowIndex;
            // The old quantity is given as 0 because the row was just created.
            ColumnChangeEventArgs ee = new ColumnChangeEventArgs(data, rowIndex, numColumn, data.GetValue<double>(numColumn.DataField), 0);
            BillCalc.GridQtyColumnChange(numColumn, ee, rowIndex, true, oldSourceData);
            (form.Action as BillOutLibAction).AutoSetBlockNo(grid, rowIndex, false);
            (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.number].szDataBaseName, rowIndex);
            (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.number].szDataBaseName, rowIndex, true);
            // The flags checked with CheckSysCon (151 for serial input, 129 for scans) keep the
            // focus in place and have the selection moved to the next empty row once all records
            // are placed.
            if ((ptypeInfo.IsFitlerSN && GlobalStaticParams.CheckSysCon(151)) || (ptypeInfo.isScan && GlobalStaticParams.CheckSysCon(129)))          //是连续扫描串号进来的
            {
                needFocusNextColumn = false;  //不改变焦点 
                needFocusNextRow = true;   //行定位到最后
            }
        }

    }//end class
}
