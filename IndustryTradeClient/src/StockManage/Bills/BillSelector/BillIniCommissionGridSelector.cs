/*
 * Fills the rows of a consignment stock-in bill when the user picks or scans one or more stock
 * items. For each item, SetPtypeColumn first tries to merge into an existing row. A serial-number
 * entry for an item already on the grid adds 1 to that row's quantity and attaches the serial,
 * unless that serial is already there. A barcode scan for the same item and unit, with cost mode
 * not 3, adds 1 to the row's quantity. Otherwise a new row is built from the item's data, enriched
 * with free-item values, written to the selected or next empty row, and run through the quantity
 * calculation and form formulas. The needFocusNextRow and needFocusNextColumn flags then decide
 * where focus goes.
 */
using System.Collections.Generic;
using ClientCommonLibrary.Bills.BillsCalc;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls;
using CommonClient.Bills.BillSelector;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.StockManage.Bills.BillSelector
{
    /// <summary>
    /// 业务（单据商品）委托代销入库单选择器管理类
    /// </summary>
    public class BillIniCommissionGridSelector : GridColumnSelector
    {
        /// <summary>
        /// Supplies the bill date, the supplier and the Action used to reach BillForm formulas; the
        /// constructor replaces the default instance.
        /// </summary>
        private BillIniCommissionForm form = new BillIniCommissionForm();

        public BillIniCommissionGridSelector(CMXWGrid grid, TBills ABills, BillIniCommissionForm form)
            : base(grid, ABills)
        {
            this.form = form;
        }

        /// <summary>
        /// 单据录入界面商品信息设值,录入存货编码带出存货数据
        /// </summary>
        /// <param name="records">存货信息</param>
        protected override void SetPtypeColumn(List<BaseInfo> records)
        {
            // Reset on each call; only the serial or scan branch near the end of the loop sets it
            // back to true.
            needFocusNextRow = false;
            // Starts as the selected row, so the first item that is not merged overwrites the row
            // the user is on.
            IHashObject x = grid.SelectedRowData;

            for (int i = 0; i < records.Count; i++)
            {
                var pTypeData = (Ptype)records[i];

                #region 处理序列号
                // Serial-number entry: a match on the same item merges into that row and never
                // adds a new one.
                if (pTypeData.IsFitlerSN)
                {
                    //A.查找同样序列号存货
                    int row = FindSerialNoSame("ptypeid", pTypeData, false);
                    if (row >= 0)
                    {
                        //A01.如果存在，按序列号存在或不存在分别处理
                        x = grid.FindRowData(row);
                        // If the serial is already recorded on the row, nothing changes, so a
                        // repeated serial does not raise the quantity.
                        if (FindSameSerialNo(grid, x.GetValue<string>(
                            grid.CMVchNumbers[TBillColumnNumField.fSerialNo].szDataBaseName),
                            pTypeData.FitlerSN))
                        {
                            //A011.存在相同序列号,无动作
                        }
                        else
                        {
                            //存在相同存货,序列号作为sn子表插入
                            //先存储最后数量公式处理后的数据
                            var oldHash = x.Clone();

                            // The clone above is taken before this increment, so the calculation
                            // gets the row as it was before the extra unit.
                            x[grid.CMVchNumbers[TBillColumnNumField.fQty].szDataBaseName]
                                = x.GetValue<double>(grid.CMVchNumbers[TBillColumnNumField.fQty].szDataBaseName) + 1;

                            // The incremented quantity is written back to the grid before the
                            // quantity calculation runs.
                            grid.ModifyRowData(row, x, true);

                            Column column =
                                  grid.FindColumn(grid.CMVchNumbers[TBillColumnNumField.fQty].szDataBaseName);

                            // This reads the value after the increment. For a row going from 3 to
                            // 4, the event args carry 4 as old value and 3 as new value, alongside
                            // the pre-increment clone.
                            double oldValue = x.GetValue<double>(column.DataField);
                            double newValue = oldValue - 1;
                            var ccea = new ColumnChangeEventArgs(x, row, column, oldValue, newValue);
                            BillIniCommissionCalc.GridQtyColumnChange(column, ccea, row, true, oldHash);

                            (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.fQty].szDataBaseName, row, false);

                            // The serial is attached only after the quantity and formulas have
                            // been updated.
                            AddOneSerialNo(x, pTypeData.FitlerSN, pTypeData.FitlerSNComment);
                        }
                        // No new row was added, so focus stays rather than moving to the next
                        // column.
                        needFocusNextColumn = false;
                        continue;
                    }
                }
                #endregion

                #region 处理条码扫描
                bool existSameBarCode = false;
                // Only scans of items whose cost mode is not 3 merge. Mode-3 scans fall through to
                // a new row that takes InputQty as its quantity.
                if (pTypeData.isScan && pTypeData.CostMode != 3)
                {
                    //B.条码扫描如果按照项目数量核算成本则条码按原来的方式处理
                    int row = FindSameByPtypeAndUnit(pTypeData.TypeId, pTypeData.DefaultUnitId);
                    // Matches on both item id and default unit, so the same item scanned in
                    // another unit gets its own row.
                    if (row >= 0)
                    {
                        //B01.如果存在，按序列号存在或不存在分别处理
                        x = grid.FindRowData(row);
                        //存在相同存货
                        //先存储最后数量公式处理后的数据
                        var oldHash = x.Clone();

                        x[FBills.BillMainFields[TBillColumnNumField.fQty].szDataBaseName]
                            = x.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.fQty].szDataBaseName) + 1;

                        grid.ModifyRowData(row, x, true);

                        Column column =
                              grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.fQty].szDataBaseName);

                        // Same pattern as the serial path: the args carry the incremented value
                        // and that value minus 1.
                        double oldValue = x.GetValue<double>(column.DataField);
                        double newValue = oldValue - 1;
                        var ccea = new ColumnChangeEventArgs(x, row, column, oldValue, newValue);
                        BillIniCommissionCalc.GridQtyColumnChange(column, ccea, row, true, oldHash);


                        (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.fQty].szDataBaseName, row, false);
                        needFocusNextColumn = false;
                        continue;
                    }
                    else //如果找不到存货
                    {
                        // 判断是否可增加行
                        if (this.grid.SelectedRowData != null
                            &&
                            this.grid.SelectedRowData.ContainsKey("ptypeid")
                            &&
                            !string.IsNullOrEmpty(this.grid.SelectedRowData["ptypeid"].ToString())
                            )
                        {
                            // The selected row already holds an item, so the new row must go to
                            // the next empty row rather than overwrite it.
                            existSameBarCode = true;
                        }
                    }
                }
                #endregion

                int colIndex = 0;
                // The first item goes into the selected row unless it is occupied. Later items, or
                // an occupied selection, go to the next empty row after the selected index;
                // colIndex holds a row index.
                if (i > 0 || existSameBarCode)
                {
                    //用于查找第i行在grid中对应的位置
                    colIndex = grid.GetNextEmptyRow(grid.SelectedRowIndex, "ptypeid");
                    x = grid.CMGetRowData(colIndex);
                }
                // Covers the case where there is no selected row or no row data at that index.
                if (x == null) x = new HashObject();

                //初始化行数据
                x.Clear();
                // The target row was cleared just above, so the new row keeps none of its old
                // values.
                x["ptypeid"] = pTypeData.TypeId;
                x["pusercode"] = pTypeData.UserCode;
                x["pfullname"] = pTypeData.FullName;
                x["type"] = pTypeData.Type;
                x["standard"] = pTypeData.Standard;
                x["barcode"] = pTypeData.Barcode;
                x["area"] = pTypeData.Area;
                x["unit1"] = pTypeData.Unit;
                x["unitrate1"] = pTypeData.UnitRate1;
                x["unitrate2"] = pTypeData.UnitRate2;
                x["pname"] = pTypeData.Name;
                x["pnamepy"] = pTypeData.NamePy;
                //另外备注项
                x["comment1"] = pTypeData.Comment1;
                x["comment2"] = pTypeData.Comment2;
                x["comment3"] = pTypeData.Comment3;
                x["comment4"] = pTypeData.Comment4;
                x["comment5"] = pTypeData.Comment5;
                x["comment6"] = pTypeData.Comment6;
                x["comment7"] = pTypeData.Comment7;
                x["comment8"] = pTypeData.Comment8;
                x["pcostmode"] = pTypeData.pCostModeName;
                x["parea"] = pTypeData.Area;
                x["psafedaycount"] = pTypeData.Safedaycount;
                x["pcomment"] = pTypeData.Comment;
                x["punitother"] = pTypeData.UnitOther;
                x["billunit"] = pTypeData.DefaultUnit;
                x["unitfz"] = pTypeData.UnitFz;
                x["baseunit"] = pTypeData.Unit;
                x["billunitfz"] = pTypeData.Unit2;
                x["billunitfz2"] = pTypeData.Unit3;
                x["pbrandtypename"] = pTypeData.BrandName;
                
                //重新赋值
                x["unit"] = pTypeData.DefaultUnitId;
                // New rows start with discount 1.
                x["discount"] = 1;
                // Each added row gets its own new GUID.
                x["serialguid"] = System.Guid.NewGuid().ToString();
                x["manageblockno"] = pTypeData.ManageBlockNo;
                x["managecustom1"] = pTypeData.ManageCustom1;
                x["managecustom2"] = pTypeData.ManageCustom2;
                x["managecustom3"] = pTypeData.ManageCustom3;
                x["managecustom4"] = pTypeData.ManageCustom4;

                // Batch number and production date are copied only for items with block management
                // 1; otherwise they stay unset and read as empty below.
                if (pTypeData.ManageBlockNo == 1)
                {
                    x["blockno"] = pTypeData.BlockNo;    //存货不上条码送若有批次号送当前批次
                    x["prodate"] = pTypeData.ProDate;
                }

                if (pTypeData.ManageCustom1 == 1)
                {
                    x["ftypeid"] = pTypeData.ftypeid;
                    x["ct1fullname"] = pTypeData.CustomName1;
                }
                if (pTypeData.ManageCustom2 == 1)
                {
                    x["stypeid"] = pTypeData.stypeid;
                    x["ct2fullname"] = pTypeData.CustomName2;
                }

                if (pTypeData.ManageCustom3 == 1)
                {
                    // Custom fields 3 and 4 store the custom name itself, while fields 1 and 2
                    // store an id plus a separate name column.
                    x["c3typeid"] = pTypeData.CustomName3;
                }

                if (pTypeData.ManageCustom4 == 1)
                {
                    x["c4typeid"] = pTypeData.CustomName4;
                }
                // A provisional price taken from the item's PrePrice4.
                x[FBills.BillMainFields[TBillColumnNumField.fPrice].szDataBaseName] = pTypeData.PrePrice4;

                // Quantity depends on the entry type: 1 with the serial attached for serial entry,
                // 1 for a scan with cost mode not 3, otherwise the entered InputQty.
                if (pTypeData.IsFitlerSN)
                {
                    x[FBills.BillMainFields[TBillColumnNumField.fQty].szDataBaseName] = 1;
                    AddOneSerialNo(x, pTypeData.FitlerSN, pTypeData.FitlerSNComment);
                }
                else if (pTypeData.isScan && pTypeData.CostMode != 3)
                {
                    x[FBills.BillMainFields[TBillColumnNumField.fQty].szDataBaseName] = 1;
                }
                else
                {
                    x[FBills.BillMainFields[TBillColumnNumField.fQty].szDataBaseName] = pTypeData.InputQty;
                }

                //在单据中选择存货带出价格和成本核算方式问题
                //需要获取单据类型、供应商、用户自定义项、默认单位原来的修改方案
                //在带出存货的时候，价格暂时采用默认的，当供应商确定成功后重新获取该存货的价格重新赋值

                var TBillFree = new TBillFreeDomParam();
                // Collects bill-level values from the form and row-level values from x for the
                // free-item lookup.
                TBillFree.VchType = FBills.vchtype;  // 单据类型
                TBillFree.ProcNames = FBills.BillFreeDomProcNames;   //自开发公式路径数组
                TBillFree.BillDate = form.edtBillDate.Text;  //单据时间
                TBillFree.BtypeId = form.edtBType.Value.ToString();  //供应商id
                // x was cleared above and nothing set ktypeid, so this reads the empty-string
                // default.
                TBillFree.KtypeId = x.GetValue<string>("ktypeid", "");
                TBillFree.PtypeId = pTypeData.TypeId;
                TBillFree.Custom1 = x.GetValue<string>("ftypeid", "");
                TBillFree.Custom2 = x.GetValue<string>("stypeid", "");
                TBillFree.Custom3 = x.GetValue<string>("c3typeid", "");
                TBillFree.Custom4 = x.GetValue<string>("c4typeid", "");
                TBillFree.BlockNo = x.GetValue<string>("blockno", "");
                TBillFree.ProDate = x.GetValue<string>("prodate", "");
                // Falls back to unit 1 when the row has no unit.
                TBillFree.BillUnit = x.GetValue<int>("unit", 1);
                // Receives the grid, the row and the gathered parameters before the row is
                // formatted.
                GetGridFreeDomValue(grid, x, TBillFree);
             
                // The formatted result replaces x and is what gets written to the grid.
                x = this.FormatRowData(this.grid, x);

                // Only the first item, with no occupied selection, writes into the selected row;
                // every other item uses the row found above.
                if (i == 0 && !existSameBarCode)
                {
                    grid.ModifySelRowDataAndAppendRow(x);
                }
                else
                {
                    grid.ModifyRowDataAndAppendRow(colIndex, x);
                }
                // Baseline copy of the row as written, passed to the quantity calculation.
                IHashObject oldRowHash = x.Clone();

                Column qtyCol = grid.FindColumn(
                      FBills.BillMainFields[TBillColumnNumField.fQty].szDataBaseName);

                int rowIndex = colIndex; //添加行的rowindex
                // colIndex is 0 on the selected-row path, and also when row 0 is the next empty
                // row; both cases use SelectedRowIndex. For a first item written into the selected
                // row, this gives that row.
                if (rowIndex == 0)
                {
                    rowIndex = grid.SelectedRowIndex; //设置行的rowindex当不经过解锁8416功能
                }

                // Event args carry the row's current quantity as old value and 0 as new value.
                var ccea2 = new ColumnChangeEventArgs(x, rowIndex, qtyCol,
                      x.GetValue<double>(qtyCol.DataField), 0);

                // Runs the quantity calculation, then the form formulas twice, first with false
                // and then with true.
                BillIniCommissionCalc.GridQtyColumnChange(qtyCol, ccea2, rowIndex, true, oldRowHash);
                (form.Action as BillForm).CalcGridColumnFormula(grid,
                grid.CMVchNumbers[TBillColumnNumField.fQty].szDataBaseName, rowIndex, false);  // 备注公式计算  云发货委托入库
                (form.Action as BillForm).CalcGridColumnFormula(grid,
                    grid.CMVchNumbers[TBillColumnNumField.fQty].szDataBaseName, rowIndex, true); // 自定义公式计算 

                // 判断序列号和条码扫描录入是否启用，如果启用，则可以回车
                if ((pTypeData.IsFitlerSN && GlobalStaticParams.CheckSysCon(151)) ||
                    (pTypeData.isScan && GlobalStaticParams.CheckSysCon(129)))
                {
                    // With system option 151 for serial entry or 129 for scanning, focus goes to
                    // the next row so the next code can be entered at once.
                    needFocusNextColumn = false;   //不走带出后的默认转换列
                    needFocusNextRow = true;
                }
            }

            //集合类全部循环结束以后最后一行已经有行，无须判断
            if (needFocusNextRow)
            {
                // Moves once, after all items are placed, to the first empty row.
                grid.SelectedRowIndex = grid.GetNextEmptyRow();
            }
            // Refreshes the serial-number grid once per call, after all merges and new rows.
            RefreshSerialNoGrid(grid);

            if (needFocusNextColumn)
            {
                // Looks for the next editable column after the currently focused one; nothing
                // moves if there is none.
                Column nextColumn = FindNextEditColumn(grid, grid.FocusedColumn.DataField);
                if (nextColumn != null)
                {
                    nextColumn.Focus();
                }
            }   
        }
    }
}
