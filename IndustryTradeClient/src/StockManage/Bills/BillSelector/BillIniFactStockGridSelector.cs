/*
 * Fills rows of a bill grid from picker selections by overriding two GridColumnSelector hooks: one
 * takes picked products and the other takes picked storage positions. For each row it touches, the
 * code follows the same steps. It snapshots the row, changes a quantity or fills fields, and
 * writes the row back. It then runs BillCalc's quantity-change handling and the owning BillForm's
 * column formulas at that row index. Product picks either add 1 to a matching row or fill a
 * cleared row. Position picks update a matching row, re-point the selected row, or insert rows
 * beneath it. Header controls on the form supply fallback warehouse, business unit and bill date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Bills.BillsCalc;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using CommonClient.Bills.BillSelector;

namespace IndustryTradeClient.StockManage.Bills.BillSelector
{
    /// <summary>
    /// 产成品入库单表格选择器
    /// </summary>
    public class BillIniFactStockGridSelector : GridColumnSelector
    {
        /// <summary>
        /// Form whose header controls (warehouse, business unit, bill date) are read as defaults
        /// and whose Action, cast to BillForm, runs grid column formulas after every quantity
        /// change.
        /// </summary>
        private BillIniFactStockForm form = new BillIniFactStockForm();
        /// <summary>
        /// Replaces the field's initial form with the caller's form, so every later header read and
        /// formula call goes to the form that owns this grid.
        /// </summary>
        public BillIniFactStockGridSelector(CMXWGrid grid, TBills ABills, BillIniFactStockForm form) : base(grid, ABills)
        {
            this.form = form;
        }

        /// <summary>
        /// 设置商品列的值
        /// </summary>
        protected override void SetPtypeColumn(List<BaseInfo> records)
        {
            // Reset per call and set true only inside the loop, so focus jumps to the next empty
            // row only when a pick in this batch asked for it.
            needFocusNextRow = false;
            // Starts as the selected row; the first product without a match is written into it
            // unless a later step redirects to an empty row.
            IHashObject dataRow = grid.SelectedRowData;
            string ktypeId = "";
            for (int i = 0; i < records.Count; i++)
            {
                Ptype pInfo = (Ptype)records[i];
                //按一物一码查找
                if (pInfo.IsFitlerSN)
                {
                    // A row holding the same product makes this pick add to that row instead of
                    // creating a new one, whether or not the serial is already present.
                    int rowIndex = FindSerialNoSame("ptypeid", pInfo, true);
                    if (rowIndex >= 0)
                    {
                        // When the serial is already listed in the row's serial field, nothing
                        // changes, so picking the same serial twice does not raise the quantity.
                        dataRow = grid.FindRowData(rowIndex);
                        //检查是否已经存在当前该条一盘码
                        if (!FindSameSerialNo(grid, dataRow.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField.SerialNo].szDataBaseName), pInfo.FitlerSN))
                        {
                            // Snapshot taken before the increment so the quantity-change
                            // calculation sees the row as it was.
                            IHashObject oldRowData = dataRow.Clone();
                            dataRow[grid.CMVchNumbers[TBillColumnNumField.qty].szDataBaseName] = dataRow.GetValue<double>(grid.CMVchNumbers[TBillColumnNumField.qty].szDataBaseName) + 1;
                            grid.ModifyRowData(rowIndex, dataRow, true);
                            Column column = grid.FindColumn(grid.CMVchNumbers[TBillColumnNumField.qty].szDataBaseName);
                            Double newValue = dataRow.GetValue<double>(column.DataField);
                            // The old value is rebuilt from the new one, e.g. qty 3 becomes 4 and
                            // the event reports 4 replacing 3.
                            Double oldValue = newValue - 1;
                            ColumnChangeEventArgs e = new ColumnChangeEventArgs(dataRow, rowIndex, column, newValue, oldValue);
                            BillCalc.GridQtyColumnChange(column, e, rowIndex, true, oldRowData);
                            (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.qty].szDataBaseName, rowIndex, false);
                            // The serial is attached only after the quantity and formulas are
                            // updated, keeping one serial per unit added.
                            AddOneSerialNo(dataRow, (string)pInfo.FitlerSN, (string)pInfo.FitlerSNComment);
                        }
                        // Both the duplicate and the incremented case stop here, and column focus
                        // is not advanced because no new row was started.
                        needFocusNextColumn = false;
                        continue;
                    }
                }
                //按条码查找
                bool findFromSelectRow = false;
                // Scanned products whose CostMode is not 3 merge by product and default unit; a
                // second scan of the same item adds 1 to the existing row.
                if (pInfo.isScan && (pInfo.CostMode != 3))
                {
                    int rowIndex = FindSameByPtypeAndUnit(pInfo.TypeId, pInfo.DefaultUnitId);
                    if (rowIndex >= 0)
                    {
                        dataRow = grid.FindRowData(rowIndex);
                        IHashObject oldRowData = dataRow.Clone();
                        // Quantity goes up by exactly one per scan, e.g. a row at 2 becomes 3,
                        // matching the forced qty of 1 given to new scanned rows.
                        dataRow[FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName] = dataRow.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName) + 1;
                        grid.ModifyRowData(rowIndex, dataRow, true);
                        Column column = grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName);
                        Double newValue = dataRow.GetValue<double>(column.DataField);
                        Double oldValue = newValue - 1;
                        ColumnChangeEventArgs e = new ColumnChangeEventArgs(dataRow, rowIndex, column, newValue, oldValue);
                        BillCalc.GridQtyColumnChange(column, e, rowIndex, true, oldRowData);
                        (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.qty].szDataBaseName, rowIndex, false);
                        needFocusNextColumn = false;
                        continue;
                    }
                    // With no row to merge into and a product already on the selected row, the new
                    // product is placed in an empty row so the selected line is not overwritten.
                    if (((DataGrid)grid).SelectedRowData != null &&((DataGrid)grid).SelectedRowData.ContainsKey("ptypeid") && !string.IsNullOrEmpty(((DataGrid)grid).SelectedRowData["ptypeid"].ToString()))//当表格为空的时候 可能无法获取选择行
                    {
                        findFromSelectRow = true;
                    }
                }
                int newRowIndex = 0;
                // Only the first pick can overwrite the selected row; the second and later picks
                // always go to the next empty row after the selection.
                if (i > 0 || findFromSelectRow)
                {
                    // newRowIndex stays 0 when the selected row is used, which the recalculation
                    // below treats as meaning the selected index.
                    newRowIndex = grid.GetNextEmptyRow(grid.SelectedRowIndex, "ptypeid");
                    dataRow = grid.CMGetRowData(newRowIndex);
                }
                // A missing selected row or empty-row lookup result falls back to a fresh row
                // object.
                if (dataRow == null)
                {
                    dataRow = new HashObject();
                }

                // Reads the row's current warehouse before the Clear below; reversing the order
                // would lose it. The chooser also sees the header warehouse and the product's own
                // warehouse.
                ktypeId = GetAutoDefaultKtype(dataRow.GetValue<string>("ktypeid"), pInfo.TypeId,
                    ((Galbenia.Windows.Controls.EditControl)form.edtKType).Value.ToString(), pInfo.KtypeId);
                // An empty result from the chooser falls back to the product's warehouse.
                if (ktypeId.Equals(string.Empty))
                {
                    ktypeId = pInfo.KtypeId;
                }
                IHashObject ktypeInfo = GetKtypeInfo(ktypeId);
                // Every old field of the target row is wiped, so leftovers of a previous product
                // never survive; only values set below remain.
                dataRow.Clear();
                // If no warehouse info is found the row has no manageposition, so the position
                // block below is skipped.
                if (ktypeInfo != null)
                {
                    dataRow["ktypeid"] = ktypeId;
                    dataRow["kusercode"] = ktypeInfo.GetValue<string>("usercode");
                    dataRow["kfullname"] = ktypeInfo.GetValue<string>("fullname");
                    dataRow["manageposition"] = ktypeInfo.GetValue<Int32>("manageposition");
                }
                // Position fields are copied only when the warehouse info set manageposition to 1;
                // a cleared row without warehouse info reads the default 0.
                if (dataRow.GetValue<Int32>("manageposition", 0) == 1)
                {
                    dataRow["position"] = pInfo.PSTypeID;
                    dataRow["psusercode"] = pInfo.PSUserCode;
                    dataRow["psfullname"] = pInfo.PSFullName;
                }
                dataRow["ptypeid"] = pInfo.TypeId;
                dataRow["pfullname"] = pInfo.FullName;
                dataRow["pusercode"] = pInfo.UserCode;
                dataRow["type"] = pInfo.Type;
                dataRow["standard"] = pInfo.Standard;
                dataRow["barcode"] = pInfo.Barcode;
                dataRow["area"] = pInfo.Area;
                dataRow["unit1"] = pInfo.Unit;
                dataRow["unitrate1"] = pInfo.UnitRate1;
                dataRow["unitrate2"] = pInfo.UnitRate2;
                dataRow["pname"] = pInfo.Name;
                dataRow["pnamepy"] = pInfo.NamePy;
                dataRow["comment1"] = pInfo.Comment1;
                dataRow["comment2"] = pInfo.Comment2;
                dataRow["comment3"] = pInfo.Comment3;
                dataRow["comment4"] = pInfo.Comment4;
                dataRow["comment5"] = pInfo.Comment5;
                dataRow["comment6"] = pInfo.Comment6;
                dataRow["comment7"] = pInfo.Comment7;
                dataRow["comment8"] = pInfo.Comment8;
                dataRow["pcostmode"] = pInfo.pCostModeName;
                dataRow["parea"] = pInfo.Area;
                dataRow["psafedaycount"] = pInfo.Safedaycount;
                dataRow["pcomment"] = pInfo.Comment;
                dataRow["punitother"] = pInfo.UnitOther;
                dataRow["billunit"] = pInfo.DefaultUnit;
                dataRow["unitfz"] = pInfo.UnitFz;
                dataRow["baseunit"] = pInfo.Unit;
                dataRow["billunitfz"] = pInfo.Unit2;
                dataRow["billunitfz2"] = pInfo.Unit3;
                dataRow["pbrandtypename"] = pInfo.BrandName;
                dataRow["unit"] = pInfo.DefaultUnitId;
                dataRow["discount"] = 1;
                // Each filled row gets a fresh serialguid, so replacing a product on a row also
                // gives it a new identity.
                dataRow["serialguid"] = Guid.NewGuid().ToString();
                dataRow["manageblockno"] = pInfo.ManageBlockNo;
                dataRow["managecustom1"] = pInfo.ManageCustom1;
                dataRow["managecustom2"] = pInfo.ManageCustom2;
                dataRow["managecustom3"] = pInfo.ManageCustom3;
                dataRow["managecustom4"] = pInfo.ManageCustom4;
                dataRow["manageserialno"] = pInfo.ManageSerialNo;
                // Batch, production date and the custom fields are copied only for products whose
                // manage flag is 1; other products leave them blank for the free-item lookup.
                if (pInfo.ManageBlockNo == 1)
                {
                    dataRow["blockno"] = pInfo.BlockNo;
                    dataRow["prodate"] = pInfo.ProDate;
                }
                if (pInfo.ManageCustom1 == 1)
                {
                    dataRow["ftypeid"] = pInfo.ftypeid;
                    dataRow["ct1fullname"] = pInfo.CustomName1;
                }
                if (pInfo.ManageCustom2 == 1)
                {
                    dataRow["stypeid"] = pInfo.stypeid;
                    dataRow["ct2fullname"] = pInfo.CustomName2;
                }
                if (pInfo.ManageCustom3 == 1)
                    dataRow["c3typeid"] = pInfo.CustomName3;
                if (pInfo.ManageCustom4 == 1)
                    dataRow["c4typeid"] = pInfo.CustomName4;
                // Preset price is taken from PrePrice4 for every picked product.
                dataRow[FBills.BillMainFields[TBillColumnNumField.prePrice].szDataBaseName] = pInfo.PrePrice4;
                // Quantity rule: a serial pick gives 1 and attaches its serial, a merging-eligible
                // scan gives 1, and any other pick uses the quantity entered in the picker.
                if (pInfo.IsFitlerSN)
                {
                    dataRow[FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName] = 1;
                    AddOneSerialNo(dataRow, (string)pInfo.FitlerSN, (string)pInfo.FitlerSNComment);
                }
                else if (pInfo.isScan && (pInfo.CostMode != 3))
                    dataRow[FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName] = 1;
                else
                    dataRow[FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName] = pInfo.InputQty;
                //执行自由项公式
                TBillFreeDomParam param = new TBillFreeDomParam();
                // The lookup parameters are built from the row just filled, so warehouse, custom
                // fields, batch and date reflect the values chosen above; a missing unit defaults
                // to 1.
                param.VchType = FBills.vchtype;
                param.ProcNames = FBills.BillFreeDomProcNames;
                param.BillDate = form.edtBillDate.Text;
                param.BtypeId = ((Galbenia.Windows.Controls.EditControl)form.edtBType).Value.ToString();
                param.KtypeId = dataRow.GetValue<string>("ktypeid", "");
                param.PtypeId = pInfo.TypeId;
                param.Custom1 = dataRow.GetValue<string>("ftypeid", "");
                param.Custom2 = dataRow.GetValue<string>("stypeid", "");
                param.Custom3 = dataRow.GetValue<string>("c3typeid", "");
                param.Custom4 = dataRow.GetValue<string>("c4typeid", "");
                param.BlockNo = dataRow.GetValue<string>("blockno", "");
                param.ProDate = dataRow.GetValue<string>("prodate", "");
                param.BillUnit = dataRow.GetValue<int>("unit", 1);
                // The row is handed to the free-item lookup before formatting and before it is
                // written to the grid.
                GetGridFreeDomValue(grid, dataRow, param);
                // FormatRowData returns the row to use, so the reassignment is needed.
                dataRow = FormatRowData(grid, dataRow);
                // Writes into the selected row or into the empty row found above, matching how the
                // target row was chosen.
                if (i == 0 && !findFromSelectRow)
                    grid.ModifySelRowDataAndAppendRow(dataRow);
                else
                    grid.ModifyRowDataAndAppendRow(newRowIndex, dataRow);
                //计算窗口
                IHashObject oldRow = dataRow.Clone();
                Column qtyColumn = grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.qty].szDataBaseName);
                int _curRowIndex = newRowIndex;
                // Example: the first pick written into selected row 4 has newRowIndex 0, so
                // recalculation targets row 4.
                if (_curRowIndex == 0)
                    _curRowIndex = grid.SelectedRowIndex;
                ColumnChangeEventArgs ce = new ColumnChangeEventArgs(dataRow, _curRowIndex, qtyColumn, dataRow.GetValue<double>(qtyColumn.DataField), 0);
                BillCalc.GridQtyColumnChange(qtyColumn, ce, _curRowIndex, true, oldRow);
                (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.qty].szDataBaseName, _curRowIndex, false);
                (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.qty].szDataBaseName, _curRowIndex, true);
                // When the matching system option is on for serial picks (151) or for scans (129),
                // focus moves to the next empty row instead of the next column, ready for the next
                // entry.
                if ((pInfo.IsFitlerSN && GlobalStaticParams.CheckSysCon(151))
                    || (pInfo.isScan && GlobalStaticParams.CheckSysCon(129)))
                {
                    needFocusNextColumn = false;
                    needFocusNextRow = true;
                }
            }
            // Runs once after all picks, so focus lands on the first empty row after the whole
            // batch.
            if (needFocusNextRow)
                grid.SelectedRowIndex = grid.GetNextEmptyRow();
            // Serial display is refreshed once after all serial numbers in the batch are added.
            RefreshSerialNoGrid(grid);
            //自动将焦点切换到下一个商品编辑列
            if (needFocusNextColumn)
            {
                // Focus moves to the next editable column after the one focused now; nothing moves
                // when none is found.
                Column nextColumn = FindNextEditColumn(grid, grid.FocusedColumn.DataField);
                if (nextColumn != null)
                    nextColumn.Focus();
            }
        }

        /// <summary>
        /// 设置仓位列的值
        /// </summary>
        protected override void SetPosition(List<BaseInfo> records)
        {
            // Nothing happens without a selected row, since all position data is keyed from it.
            if (((DataGrid)grid).SelectedRowData == null)
                return;
            //如果一次性选择的超过1个商品,则根据所选择的每行信息分别生成单据行
            //2.将选择的数据跟原数据比较
            //2.2没有相同数据的，则追加一行，追加一行要检查当前行是否为空
            IHashObject dataRow = ((DataGrid)grid).SelectedRowData.Clone();
            // selRowIndex advances as rows are inserted, while oldRowIndex keeps pointing at the
            // originally selected row.
            int selRowIndex = ((DataGrid)grid).SelectedRowIndex;
            int oldRowIndex = ((DataGrid)grid).SelectedRowIndex;
            //判断原先的行是否已经处理过
            bool isSelRowIndexAdd = false;
            #region 判断原先行列上相同的列
            // Reading records[0] here means the caller must pass at least one position.
            if (records.Count <= 1)//只有选择的仓位是一个仓位时才判断原先行列
            {
                // With a single pick the selected row is simply re-pointed to that position; no
                // search for other rows is made.
                dataRow["position"] = records[0].TypeId;
                dataRow["psusercode"] = records[0].UserCode;
                dataRow["psfullname"] = records[0].FullName;
                IHashObject oldRowData = dataRow.Clone();
                // A picked qty whose absolute value is at or below 0.00001 counts as zero and
                // keeps the row's existing basic quantity.
                if (Math.Abs(((Ptype)records[0]).Qty) > 0.00001)
                    dataRow[FBills.BillMainFields[TBillColumnNumField.basicqty].szDataBaseName] = ((Ptype)records[0]).Qty;
                ((DataGrid)grid).ModifySelectedRowData(dataRow);
                Column qtyColumn = ((DataGrid)grid).FindColumn(FBills.BillMainFields[TBillColumnNumField.basicqty].szDataBaseName);
                ColumnChangeEventArgs ce = new ColumnChangeEventArgs(dataRow, ((DataGrid)grid).SelectedRowIndex, qtyColumn, dataRow.GetValue<double>(qtyColumn.DataField), 0);
                // The basic-quantity handler gets -1 as its index here, while the multi-position
                // branch passes the real row index.
                BillCalc.GridBaseQtyColumnChange(qtyColumn, ce, -1, true, oldRowData);
                // Formulas rerun only when a basic quantity was actually written.
                if (Math.Abs(((Ptype)records[0]).Qty) > 0.00001)
                    (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.qty].szDataBaseName, ((DataGrid)grid).SelectedRowIndex, false);
                //自动将焦点切换到下一个商品编辑列
                Column nextColumn = FindNextEditColumn(grid, ((DataGrid)grid).FocusedColumn.DataField);
                if (nextColumn != null)
                    nextColumn.Focus();
            }
            #endregion
            else
            {
                //定义一些公共信息
                TBillPositionInfo posInfo = new TBillPositionInfo();
                // The match key comes from the selected row: product, warehouse, batch, production
                // date and the four custom fields.
                posInfo.PtypeId = dataRow.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.ptypeid].szDataBaseName, "");
                posInfo.KtypeId = dataRow.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.ktypeid].szDataBaseName, "");
                if (string.IsNullOrEmpty(posInfo.KtypeId))
                    posInfo.KtypeId = ((Galbenia.Windows.Controls.EditControl)form.edtKType).Value.ToString();
                posInfo.BlockNo = dataRow.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.blockno].szDataBaseName, "");
                posInfo.ProDate = dataRow.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.prodate].szDataBaseName, "");
                posInfo.UserDefined01 = dataRow.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.customfield1].szDataBaseName, "");
                posInfo.UserDefined02 = dataRow.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.customfield2].szDataBaseName, "");
                posInfo.UserDefined03 = dataRow.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.customfield3].szDataBaseName, "");
                posInfo.UserDefined04 = dataRow.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.customfield4].szDataBaseName, "");

                // Each picked position ends in one of three outcomes: it updates a row that
                // already has this key and position, re-points the selected row, or inserts a new
                // row.
                for (int i = 0; i < records.Count; i++)
                {
                    bool rowIsExists = false;
                    // Each inserted row starts from a copy of the pre-change snapshot, not from a
                    // row already changed in this loop.
                    IHashObject newRowDataArr = dataRow.Clone();
                    newRowDataArr["dlyorder"] = 0;//一行行循环，把串号行置空

                    // Rows are scanned from the top and the first full match wins, so duplicates
                    // later in the grid are not touched.
                    for (int j = 0; j <= grid.RecordCount - 1; j++)
                    {
                        IHashObject row = grid.GetRowData(j);
                        if (row == null)
                        {
                            continue;
                        }
                        string oldPtypeId = row.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.ptypeid].szDataBaseName, "");
                        string oldKtypeId = row.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.ktypeid].szDataBaseName, "");
                        if (string.IsNullOrEmpty(oldKtypeId))
                            oldKtypeId = ((Galbenia.Windows.Controls.EditControl)form.edtKType).Value.ToString();
                        string oldBlockNo = row.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.blockno].szDataBaseName, "");
                        string oldProDate = row.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.prodate].szDataBaseName, "");
                        string oldUserDefined01 = row.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.customfield1].szDataBaseName, "");
                        string oldUserDefined02 = row.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.customfield2].szDataBaseName, "");
                        string oldUserDefined03 = row.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.customfield3].szDataBaseName, "");
                        string oldUserDefined04 = row.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.customfield4].szDataBaseName, "");
                        string oldPosId = row.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.position].szDataBaseName, "");
                        // A row matches only when all key fields equal the selected row's and its
                        // position equals the picked position.
                        if (posInfo.PtypeId.Equals(oldPtypeId)
                            && posInfo.KtypeId.Equals(oldKtypeId)
                            && posInfo.BlockNo.Equals(oldBlockNo)
                            && posInfo.ProDate.Equals(oldProDate)
                            && posInfo.UserDefined01.Equals(oldUserDefined01)
                            && posInfo.UserDefined02.Equals(oldUserDefined02)
                            && posInfo.UserDefined03.Equals(oldUserDefined03)
                            && posInfo.UserDefined04.Equals(oldUserDefined04)
                            && records[i].TypeId.Equals(oldPosId))
                        {
                            // Snapshot before the quantity change so the basic-quantity handler
                            // compares old and new.
                            IHashObject oldRowData = row.Clone();
                            if (Math.Abs(((Ptype)records[i]).Qty) > 0.00001)
                                row[FBills.BillMainFields[TBillColumnNumField.basicqty].szDataBaseName] = ((Ptype)records[i]).Qty;
                            grid.ModifyRowData(j, row, true);
                            Column qtyColumn = ((DataGrid)grid).FindColumn(FBills.BillMainFields[TBillColumnNumField.basicqty].szDataBaseName);
                            ColumnChangeEventArgs ce = new ColumnChangeEventArgs(row, j, qtyColumn, row.GetValue<double>(qtyColumn.DataField), 0);
                            BillCalc.GridBaseQtyColumnChange(qtyColumn, ce, j, true, oldRowData);
                            if (Math.Abs(((Ptype)records[i]).Qty) > 0.00001)
                                (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.qty].szDataBaseName, j, false);
                            rowIsExists = true;
                            // If the match is the originally selected row, that row counts as
                            // used, so later unmatched positions are inserted instead of
                            // overwriting it.
                            if (j == oldRowIndex)
                                isSelRowIndexAdd = true;
                            break;
                        }
                    }
                    if (!rowIsExists)//都不存在就追加
                    {
                        // The first unmatched position reuses the selected row. Example: row 2 at
                        // position A with picks B and C gives row 2 moved to B and a new row for
                        // C.
                        if (!isSelRowIndexAdd)//选择的行还没有添加数量
                        {
                            // The live selected row is re-read and changed in place; its product
                            // and other fields stay and only the position and possibly the
                            // quantity change.
                            IHashObject newRowData = grid.GetRowData(oldRowIndex);
                            newRowData["psusercode"] = records[i].UserCode;
                            newRowData["psfullname"] = records[i].FullName;
                            newRowData[FBills.BillMainFields[TBillColumnNumField.position].szDataBaseName] = records[i].TypeId;
                            IHashObject oldRowData = newRowData.Clone();
                            if (Math.Abs(((Ptype)records[i]).Qty) > 0.00001)
                                newRowData[FBills.BillMainFields[TBillColumnNumField.basicqty].szDataBaseName] = ((Ptype)records[i]).Qty;
                            grid.ModifyRowData(oldRowIndex, newRowData, true);
                            Column qtyColumn = ((DataGrid)grid).FindColumn(FBills.BillMainFields[TBillColumnNumField.basicqty].szDataBaseName);
                            ColumnChangeEventArgs ce = new ColumnChangeEventArgs(newRowData, oldRowIndex, qtyColumn, newRowData.GetValue<double>(qtyColumn.DataField), 0);
                            BillCalc.GridBaseQtyColumnChange(qtyColumn, ce, oldRowIndex, true, oldRowData);
                            if (Math.Abs(((Ptype)records[i]).Qty) > 0.00001)
                                (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.qty].szDataBaseName, oldRowIndex, false);
                            // After the selected row is used once, every further unmatched
                            // position becomes a new row.
                            isSelRowIndexAdd = true;
                        }
                        else
                        {
                            IHashObject newRowData = newRowDataArr;
                            newRowData["psusercode"] = records[i].UserCode;
                            newRowData["psfullname"] = records[i].FullName;
                            // Inserted rows get their own serialguid instead of sharing the one
                            // copied from the selected row.
                            newRowData["serialguid"] = Guid.NewGuid().ToString();
                            newRowData[FBills.BillMainFields[TBillColumnNumField.position].szDataBaseName] = records[i].TypeId;
                            // Unlike the update branches, a near-zero pick sets basic qty to 0 so
                            // the new row does not inherit the selected row's quantity.
                            if (Math.Abs(((Ptype)records[i]).Qty) > 0.00001)
                                newRowData[FBills.BillMainFields[TBillColumnNumField.basicqty].szDataBaseName] = ((Ptype)records[i]).Qty;
                            else
                                newRowData[FBills.BillMainFields[TBillColumnNumField.basicqty].szDataBaseName] = 0;
                            // Each extra location row is inserted after selRowIndex, and the
                            // recalculation addresses selRowIndex + 1; selRowIndex is then
                            // advanced, so successive extra rows stack below the selected row in
                            // pick order.
                            grid.InsertForceRowData(selRowIndex, newRowData);
                            // Snapshot taken after the row values are set, so the handler sees
                            // matching old and new row data.
                            IHashObject oldRowData = newRowData.Clone();
                            Column qtyColumn = ((DataGrid)grid).FindColumn(FBills.BillMainFields[TBillColumnNumField.basicqty].szDataBaseName);
                            ColumnChangeEventArgs ce = new ColumnChangeEventArgs(newRowData, selRowIndex + 1, qtyColumn, newRowData.GetValue<double>(qtyColumn.DataField), 0);
                            BillCalc.GridBaseQtyColumnChange(qtyColumn, ce, selRowIndex + 1, true, oldRowData);
                            if (Math.Abs(((Ptype)records[i]).Qty) > 0.00001)
                                (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.qty].szDataBaseName, selRowIndex + 1, false);
                            selRowIndex++;
                        }
                    }
                }
            }
        }
    }
}
