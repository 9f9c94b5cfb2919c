/*
 * Fills stock-in bill grid rows from the base-info records picked in a selector, taking one Ptype
 * at a time. A record is merged into an existing row in two cases, and the merge raises that row's
 * quantity by one. The first case is a serial-number item whose product already has a row. The
 * second is a scanned item, not in cost mode 3, whose product id and default unit match an
 * existing row. Any other record is written as a fresh row with its warehouse, product fields,
 * quantity, price and free-field values, then recalculated through BillCalc.GridQtyColumnChange
 * and the form's CalcGridColumnFormula. When the loop ends, focus moves to the next empty row or
 * the next editable column, and the serial-number grid is refreshed.
 */
using System;
using System.Collections.Generic;
using ClientCommonLibrary.Bills.BillsCalc;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using CommonClient.Bills.BillSelector;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Common;
using Carpa.Collections;
using CommonClient.Common;

namespace IndustryTradeClient.StockManage.Bills.BillSelector
{
    /// <summary>
    /// 进仓单选单器
    /// </summary>
    public class BillInLibGridSelector : GridColumnSelector
    {
        /// <summary>
        /// Holds the form passed to the constructor; its edtKType, edtBillDate and edtBType editors
        /// and its Action are read for rows added by SetPtypeColumn.
        /// </summary>
        private BillInLibForm form = new BillInLibForm();
        public BillInLibGridSelector(CMXWGrid grid, TBills fbills, BillInLibForm form) : base(grid, fbills) 
        {
            this.form = form;
        }

        /// <summary>
        /// 设置物料编码列的信息
        /// </summary>
        /// <param name="records">records</param>
        protected override void SetPtypeColumn(List<BaseInfo> records)
        {
            // Records are processed in selector order and each one is cast to Ptype, so any other
            // BaseInfo type in the list throws an InvalidCastException.
            Ptype tmptype;
            // Starts false so the jump to the next empty row after the loop happens only if some
            // record's options set it back to true.
            this.needFocusNextRow = false;

            // Starts as the selected row so the first record can overwrite it in place; both merge
            // branches and every later record reassign it.
            IHashObject selRowData = grid.SelectedRowData;
            string defaultKType = "";
            for (int i = 0; i < records.Count; ++i)
            {
                tmptype = (Ptype)records[i];

                // A serial-number item goes onto an existing row for the same product whenever one
                // is found, instead of getting a new row.
                if (tmptype.IsFitlerSN)
                {
                    // A negative index means no row matches, and the record then falls through to
                    // the normal new-row path.
                    int iPos = FindSerialNoSame("ptypeid", tmptype, false);
                    if (iPos >= 0)
                    {
                        selRowData = grid.FindRowData(iPos);
                        // The quantity rises only when this serial number is not already recorded
                        // against the row's serialguid; a repeated number leaves the row
                        // unchanged, but still creates no new row.
                        if (!FindSameSerialNo(grid, selRowData.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField.serialguid].szDataBaseName), tmptype.FitlerSN))
                        {
                            // The snapshot is taken before the increment so the recalculation
                            // receives the row as it was.
                            IHashObject oldRowData = selRowData.Clone();

                            // Each new serial number adds exactly one unit, for example 3 becomes
                            // 4.
                            selRowData[grid.CMVchNumbers[TBillColumnNumField.qty].szDataBaseName] = selRowData.GetValue<double>(grid.CMVchNumbers[TBillColumnNumField.qty].szDataBaseName) + 1;

                            //修改
                            grid.ModifyRowData(iPos, selRowData, true);
                            //重新计算
                            Column column = grid.FindColumn(grid.CMVchNumbers[TBillColumnNumField.qty].szDataBaseName);
                            double dNewQty = selRowData.GetValue<double>(column.DataField);
                            // The old value is derived from the new one: with dNewQty 4, dOldQty
                            // is 3, which matches the single-unit increment.
                            double dOldQty = dNewQty - 1;
                            ColumnChangeEventArgs e = new ColumnChangeEventArgs(
                                selRowData, iPos, column, dNewQty, dOldQty);

                            // Dependent amounts on the modified row are recalculated before the
                            // column formulas run.
                            BillCalc.GridQtyColumnChange(column, e, iPos, true, oldRowData);

                            (this.form.Action as ClientCommonLibrary.Common.BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.qty].szDataBaseName, iPos, false);

                            // The serial number is attached after the recalculation, to the same
                            // row object that was just modified.
                            AddOneSerialNo(selRowData, tmptype.FitlerSN, tmptype.FitlerSNComment);
                        }

                        // The current column keeps focus, and the loop skips the new-row path for
                        // this record.
                        this.needFocusNextColumn = false;
                        continue;
                    }
                }

                // Becomes true when a scanned item has no matching row but the selected row
                // already holds a product; the new row must then go into the next empty row rather
                // than overwrite that one.
                bool isFreshPage=false;
                //条码扫描且物料成本模式不是金额核算无标准成本的才执行条码数量累加
                if (tmptype.isScan && tmptype.CostMode != 3)
                {
                    // Matching uses both product id and default unit, so the same product scanned
                    // in a different unit gets its own row.
                    int iPos = this.FindSameByPtypeAndUnit(tmptype.TypeId,tmptype.DefaultUnitId);
                    if (iPos >= 0)
                    {
                        selRowData = grid.FindRowData(iPos);

                        IHashObject oldRowData = selRowData.Clone();

                        // This is the same one-unit increment as the serial-number path, but the
                        // quantity field name here comes from FBills.BillMainFields.
                        selRowData[this.FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName] = selRowData.GetValue<double>(this.FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName) + 1;

                        //修改
                        grid.ModifyRowData(iPos, selRowData, true);
                        //重新计算
                        Column column = grid.FindColumn(this.FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName);
                        double dNewQty = selRowData.GetValue<double>(column.DataField);
                        double dOldQty = dNewQty - 1;
                        ColumnChangeEventArgs e = new ColumnChangeEventArgs(
                            selRowData, iPos, column, dNewQty, dOldQty);

                        BillCalc.GridQtyColumnChange(column, e, iPos, true, oldRowData);

                        (this.form.Action as ClientCommonLibrary.Common.BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.qty].szDataBaseName, iPos, false);

                        this.needFocusNextColumn = false;
                        continue;
                    }
                    else
                    {
                        // A missing or empty ptypeid means the selected row is blank and may be
                        // overwritten, so isFreshPage stays false.
                        if (grid.SelectedRowData != null && grid.SelectedRowData.ContainsKey("ptypeid") && !string.IsNullOrEmpty(grid.SelectedRowData["ptypeid"].ToString()))
                        {
                            isFreshPage = true;
                            //当前行已有物料

                        }
                    }
                }

                int insertRow = 0;
                // insertRow stays 0 only for the first record when it lands on a blank selected
                // row; every later record, and a scan onto an occupied row, targets the next empty
                // row after the selection.
                if (i>0||isFreshPage)
                {
                    insertRow = this.grid.GetNextEmptyRow(this.grid.SelectedRowIndex, "ptypeid");
                    selRowData = this.grid.CMGetRowData(insertRow);
                }
                
                // A null row is replaced with an empty HashObject so the reads and writes below
                // have a target.
                if (selRowData == null)
                    selRowData = new HashObject();

                //拿到此存货缺省使用的仓库
                defaultKType = this.GetAutoDefaultKtype(selRowData.GetValue<string>("ktypeid"), tmptype.TypeId, this.form.edtKType.Value.ToString(), tmptype.KtypeId);

                // The current warehouse was read from the row before the Clear below; if
                // GetAutoDefaultKtype returns empty, the product's own warehouse is used.
                if (defaultKType.Equals(string.Empty))
                    defaultKType = tmptype.KtypeId;

                // Clearing removes every value from the reused row, so nothing from a previous
                // product survives; all the fields below are written afresh.
                selRowData.Clear();

                // The warehouse code and name are looked up locally from the chosen warehouse id.
                selRowData["ktypeid"] = defaultKType;
                selRowData["kusercode"] = LocalBaseInfo.GetBasicLocalValueByString("stock", "kusercode", defaultKType);
                selRowData["kfullname"] = LocalBaseInfo.GetBasicLocalValueByString("stock", "kfullname", defaultKType);

                selRowData["ptypeid"] = tmptype.TypeId;
                selRowData["pfullname"] = tmptype.FullName;
                selRowData["pusercode"] = tmptype.UserCode;
                selRowData["type"] = tmptype.Type;
                selRowData["standard"] = tmptype.Standard;
                selRowData["barcode"] = tmptype.Barcode;
                selRowData["area"] = tmptype.Area;
                selRowData["unit1"] = tmptype.Unit;
                selRowData["unitrate1"] = tmptype.UnitRate1;
                selRowData["unitrate2"] = tmptype.UnitRate2;
                selRowData["pname"] = tmptype.Name;
                selRowData["pnamepy"] = tmptype.NamePy;
                selRowData["comment1"] = tmptype.Comment1;
                selRowData["comment2"] = tmptype.Comment2;
                selRowData["comment3"] = tmptype.Comment3;
                selRowData["comment4"] = tmptype.Comment4;
                selRowData["comment5"] = tmptype.Comment5;
                selRowData["comment6"] = tmptype.Comment6;
                selRowData["comment7"] = tmptype.Comment7;
                selRowData["comment8"] = tmptype.Comment8;
                selRowData["pcostmode"] = tmptype.pCostModeName;
                selRowData["parea"] = tmptype.Area;
                selRowData["psafedaycount"] = tmptype.Safedaycount;
                selRowData["pcomment"] = tmptype.Comment;
                selRowData["punitother"] = tmptype.UnitOther;
                selRowData["billunit"] = tmptype.DefaultUnit;
                selRowData["unitfz"] = tmptype.UnitFz;
                selRowData["baseunit"] = tmptype.Unit;
                selRowData["billunitfz"] = tmptype.Unit2;
                selRowData["billunitfz2"] = tmptype.Unit3;
                selRowData["pbrandtypename"] = tmptype.BrandName;
                selRowData["unit"] = tmptype.DefaultUnitId;
                selRowData["discount"] = 1;

                // Every new row gets a fresh serialguid, which is the column the duplicate
                // serial-number check above reads.
                selRowData["serialguid"] = Guid.NewGuid().ToString();

                selRowData["btypeothercode"] = tmptype.BtypeOtherCode;

                selRowData["manageblockno"] = tmptype.ManageBlockNo;
                selRowData["managecustom1"] = tmptype.ManageCustom1;
                selRowData["managecustom2"] = tmptype.ManageCustom2;
                selRowData["managecustom3"] = tmptype.ManageCustom3;
                selRowData["managecustom4"] = tmptype.ManageCustom4;
                selRowData["manageserialno"] = tmptype.ManageSerialNo;

                // Batch number and production date are copied only when the flag is 1; otherwise
                // those keys stay absent and are read as empty strings by the price and free-field
                // parameters.
                if (tmptype.ManageBlockNo == 1)
                {
                    selRowData["blockno"] = tmptype.BlockNo;
                    selRowData["prodate"] = tmptype.ProDate;
                }

                if (tmptype.ManageCustom1 == 1)
                {
                    selRowData["ftypeid"] = tmptype.ftypeid;
                    selRowData["ct1fullname"] = tmptype.CustomName1;
                }

                if (tmptype.ManageCustom2 == 1)
                {
                    selRowData["stypeid"] = tmptype.stypeid;
                    selRowData["ct2fullname"] = tmptype.CustomName2;
                }

                if (tmptype.ManageCustom3 == 1)
                    selRowData["c3typeid"] = tmptype.CustomName3;

                if (tmptype.ManageCustom4 == 1)
                    selRowData["c4typeid"] = tmptype.CustomName4;

                // The quantity is 1 for serial items and for scanned items outside cost mode 3;
                // otherwise it is the InputQty entered in the selector.
                double dQty = 0;

                //有序列号的数量默认为1
                if (tmptype.IsFitlerSN)
                {
                    dQty = 1;
                    AddOneSerialNo(selRowData, tmptype.FitlerSN, tmptype.FitlerSNComment);
                }
                else
                {

                    //条码扫描进货录入单据选择存货时，数量设为1；
                    if (tmptype.isScan && tmptype.CostMode != 3)
                        dQty = 1;
                    else
                        dQty = tmptype.InputQty;
                }

                selRowData[this.grid.CMVchNumbers[TBillColumnNumField.qty].szDataBaseName] = dQty;
                // origprice takes PrePrice4, while price is filled separately from the price
                // lookup below.
                selRowData[this.grid.CMVchNumbers[TBillColumnNumField.origprice].szDataBaseName] = tmptype.PrePrice4;

                // The price parameters combine the bill header with the row just filled, so the
                // warehouse, custom fields and batch set above all take part in the lookup.
                TBillPtypePriceParam tBillPtypePriceParam = new TBillPtypePriceParam();

                tBillPtypePriceParam.VchType = this.FBills.vchtype;
                tBillPtypePriceParam.ProcName = FBills.BillPtypePriceProcName;

                tBillPtypePriceParam.BillDate = this.form.edtBillDate.Text;
                tBillPtypePriceParam.BtypeId = this.form.edtBType.Value.ToString();

                tBillPtypePriceParam.KtypeId = selRowData.GetValue<string>("ktypeid", "");
                tBillPtypePriceParam.PtypeId = tmptype.TypeId;

                tBillPtypePriceParam.Custom1 = selRowData.GetValue<string>("ftypeid", "");
                tBillPtypePriceParam.Custom2 = selRowData.GetValue<string>("stypeid", "");
                tBillPtypePriceParam.Custom3 = selRowData.GetValue<string>("c3typeid", "");
                tBillPtypePriceParam.Custom4 = selRowData.GetValue<string>("c4typeid", "");

                tBillPtypePriceParam.BlockNo = selRowData.GetValue<string>("blockno","");
                tBillPtypePriceParam.ProDate = selRowData.GetValue<string>("prodate", "");

                tBillPtypePriceParam.Discount = 1d;
                // No tax value has been written to the cleared row at this point, so this resolves
                // to the default 0.
                tBillPtypePriceParam.TaxRate = selRowData.GetValue<double>("tax", 0d);
                tBillPtypePriceParam.Qty = dQty;
                // unit was set to DefaultUnitId above; the default of 1 applies only if that key
                // is missing.
                tBillPtypePriceParam.BillUnit = selRowData.GetValue<int>("unit", 1);

                TBillPtypePriceInfo priceInfo = base.GetBillPtypePrice(this.FBills, tBillPtypePriceParam);
                selRowData[this.grid.CMVchNumbers[TBillColumnNumField.price].szDataBaseName] = priceInfo.Price;

                // The free-field lookup uses the same header and row keys as the price lookup, and
                // GetGridFreeDomValue receives this row.
                TBillFreeDomParam param = new TBillFreeDomParam();
                param.VchType = this.FBills.vchtype;
                param.ProcNames = FBills.BillFreeDomProcNames;

                param.BillDate = this.form.edtBillDate.Text;
                param.BtypeId = this.form.edtBType.Value.ToString();
                param.KtypeId = selRowData.GetValue<string>("ktypeid", "");
                param.PtypeId = tmptype.TypeId;

                param.Custom1 = selRowData.GetValue<string>("ftypeid", "");
                param.Custom2 = selRowData.GetValue<string>("stypeid", "");
                param.Custom3 = selRowData.GetValue<string>("c3typeid", "");
                param.Custom4 = selRowData.GetValue<string>("c4typeid", "");

                param.BlockNo = selRowData.GetValue<string>("blockno", "");
                param.ProDate = selRowData.GetValue<string>("prodate", "");

                param.BillUnit = selRowData.GetValue<int>("unit", 1);

                this.GetGridFreeDomValue(grid, selRowData, param);

                // The row is reassigned to whatever FormatRowData returns, and that result is what
                // gets stored in the grid.
                selRowData = this.FormatRowData(grid, selRowData);

                //如果是第一行，则直接进行修改; 否则插入空行
                if (i == 0 && !isFreshPage)
                    grid.ModifySelRowDataAndAppendRow(selRowData);
                else
                    grid.ModifyRowDataAndAppendRow(insertRow, selRowData);

                // This snapshot is taken after storing the row and is passed to the recalculation
                // as the old row data.
                IHashObject oldData = selRowData.Clone();

                //重新计算
                Column dQtyColumn = grid.FindColumn(this.FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName);
                // An insertRow of 0 means the selected row was written, so the recalculation
                // targets SelectedRowIndex instead.
                int editRow = insertRow;
                if (editRow == 0)
                    editRow = grid.SelectedRowIndex;
                // Passing 0 as the old value treats the whole quantity as newly entered; for
                // example, a scanned item goes from 0 to 1.
                ColumnChangeEventArgs eQtyColumn = new ColumnChangeEventArgs(
                    selRowData, editRow, dQtyColumn, selRowData.GetValue<double>(dQtyColumn.DataField),0);
                BillCalc.GridQtyColumnChange(dQtyColumn, eQtyColumn, editRow, true, oldData);

                (this.form.Action as ClientCommonLibrary.Common.BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.qty].szDataBaseName, editRow, false);

                (this.form.Action as ClientCommonLibrary.Common.BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.qty].szDataBaseName, editRow, true);

                // && binds tighter than ||, so focus moves to the next row for a serial item when
                // system option 151 is on, or for a scanned item when option 129 is on.
                if (tmptype.IsFitlerSN && GlobalStaticParams.CheckSysCon(151) || tmptype.isScan && GlobalStaticParams.CheckSysCon(129))
                {
                    this.needFocusNextColumn = false;
                    this.needFocusNextRow = true;
                }
            }

            // This runs once after the loop, so every record is placed before the selection jumps
            // to the next empty row.
            if (this.needFocusNextRow)
                this.grid.SelectedRowIndex = this.grid.GetNextEmptyRow();

            // Serial numbers added on either path become visible in the serial-number grid here.
            RefreshSerialNoGrid(grid);

            //让编辑焦点能定位到物料编码下一列
            if (needFocusNextColumn)
            {
                // Starting from the focused column, the next editable column receives focus;
                // nothing happens if there is none.
                Column column = FindNextEditColumn(grid, grid.FocusedColumn.DataField);
                if (column != null)
                    column.Focus();
            }
        }
    }
}
