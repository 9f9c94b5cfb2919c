/*
 * Fills rows of a goods-receipt bill grid from a list of chosen goods records. Each record either
 * adds one to the quantity of a matching row or is written as a new, fully populated row.
 * SetPtypeColumn handles the records in order: serial-number records merge into a row with the
 * same goods id, and scanned records merge into a row with the same goods id and unit. Any other
 * record lands in the selected row (first record only) or the next empty row. Each written row
 * gets a price from GetBillPtypePrice and free-item values from GetGridFreeDomValue, then runs
 * through BillCalc.GridQtyColumnChange and the form's formula recalculation. The inherited
 * needFocusNextRow and needFocusNextColumn flags, set during the loop, decide where focus goes
 * once all records are placed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using CommonClient.Bills.BillSelector;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using System.IO.IsolatedStorage;
using Galbenia.Windows.Controls.Extensions;
using CommonClient.Common;
using ClientCommonLibrary.Bills.BillsCalc;

namespace IndustryTradeClient.StockManage.Bills.BillSelector
{
    /// <summary>
    /// 收料单Grid列选择器
    /// </summary>
    public class BillGainGridSelector : GridColumnSelector
    {
        /// <summary>
        /// Replaced in the constructor by the form that owns the grid; its warehouse box, bill date
        /// and Action are read for every record written.
        /// </summary>
        private BillGainForm form = new BillGainForm();

        public BillGainGridSelector(CMXWGrid grid, TBills fbills, BillGainForm form)
            : base(grid, fbills)
        {
            this.form = form;
        }

        /// <summary>
        /// Every entry in records must be a Ptype, because the loop casts without checking. An
        /// empty list writes nothing but still refreshes the serial-number grid and runs the focus
        /// steps.
        /// </summary>
        protected override void SetPtypeColumn(List<BaseInfo> records)
        {
            // Cleared first so that only a record handled in this call can move focus to the next
            // empty row.
            needFocusNextRow = false;
            // Starts as the selected row. The first record overwrites it unless the record was
            // merged or must go to a new row.
            IHashObject rowData = grid.SelectedRowData;
            #region 公共参数
            string ktypeId = "";
            int curRow = 0;
            var addOne = false;//当前行已有商品时是否新增一行
            #endregion
                
            // curRow indexes records, not grid rows; every path through the loop body increments
            // it exactly once.
            while (curRow < records.Count)
            {
                Ptype bInfo = (Ptype)records[curRow];
                //开启序列号并且是对应的时候
                if (bInfo.IsFitlerSN)
                {
                    // Looks for an existing row with the same goods id for a serial-number record.
                    // A negative result means none, and the record falls through to the normal
                    // paths below.
                    int maxRow = FindSerialNoSame("ptypeid", bInfo, false);
                    if (maxRow >= 0)
                    {
                        rowData = grid.FindRowData(maxRow);
                        // The quantity rises only when this serial number is not yet in that row,
                        // so scanning the same serial twice leaves the row unchanged. Either way
                        // the record is consumed and no new row is written.
                        if (!FindSameSerialNo(grid, rowData.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField.SerialNo].szDataBaseName), bInfo.FitlerSN))
                        {
                            // Snapshot taken before the increment, handed to GridQtyColumnChange
                            // as the previous state of the row.
                            IHashObject oldRow = rowData.Clone();
                            rowData[grid.CMVchNumbers[TBillColumnNumField.fQty].szDataBaseName] =
                                rowData.GetValue<double>(grid.CMVchNumbers[TBillColumnNumField.fQty].szDataBaseName) + 1.0;
                            grid.ModifyRowData(maxRow, rowData, true);
                            var column = grid.FindColumn(grid.CMVchNumbers[TBillColumnNumField.fQty].szDataBaseName);
                            var newValue = rowData.GetValue<double>(column.DataField);
                            // The event reports the change as one unit up, e.g. a row at 3 becomes
                            // 4 with old value 3, so cost logic sees a single-item step.
                            var oldValue = newValue - 1.0;
                            //为了开串口时计算成本
                            var ev = new ColumnChangeEventArgs(rowData, maxRow, column, newValue, oldValue);
                            BillCalc.GridQtyColumnChange(column, ev, maxRow, true, oldRow);
                            (form.Action as BillForm).CalcGridColumnFormula(grid,
                                grid.CMVchNumbers[TBillColumnNumField.fQty].szDataBaseName, maxRow, false);
                            // Attached after cost and formulas are recalculated for the raised
                            // quantity.
                            AddOneSerialNo(rowData, bInfo.FitlerSN, bInfo.FitlerSNComment); //处理开启对应之后
                           
                        }
                        //如果选择串口要求焦点停在数量列
                        needFocusNextColumn = false;
                        curRow++;
                        continue;
                    }
                }

                //扫描录单是否允许相同物品的数量自动加一行
                addOne = false;
                // Scanned goods with cost mode 3 never merge and are written as their own row with
                // InputQty. Other scanned goods add one to a row with the same goods id and
                // default unit.
                if (bInfo.isScan && bInfo.CostMode != 3)
                {
                    int maxRow = FindSameByPtypeAndUnit(bInfo.TypeId, bInfo.DefaultUnitId);
                    if (maxRow >= 0)
                    {
                        rowData = grid.FindRowData(maxRow);
                        IHashObject oldRow = rowData.Clone();
                        rowData[FBills.BillMainFields[TBillColumnNumField.fQty].szDataBaseName] =
                            rowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.fQty].szDataBaseName) + 1.0;
                        grid.ModifyRowData(maxRow, rowData, true);
                        var column = grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.fQty].szDataBaseName);
                        var newValue = rowData.GetValue<double>(column.DataField);
                        var oldValue = newValue - 1.0;
                        //为了开串口时计算成本
                        var ev = new ColumnChangeEventArgs(rowData, maxRow, column, newValue, oldValue);
                        BillCalc.GridQtyColumnChange(column, ev, maxRow, true, oldRow);
                        (form.Action as BillForm).CalcGridColumnFormula(grid,
                            grid.CMVchNumbers[TBillColumnNumField.fQty].szDataBaseName, maxRow, false);
                        needFocusNextColumn = false;
                        curRow++;
                        continue;
                    }
                    else if (grid.SelectedRowData != null && grid.SelectedRowData.ContainsKey("ptypeid") && !string.IsNullOrEmpty(grid.SelectedRowData["ptypeid"].ToString()))
                    {
                        // The selected row already holds goods, so this record must go to the next
                        // empty row instead of overwriting it.
                        addOne = true;
                    }
                }

                int freeRow = 0;
                // Only the first record without addOne reuses the selected row. Later records, and
                // addOne, take the next row found empty in ptypeid from the selected index.
                // freeRow stays 0 otherwise, which later stands for the selected row.
                if (curRow > 0 || addOne)
                {
                    freeRow = grid.GetNextEmptyRow(grid.SelectedRowIndex, "ptypeid");
                    rowData = grid.CMGetRowData(freeRow);
                }
                // Covers a grid with no selected row or a free row that has no data object yet.
                if (rowData == null)
                    rowData = new HashObject();
                // The warehouse chosen on the form wins; the record's own warehouse is used only
                // when the form's box is empty.
                ktypeId = form.edtKType.Value.ToString();
                if (ktypeId.Equals(string.Empty))
                    ktypeId = bInfo.KtypeId;
                // Drops every value left in the reused row, so the row holds only what is set
                // below.
                rowData.Clear();
                rowData["ptypeid"] = bInfo.TypeId;
                rowData["ktypeid"] = ktypeId;
                rowData["pfullname"] = bInfo.FullName;
                rowData["pusercode"] = bInfo.UserCode;
                rowData["type"] = bInfo.Type;
                rowData["standard"] = bInfo.Standard;
                rowData["barcode"] = bInfo.Barcode;
                rowData["area"] = bInfo.Area;
                rowData["unit1"] = bInfo.Unit;
                rowData["unitrate1"] = bInfo.UnitRate1;
                rowData["unitrate2"] = bInfo.UnitRate2;
                //隐藏列
                rowData["pname"] = bInfo.Name;
                rowData["pnamepy"] = bInfo.NamePy;
                rowData["comment1"] = bInfo.Comment1;
                rowData["comment2"] = bInfo.Comment2;
                rowData["comment3"] = bInfo.Comment3;
                rowData["comment4"] = bInfo.Comment4;
                rowData["comment5"] = bInfo.Comment5;
                rowData["comment6"] = bInfo.Comment6;
                rowData["comment7"] = bInfo.Comment7;
                rowData["comment8"] = bInfo.Comment8;
                rowData["pcostmode"] = bInfo.pCostModeName;
                rowData["parea"] = bInfo.Area;
                rowData["psafedaycount"] = bInfo.Safedaycount;
                rowData["pcomment"] = bInfo.Comment;
                rowData["punitother"] = bInfo.UnitOther;
                rowData["billunit"] = bInfo.DefaultUnit;
                rowData["unitfz"] = bInfo.UnitFz;
                rowData["baseunit"] = bInfo.Unit;
                rowData["billunitfz"] = bInfo.Unit2;
                rowData["billunitfz2"] = bInfo.Unit3;
                rowData["pbrandtypename"] = bInfo.BrandName;
                rowData["unit"] = bInfo.DefaultUnitId;
                rowData["discount"] = 1;//默认1
                rowData["serialguid"] = System.Guid.NewGuid().ToString();
                //批号属性等
                rowData["manageblockno"] = bInfo.ManageBlockNo;
                rowData["managecustom1"] = bInfo.ManageCustom1;
                rowData["managecustom2"] = bInfo.ManageCustom2;
                rowData["managecustom3"] = bInfo.ManageCustom3;
                rowData["managecustom4"] = bInfo.ManageCustom4;
                rowData["manageserialno"] = bInfo.ManageSerialNo;
                // Batch number and production date are copied only when the goods manage batches
                // (flag 1). Otherwise those keys stay absent, and the price and free-item queries
                // receive empty strings for them.
                if (bInfo.ManageBlockNo == 1)
                {
                    rowData["blockno"] = bInfo.BlockNo;
                    rowData["prodate"] = bInfo.ProDate;
                }
                if (bInfo.ManageCustom1 == 1)
                {
                    rowData["ftypeid"] = bInfo.ftypeid;
                    rowData["ct1fullname"] = bInfo.CustomName1;
                }
                if (bInfo.ManageCustom2 == 1)
                {
                    rowData["stypeid"] = bInfo.stypeid;
                    rowData["ct2fullname"] = bInfo.CustomName2;
                }
                // Custom items 3 and 4 put the record's name values under the id keys, and those
                // values are later passed as Custom3 and Custom4.
                if (bInfo.ManageCustom3 == 1)
                    rowData["c3typeid"] = bInfo.CustomName3;
                if (bInfo.ManageCustom4 == 1)
                    rowData["c4typeid"] = bInfo.CustomName4;

                // Serial-number records and scans count one item per record; manual picks and
                // cost-mode-3 scans use the entered InputQty.
                double qty = 0;
                //扫描录单扫到串口直接数量为1
                if (bInfo.IsFitlerSN)
                {
                    qty = 1;
                    AddOneSerialNo(rowData, bInfo.FitlerSN, bInfo.FitlerSNComment); //处理开启对应之后
                }
                else if (bInfo.isScan && bInfo.CostMode != 3)
                    qty = 1;
                else
                    qty = bInfo.InputQty;
                rowData[grid.CMVchNumbers[TBillColumnNumField.fQty].szDataBaseName] = qty;
                rowData[grid.CMVchNumbers[TBillColumnNumField.PreUserPrice].szDataBaseName] = bInfo.PrePrice4;//成本单价

                // The price query reads keys from the row just built, so it must follow the field
                // copy. The unit defaults to 1 and the tax to 0 when the row lacks them.
                TBillPtypePriceParam varray = new TBillPtypePriceParam();
                varray.VchType = FBills.vchtype;
                varray.ProcName = FBills.BillPtypePriceProcName;
                varray.BillDate = form.edtBillDate.Text;
                varray.KtypeId = rowData.GetValue<string>("ktypeid", "");
                varray.PtypeId = bInfo.TypeId;
                varray.Custom1 = rowData.GetValue<string>("ftypeid", "");
                varray.Custom2 = rowData.GetValue<string>("stypeid", "");
                varray.Custom3 = rowData.GetValue<string>("c3typeid", "");
                varray.Custom4 = rowData.GetValue<string>("c4typeid", "");
                varray.BlockNo = rowData.GetValue<string>("blockno", "");//批号
                varray.ProDate = rowData.GetValue<string>("prodate", "");//生产日期
                varray.Discount = 1.0;//默认1
                varray.TaxRate = rowData.GetValue<double>("tax", 0.0);//默认0
                varray.Qty = qty;
                varray.BillUnit = rowData.GetValue<int>("unit", 1);//单位
                // Only Price from the result is written back, into the grid's price column.
                TBillPtypePriceInfo varrayout = GetBillPtypePrice(FBills, varray);
                rowData[grid.CMVchNumbers[TBillColumnNumField.fPrice].szDataBaseName] = varrayout.Price;

                //自由项
                var fvarray = new TBillFreeDomParam();
                // Uses the same keys as the price query, plus the procedure list and an empty
                // business-unit id.
                fvarray.VchType = FBills.vchtype;
                fvarray.ProcNames = FBills.BillFreeDomProcNames;
                fvarray.BillDate = form.edtBillDate.Text;
                fvarray.BtypeId = "";
                fvarray.KtypeId = rowData.GetValue<string>("ktypeid", "");
                fvarray.PtypeId = bInfo.TypeId;
                fvarray.Custom1 = rowData.GetValue<string>("ftypeid", "");
                fvarray.Custom2 = rowData.GetValue<string>("stypeid", "");
                fvarray.Custom3 = rowData.GetValue<string>("c3typeid", "");
                fvarray.Custom4 = rowData.GetValue<string>("c4typeid", "");
                fvarray.BlockNo = rowData.GetValue<string>("blockno", "");
                fvarray.ProDate = rowData.GetValue<string>("prodate", "");
                fvarray.BillUnit = rowData.GetValue<int>("unit", 1);
                GetGridFreeDomValue(grid, rowData, fvarray);
                // FormatRowData returns the row used from here on, so storing and cost work use
                // the formatted object.
                rowData = FormatRowData(grid, rowData);
                // The first record without addOne replaces the selected row; every other record is
                // stored at freeRow.
                if (curRow == 0 && !addOne)
                    grid.ModifySelRowDataAndAppendRow(rowData);
                else
                    grid.ModifyRowDataAndAppendRow(freeRow, rowData);

                //为了开串口时计算成本
                IHashObject newRow = rowData.Clone();
                // Replays the quantity change from 0 to the written quantity so that cost and
                // amount columns are computed for the new row.
                var colTemp = grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.fQty].szDataBaseName);
                var rTemp = freeRow;
                // freeRow is 0 when the selected row was written, so the selected index is used
                // instead; e.g. a first record placed on selected row 5 gives rTemp 5.
                if (rTemp == 0)
                    rTemp = grid.SelectedRowIndex;
                var ev2 = new ColumnChangeEventArgs(rowData, rTemp, colTemp,
                    rowData.GetValue<double>(colTemp.DataField),
                    0);
                // The clone taken after formatting serves as the row state. The formulas then run
                // on the quantity column twice, first with false and then with true as the last
                // argument.
                BillCalc.GridQtyColumnChange(colTemp, ev2, rTemp, true, newRow);
                (form.Action as BillForm).CalcGridColumnFormula(grid,
                        grid.CMVchNumbers[TBillColumnNumField.fQty].szDataBaseName, rTemp, false);
                (form.Action as BillForm).CalcGridColumnFormula(grid,
                        grid.CMVchNumbers[TBillColumnNumField.fQty].szDataBaseName, rTemp, true);
                //串口和扫描录单聚焦到下一条
                if (((bInfo.IsFitlerSN && GlobalStaticParams.CheckSysCon(151)) || (bInfo.isScan && GlobalStaticParams.CheckSysCon(129))))
                {
                    // With system option 151 on for serial-number records, or option 129 on for
                    // scans, focus moves to a new empty row after the loop instead of the next
                    // column.
                    needFocusNextColumn = false;
                    needFocusNextRow = true;
                }
                curRow++;
            }

            //需要移到下一行的情况
            if (needFocusNextRow)
            {
                // Searches for an empty row only after all records are written, so it lands past
                // every row filled above.
                grid.SelectedRowIndex = grid.GetNextEmptyRow();
            }

            // Runs once after all records, so the serial-number grid shows the serial numbers
            // attached during the loop.
            RefreshSerialNoGrid(grid);
            //最后做个判断，是不是需要focus下一个列
            if (needFocusNextColumn)
            {
                // needFocusNextColumn is not reset in this method, so its incoming value applies
                // unless a merge or option 151/129 cleared it. A null result leaves focus where it
                // is.
                var column = FindNextEditColumn(grid, grid.FocusedColumn.DataField);
                if (column != null)
                {
                    column.Focus();
                }
            }
        }


    }


}
