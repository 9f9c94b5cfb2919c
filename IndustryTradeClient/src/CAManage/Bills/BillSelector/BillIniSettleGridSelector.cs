/*
 * Turns the products picked in a selector into rows of a bill's detail grid. A serial-numbered or
 * scanned product that already has a matching row adds one to that row's quantity. Any other
 * product clears a target row and fills it from the product record. Each changed row goes through
 * BillIniSettleCalc.GridQtyColumnChange and then the form's CalcGridColumnFormula, so the columns
 * derived from quantity follow the new value. The owning form supplies the default stock, bill
 * date, partner and the BillForm action used for these recalculations, and the inherited flags
 * needFocusNextRow and needFocusNextColumn decide where the cursor lands after all records are
 * placed.
 */
using System;
using System.Collections.Generic;
using Galbenia.Windows.Controls;
using CommonClient.Bills.BillSelector;
using ClientCommonLibrary.Bills.Common;
using Carpa.Collections;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeClient.CAManage;
using ClientCommonLibrary.Bills.BillsCalc;

namespace IndustryTradeClient.CAManage.Bills.BillSelector
{
    /// <summary>
    /// 期初委托加工出库单表体添加选择器
    /// </summary>
    public class BillIniSettleGridSelector : GridColumnSelector
    {
        /// <summary>
        /// The constructor replaces this with its argument. That form's stock, date and partner
        /// editors and its Action are read while rows are filled.
        /// </summary>
        BillIniSettleForm form = new BillIniSettleForm();
        public BillIniSettleGridSelector(Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid, TBills fbills,BillIniSettleForm form)
            : base(grid, fbills)
        {
            this.form = form;
        }

        /// <summary>
        /// Places each selected record in order, either by merging it into an existing row or by
        /// writing a new row, then refreshes the serial-number grid and moves focus.
        /// </summary>
        protected override void SetPtypeColumn(List<BaseInfo> records)
        {
            // Reset on every call, so the jump to an empty row after the loop happens only when a
            // serial or scan record sets it under the matching system option.
            needFocusNextRow = false;

            // Starts as the selected row, which the first record not merged into an existing row
            // overwrites unless barFlag sends it elsewhere.
            IHashObject hoRow = ((DataGrid)grid).SelectedRowData;
            string ktypeid = "";
            for (int index = 0; index < records.Count; index++)
            {
                // A record that is not a Ptype throws InvalidCastException at this cast.
                Ptype ptype = (Ptype)records[index];

                /*如果存在手工输入的序列号*/
                if (ptype.IsFitlerSN)
                {
                    // Looks for a row holding the same product by ptypeid. A negative result means
                    // there is none, so the record falls through and is added as a new row.
                    int r = FindSerialNoSame("ptypeid", ptype,false);
                    if (r >= 0)
                    {
                        hoRow = grid.FindRowData(r);
                        // If the found row's serial-number column already holds the entered
                        // serial, the record is dropped and the quantity stays unchanged.
                        if (FindSameSerialNo(grid, hoRow.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField.iBPTypeSerialNo].szDataBaseName), ptype.FitlerSN))
                        {
                            needFocusNextColumn = false;
                            continue;   //该序列号在表格中已存在
                        }
                        // Snapshot taken before the quantity changes, so the calculation below can
                        // compare against the row's earlier values.
                        IHashObject oldData = hoRow.Clone();
                        hoRow[grid.CMVchNumbers[TBillColumnNumField.iBPTypeBillQuantity].szDataBaseName] = hoRow.GetValue<double>(grid.CMVchNumbers[TBillColumnNumField.iBPTypeBillQuantity].szDataBaseName) + 1;
                        ((DataGrid)grid).ModifyRowData(r, hoRow, true);

                        //让明细表格数量计算
                        Galbenia.Windows.Controls.Column col = ((DataGrid)grid).FindColumn(grid.CMVchNumbers[TBillColumnNumField.iBPTypeBillQuantity].szDataBaseName);
                        double qty = hoRow.GetValue<double>(col.DataField);
                        // The change event is built by hand from the quantities after and before
                        // the increment. For example, a row at 3 becomes 4, and the event carries
                        // 4 and 3.
                        double oldQty = qty - 1;
                        ColumnChangeEventArgs eventArgs = new ColumnChangeEventArgs(hoRow, r, col, qty, oldQty);
                        BillIniSettleCalc.GridQtyColumnChange(col, eventArgs,r, true, oldData);

                        (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.iBPTypeBillQuantity].szDataBaseName, r, false);
                        // The serial is attached after the quantity and formulas are updated, so
                        // each merged serial matches one extra unit.
                        AddOneSerialNo(hoRow,ptype.FitlerSN,ptype.FitlerSNComment);

                        needFocusNextColumn = false;//光标保持
                        continue;
                    }
                }

                bool barFlag = false;

                // Scanned products merge into a row with the same product and default unit. A
                // product with CostMode 3 skips this and is never merged here.
                if (ptype.isScan && ptype.CostMode != 3)
                {
                    int r = FindSameByPtypeAndUnit(ptype.TypeId, ptype.DefaultUnitId);
                    if (r >= 0)
                    {
                        hoRow = grid.FindRowData(r);
                        IHashObject oldData = hoRow.Clone();
                        hoRow[FBills.BillMainFields[TBillColumnNumField.iBPTypeBillQuantity].szDataBaseName] = hoRow.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.iBPTypeBillQuantity].szDataBaseName) + 1;
                        ((DataGrid)grid).ModifyRowData(r, hoRow, true);

                        //让明细表格数量计算
                        Galbenia.Windows.Controls.Column col = ((DataGrid)grid).FindColumn(FBills.BillMainFields[TBillColumnNumField.iBPTypeBillQuantity].szDataBaseName);
                        double qty = hoRow.GetValue<double>(col.DataField);
                        double oldQty = qty - 1;
                        ColumnChangeEventArgs eventArgs = new ColumnChangeEventArgs(hoRow, r, col, qty, oldQty);
                        BillIniSettleCalc.GridQtyColumnChange(col, eventArgs, r, true, oldData);

                        (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.iBPTypeBillQuantity].szDataBaseName, r, false);
                        needFocusNextColumn = false;//光标保持
                        continue;

                    }
                    else
                    {
                        // When no row matches and the selected row already holds a product,
                        // barFlag keeps the scanned item from overwriting that row and sends it to
                        // an empty row instead.
                        if (((DataGrid)grid).SelectedRowData != null && ((DataGrid)grid).SelectedRowData.ContainsKey("ptypeid") && !string.IsNullOrEmpty(((DataGrid)grid).SelectedRowData["ptypeid"].ToString()))
                        {
                            barFlag = true;
                        }
                    }
                }

                int i = 0;
                // The first record normally reuses the selected row. Later records, and the
                // barFlag case, each take the next empty row after the selection, so i stays 0
                // only when the selected row is used.
                if (index > 0 || barFlag)
                {
                    i = grid.GetNextEmptyRow(((DataGrid)grid).SelectedRowIndex, "ptypeid");
                    hoRow = grid.CMGetRowData(i);
                }

                if (hoRow == null)
                    hoRow = new HashObject();

                // Stock is resolved from the target row's current stock, the form's stock editor
                // and the product's own stock. It must be read before the row is cleared below,
                // and an empty result falls back to the product's stock.
                ktypeid = GetAutoDefaultKtype(hoRow.GetValue<string>("ktypeid"), ptype.TypeId, form.edtKType.Value.ToString(), ptype.KtypeId);
                if (ktypeid.Equals(string.Empty)) ktypeid = ptype.KtypeId;

                // Drops every value of the previous product, so the row is rebuilt from this
                // record alone.
                hoRow.Clear();

                hoRow["ktypeid"] = ktypeid;
                hoRow["kusercode"] = LocalBaseInfo.GetBasicLocalValueByString("stock", "kusercode", ktypeid);
                hoRow["kfullname"] = LocalBaseInfo.GetBasicLocalValueByString("stock", "kfullname", ktypeid);

                hoRow["ptypeid"] = ptype.TypeId;
                hoRow["pfullname"] = ptype.FullName;
                hoRow["pusercode"] = ptype.UserCode;
                hoRow["type"] = ptype.Type;
                hoRow["standard"] = ptype.Standard;
                hoRow["barcode"] = LocalBaseInfo.GetBasicLocalValueByString("ptype", "barcode", ptype.TypeId);
                hoRow["parea"] = ptype.Area;
                hoRow["unit1"] = ptype.Unit;
                hoRow["unitrate1"] = ptype.UnitRate1;
                hoRow["unitrate2"] = ptype.UnitRate2;
                hoRow["pname"] = ptype.Name;
                hoRow["pnamepy"] = ptype.NamePy;
                hoRow["comment1"] = ptype.Comment1;
                hoRow["comment2"] = ptype.Comment2;
                hoRow["comment3"] = ptype.Comment3;
                hoRow["comment4"] = ptype.Comment4;
                hoRow["comment5"] = ptype.Comment5;
                hoRow["comment6"] = ptype.Comment6;
                hoRow["comment7"] = ptype.Comment7;
                hoRow["comment8"] = ptype.Comment8;
                hoRow["pcostmode"] = ptype.pCostModeName;
                hoRow["parea"] = ptype.Area;
                hoRow["psafedaycount"] = ptype.Safedaycount;
                hoRow["pcomment"] = ptype.Comment;
                hoRow["punitother"] = ptype.UnitOther;
                hoRow["billunit"] =ptype.Unit;
                hoRow["unitfz"] = ptype.UnitFz;
                hoRow["baseunit"] = ptype.Unit;
                hoRow["billunitfz"] = ptype.Unit2;
                hoRow["billunitfz2"] = ptype.Unit3;
                hoRow["pbrandtypename"] = ptype.BrandName;
                // Unit 1 is also passed on as param.BillUnit below.
                hoRow["unit"] = 1;
                hoRow["discount"] = 1;
                // Each new row gets a fresh GUID, while merged rows keep the one they already
                // have.
                hoRow["serialguid"] = Guid.NewGuid().ToString();
                hoRow["manageblockno"] = ptype.ManageBlockNo;
                hoRow["managecustom1"] = ptype.ManageCustom1;
                hoRow["managecustom2"] = ptype.ManageCustom2;
                hoRow["managecustom3"] = ptype.ManageCustom3;
                hoRow["managecustom4"] = ptype.ManageCustom4;
                // Batch, production date and custom-field values are copied only for products
                // whose flag is 1. Otherwise the keys stay unset and the lookups below fall back
                // to their defaults.
                if (ptype.ManageBlockNo == 1)
                {
                    hoRow["blockno"] = ptype.BlockNo;  //批编号
                    hoRow["prodate"] = ptype.ProDate;  //生产日期
                }
                if (ptype.ManageCustom1 == 1)
                {
                    hoRow["ftypeid"] = ptype.ftypeid;
                    hoRow["ct1fullname"] = ptype.CustomName1;
                }
                if (ptype.ManageCustom2 == 1)
                {
                    hoRow["stypeid"] = ptype.stypeid;
                    hoRow["ct2fullname"] = ptype.CustomName2;
                }
                if (ptype.ManageCustom3 == 1)
                    hoRow["c3typeid"] = ptype.CustomName3;
                if (ptype.ManageCustom4 == 1)
                    hoRow["c4typeid"] = ptype.CustomName4;

                hoRow["discount"] = 1;

                // Quantity is one unit per serial number, one per scan of a non-CostMode-3
                // product, and the picked InputQty in every other case.
                if (ptype.IsFitlerSN)
                {
                    hoRow[FBills.BillMainFields[TBillColumnNumField.iBPTypeBillQuantity].szDataBaseName] = 1;
                    AddOneSerialNo(hoRow,ptype.FitlerSN,ptype.FitlerSNComment);
                }
                else if (ptype.isScan && ptype.CostMode != 3)
                {
                    hoRow[FBills.BillMainFields[TBillColumnNumField.iBPTypeBillQuantity].szDataBaseName] = 1;
                }
                else
                {
                    hoRow[FBills.BillMainFields[TBillColumnNumField.iBPTypeBillQuantity].szDataBaseName] = ptype.InputQty;
                }

                // The parameters are taken from the rebuilt row and the form header, so they
                // reflect the stock and managed fields just set. GetGridFreeDomValue then receives
                // them together with the row.
                TBillFreeDomParam param = new TBillFreeDomParam();
                param.VchType = FBills.vchtype;
                param.ProcNames = FBills.BillFreeDomProcNames;
                param.BillDate = form.edtBillDate.Text;
                param.BtypeId = form.edtBType.Value.ToString();
                param.KtypeId = hoRow.GetValue<string>("ktypeid", "");
                param.PtypeId = ptype.TypeId;
                param.Custom1 = hoRow.GetValue<string>("ftypeid", "");
                param.Custom2 = hoRow.GetValue<string>("stypeid", "");
                param.Custom3 = hoRow.GetValue<string>("c3typeid", "");
                param.Custom4 = hoRow.GetValue<string>("c4typeid", "");
                param.BlockNo = hoRow.GetValue<string>("blockno", "");
                param.ProDate = hoRow.GetValue<string>("prodate", "");
                param.BillUnit = hoRow.GetValue<int>("unit", 1);
                GetGridFreeDomValue(grid, hoRow, param);

                // The row returned by FormatRowData replaces hoRow, and that object is what gets
                // written into the grid.
                hoRow = FormatRowData(grid, hoRow);

                // The first record, unless barFlag is set, goes into the selected row, and all
                // other records go into row i.
                if (index == 0 && !barFlag)
                    grid.ModifySelRowDataAndAppendRow(hoRow);
                else
                {
                    grid.ModifyRowDataAndAppendRow(i, hoRow);
                }

                // Snapshot taken after the row is written. Passing 0 as the old quantity below
                // lets the calculation treat the whole quantity as new.
                IHashObject oldHoRow = hoRow.Clone();

                //让明细表格数量计算
                Galbenia.Windows.Controls.Column col1 = ((DataGrid)grid).FindColumn(FBills.BillMainFields[TBillColumnNumField.iBPTypeBillQuantity].szDataBaseName);
                int r1 = i; 
                // Zero means the selected row was used, so the event points at the selected index
                // instead.
                if (r1 == 0) r1 = ((DataGrid)grid).SelectedRowIndex;
                ColumnChangeEventArgs eventArgs1 = new ColumnChangeEventArgs(hoRow, r1, col1, hoRow.GetValue<double>(col1.DataField), 0);
                BillIniSettleCalc.GridQtyColumnChange(col1, eventArgs1, r1, true, oldHoRow);

                (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.iBPTypeBillQuantity].szDataBaseName, r1, false);
                (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.iBPTypeBillQuantity].szDataBaseName, r1, true);

                // When system option 151 is on for serial numbers, or 129 for scans, focus does
                // not go to the next column. After the loop it moves to the next empty row
                // instead.
                if ((ptype.IsFitlerSN && GlobalStaticParams.CheckSysCon(151))
                   || (ptype.isScan && GlobalStaticParams.CheckSysCon(129)))
                {
                    needFocusNextColumn = false;
                    needFocusNextRow = true;
                }
            }

            if (needFocusNextRow)
                ((DataGrid)grid).SelectedRowIndex = grid.GetNextEmptyRow();
            // Runs once after all records, covering serials added to both merged and new rows.
            RefreshSerialNoGrid(grid);

            // Unless a merge or an option cleared the flag, focus moves to the next editable
            // column after the focused one. A null result leaves focus where it is.
            if (needFocusNextColumn)
            {
                Galbenia.Windows.Controls.Column col = FindNextEditColumn(grid, ((DataGrid)grid).FocusedColumn.DataField);
                if (col != null)
                    col.Focus();
            }
        }
    }

}
