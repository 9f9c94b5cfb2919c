#region 注释

/**************
 *
 *挑选器
 *
 **************/

#endregion

#region using...

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Bills.BillsCalc;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using CommonClient.Bills.BillSelector;
using Grasp.IndustryTrade.Controls;

using Grasp.IndustryTrade.Controls.CMControls;
#endregion

namespace IndustryTradeClient.StockManage.Bills.BillSelector
{
    /// <summary>
    /// Writes records picked in a selector into the bill grid. Product records either fill a new or
    /// selected row or are merged into a matching row, and position records fill the selected row
    /// or the rows sharing its stock key. Each path that changes a row follows the same order: it
    /// edits the row's values, pushes them into the grid, calls BillCalc with a snapshot of the row
    /// from before the edit, and then has the bill form's Action recompute its column formulas for
    /// that row. Controls on the form feed the row values and the lookups: the second warehouse
    /// field's Tag and text, the header warehouse and the bill date. Focus flags inherited from the
    /// base selector decide where the cursor goes after a product pick.
    /// </summary>
    public class BillFactStockAllotGridSelector : GridColumnSelector
    {
        /// <summary>
        /// Every method reads the form's controls or its Action. The constructor replaces the
        /// instance created here with the caller's form.
        /// </summary>
        private BillFactStockAllotForm form = new BillFactStockAllotForm();

        public BillFactStockAllotGridSelector(CMXWGrid grid, TBills fbills, BillFactStockAllotForm form)
            : base(grid, fbills)
        {
            this.form = form;
        }

        /// <summary>
        /// 商品Grid赋值
        /// </summary>
        protected override void SetPtypeColumn(List<BaseInfo> records)
        {
            // Reset on each call and set to true only by the system-setting check at the end of
            // the loop. When true, the cursor jumps to an empty row after all records are placed.
            needFocusNextRow = false;
            // Starts as the selected row's own data object. A first record that needs no empty-row
            // lookup is written over this object after it is cleared.
            IHashObject selectRowData = grid.SelectedRowData;
            // This counts only the records that reach the new-row path. Merged records do not
            // count. When it is 0 for the first record and no row is occupied, the record is
            // written into the selected row instead of a row found by searching.
            int scanIndex = -1;
            for (int i = 0; i < records.Count; i++)
            {
                // The cast expects every record in the list to be a Ptype. Each record is either
                // merged into an existing row and skipped with continue, or it falls through and
                // fills a row of its own.
                Ptype baseInfo = (Ptype)records[i];
                // Serial-number records first try to join a row that already holds this product.
                if (baseInfo.IsFitlerSN)
                {
                    // A Tag of 1 on the second warehouse field is passed as the flag to the
                    // serial-number row search. The same Tag test later decides whether position
                    // columns are filled.
                    bool puse = AppUtils.ToInt32(form.edtKType2.Tag) == 1;
                    int findex = FindSerialNoSame("ptypeid", baseInfo, puse);
                    // A non-negative index means a row for this product exists. The record is
                    // folded into that row and never creates a new one, whether or not its serial
                    // is added.
                    if (findex >= 0)
                    {
                        selectRowData = grid.FindRowData(findex);
                        // Reads the row's current serial-number text so the incoming serial can be
                        // checked against it. If the serial is already there, nothing changes, so
                        // picking the same serial twice does not raise the quantity twice.
                        string serialno = selectRowData.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField.cSerialNo].szDataBaseName);
                        //判断所有物是否有串号
                        if (!FindSameSerialNo(grid, serialno, baseInfo.FitlerSN))
                        {
                            // Snapshot taken before the increment, so BillCalc receives the row as
                            // it was before the change.
                            IHashObject oldrowdata = selectRowData.Clone();
                            selectRowData[grid.CMVchNumbers[TBillColumnNumField.iQuantity].szDataBaseName] = selectRowData.GetValue<double>(grid.CMVchNumbers[TBillColumnNumField.iQuantity].szDataBaseName) + 1;
                            grid.ModifyRowData(findex, selectRowData, true);
                            Column col = grid.FindColumn(grid.CMVchNumbers[TBillColumnNumField.iQuantity].szDataBaseName);
                            double value = selectRowData.GetValue<double>(col.DataField);
                            // The change is reported as a step of one. For example, a row holding
                            // 4 becomes 5, with value 5 and oldValue 4.
                            double oldValue = value - 1;

                            ColumnChangeEventArgs e = new ColumnChangeEventArgs(selectRowData, findex, col, value, oldValue);

                            // BillCalc reacts to the quantity change first. The form then
                            // reapplies its column formulas for the same row.
                            BillCalc.GridQtyColumnChange(col, e, findex, true, oldrowdata);

                            (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.iQuantity].szDataBaseName, findex, false);

                            // The serial is added to the row's serial detail only after the
                            // quantity already counts it.
                            AddOneSerialNo(selectRowData, baseInfo.FitlerSN, baseInfo.FitlerSNComment);//明细串号

                        }
                        // A merged record cancels the move to the next column at the end of the
                        // method.
                        needFocusNextColumn = false;
                        continue;
                    }
                }

                // Set only when a scanned record finds no row to merge into while the selected row
                // already holds a product. This forces the empty-row lookup even for the first
                // record.
                bool isNeede = false;
                // Scanned records are merged by product and unit unless their CostMode is 3.
                // Records with CostMode 3 and records that were not scanned go straight to a row
                // of their own.
                if (baseInfo.isScan && baseInfo.CostMode != 3)
                {
                    // The lookup receives the product id and the default unit id. A negative
                    // result means there is no row to merge into.
                    int aindex = FindSameByPtypeAndUnit(baseInfo.TypeId, baseInfo.DefaultUnitId);
                    if (aindex >= 0)
                    {
                        // The matching row becomes selectRowData. The continue below skips the
                        // new-row code, so this row is not cleared.
                        selectRowData = grid.FindRowData(aindex);
                        IHashObject oldrowdata = selectRowData.Clone();
                        // Same one-step increase as the serial path: the quantity rises by 1, and
                        // BillCalc sees oldValue as value minus 1.
                        selectRowData[FBills.BillMainFields[TBillColumnNumField.iQuantity].szDataBaseName] = selectRowData.GetValue<double>(FBills.BillMainFields[TBillColumnNumField.iQuantity].szDataBaseName) + 1;
                        grid.ModifyRowData(aindex, selectRowData, true);
                        Column col = grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.iQuantity].szDataBaseName);
                        double value = selectRowData.GetValue<double>(col.DataField);
                        double oldValue = value - 1;

                        ColumnChangeEventArgs e = new ColumnChangeEventArgs(selectRowData, aindex, col, value, oldValue);

                        BillCalc.GridQtyColumnChange(col, e, aindex, true, oldrowdata);

                        (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.iQuantity].szDataBaseName, aindex, false);
                        needFocusNextColumn = false;
                        continue;
                    }
                    // The selected row counts as occupied when it has a ptypeid key with non-empty
                    // text. An empty selected row leaves isNeede false, so the first record can
                    // fill it.
                    if (grid.SelectedRowData != null && grid.SelectedRowData.ContainsKey("ptypeid") && !string.IsNullOrEmpty(grid.SelectedRowData["ptypeid"].ToString()))
                    {
                        isNeede = true;
                    }
                }
                scanIndex++;
                // Zero stands for the selected row. When i is 0 and isNeede is false, the lookup
                // below is skipped and newIndex stays 0.
                int newIndex = 0;
                if (i > 0 || isNeede)
                {
                    // Later records, and a first record facing an occupied selected row, take the
                    // row index that GetNextEmptyRow gives for the selected index and the ptypeid
                    // key. Example: selected row 3 is empty and two products are picked. The first
                    // product fills row 3, and the second goes to the index returned here.
                    newIndex = grid.GetNextEmptyRow(grid.SelectedRowIndex, "ptypeid");
                    selectRowData = grid.CMGetRowData(newIndex);
                }
                // A null row from the grid is replaced by a fresh HashObject, so the field writes
                // below still have a target.
                if (selectRowData == null)
                    selectRowData = new HashObject();
                // Clearing drops everything the reused row held, including the selected row's old
                // contents when the first record overwrites it. Only the fields set below survive.
                selectRowData.Clear();
                // Copies product master data onto the row. unit1 and baseunit both take
                // baseInfo.Unit, while unit takes the default unit id.
                selectRowData["ptypeid"] = baseInfo.TypeId;
                selectRowData["pfullname"] = baseInfo.FullName;
                selectRowData["pusercode"] = baseInfo.UserCode;
                selectRowData["type"] = baseInfo.Type;
                selectRowData["standard"] = baseInfo.Standard;
                selectRowData["barcode"] = baseInfo.Barcode;
                selectRowData["area"] = baseInfo.Area;
                selectRowData["unit1"] = baseInfo.Unit;
                selectRowData["unitrate1"] = baseInfo.UnitRate1;
                selectRowData["unitrate2"] = baseInfo.UnitRate2;
                selectRowData["pname"] = baseInfo.Name;
                selectRowData["pnamepy"] = baseInfo.NamePy;
                selectRowData["comment1"] = baseInfo.Comment1;
                selectRowData["comment2"] = baseInfo.Comment2;
                selectRowData["comment3"] = baseInfo.Comment3;
                selectRowData["comment4"] = baseInfo.Comment4;
                selectRowData["comment5"] = baseInfo.Comment5;
                selectRowData["comment6"] = baseInfo.Comment6;
                selectRowData["comment7"] = baseInfo.Comment7;
                selectRowData["comment8"] = baseInfo.Comment8;
                selectRowData["pcostmode"] = baseInfo.pCostModeName;
                selectRowData["parea"] = baseInfo.Area;
                selectRowData["psafedaycount"] = baseInfo.Safedaycount;
                selectRowData["pcomment"] = baseInfo.Comment;
                selectRowData["punitother"] = baseInfo.UnitOther;
                selectRowData["billunit"] = baseInfo.DefaultUnit;
                selectRowData["unitfz"] = baseInfo.UnitFz;
                selectRowData["baseunit"] = baseInfo.Unit;
                selectRowData["billunitfz"] = baseInfo.Unit2;
                selectRowData["billunitfz2"] = baseInfo.Unit3;
                selectRowData["pbrandtypename"] = baseInfo.BrandName;
                selectRowData["unit"] = baseInfo.DefaultUnitId;
                selectRowData["discount"] = 1;
                selectRowData["blockno"] = baseInfo.BlockNo;
                selectRowData["prodate"] = baseInfo.ProDate;
                // Each new row gets a freshly generated serialguid, so two rows built from the
                // same product still differ in this field.
                selectRowData["serialguid"] = Guid.NewGuid().ToString();
                selectRowData["manageblockno"] = baseInfo.ManageBlockNo;//是否启用批号
                selectRowData["managecustom1"] = baseInfo.ManageCustom1;
                selectRowData["managecustom2"] = baseInfo.ManageCustom2;
                selectRowData["managecustom3"] = baseInfo.ManageCustom3;
                selectRowData["managecustom4"] = baseInfo.ManageCustom4;
                selectRowData["manageserialno"] = baseInfo.ManageSerialNo;//是否启用ID
                if (baseInfo.ManageBlockNo == 1)
                {
                    // 若是有批次类型的情况下数据来之批次选择器
                    selectRowData["blockno"] = baseInfo.BlockNo;
                    selectRowData["prodate"] = baseInfo.ProDate;
                }
                // Custom class ids and names are copied only when the product's flag for that
                // custom field is 1. Otherwise those keys stay absent after the Clear above, and
                // the dynamic-property parameter reads them as empty strings.
                if (baseInfo.ManageCustom1 == 1)
                {
                    // 若是有批次类型的情况下数据来之批次选择器
                    selectRowData["ftypeid"] = baseInfo.ftypeid;
                    selectRowData["ct1fullname"] = baseInfo.CustomName1;
                }
                if (baseInfo.ManageCustom2 == 1)
                {
                    // 若是有批次类型的情况下数据来之批次选择器
                    selectRowData["stypeid"] = baseInfo.stypeid;
                    selectRowData["ct2fullname"] = baseInfo.CustomName2;
                }
                if (baseInfo.ManageCustom3 == 1)
                    // 若是有批次类型的情况下数据来之批次选择器
                    selectRowData["c3typeid"] = baseInfo.CustomName3;

                if (baseInfo.ManageCustom4 == 1)
                    // 若是有批次类型的情况下数据来之批次选择器
                    selectRowData["c4typeid"] = baseInfo.CustomName4;
                // Position columns are filled only when the second warehouse field has Tag 1 and
                // non-empty text.
                if (AppUtils.ToInt32(form.edtKType2.Tag) == 1 && !string.IsNullOrEmpty(form.edtKType2.Text))
                {
                    selectRowData["position"] = baseInfo.PSTypeID;
                    selectRowData["psusercode"] = baseInfo.PSUserCode;
                    selectRowData["psfullname"] = baseInfo.PSFullName;
                }

                // Quantity rules: a serial-number record gets 1 and also attaches its serial. A
                // scanned record outside CostMode 3 gets 1. Any other record gets its InputQty.
                if (baseInfo.IsFitlerSN)
                {
                    selectRowData[FBills.BillMainFields[TBillColumnNumField.iQuantity].szDataBaseName] = 1;
                    AddOneSerialNo(selectRowData, baseInfo.FitlerSN, baseInfo.FitlerSNComment);
                }
                else if (baseInfo.isScan && baseInfo.CostMode != 3)
                    selectRowData[FBills.BillMainFields[TBillColumnNumField.iQuantity].szDataBaseName] = 1;
                else
                    selectRowData[FBills.BillMainFields[TBillColumnNumField.iQuantity].szDataBaseName] = baseInfo.InputQty;

                #region 动态属性

                //需要区分新增行时先保存动态属性值，最后添加进去
                TBillFreeDomParam dynamicParam = new TBillFreeDomParam();
                // The parameter is built from the row just filled. KtypeId, the custom ids, block
                // number and production date are whatever the lines above wrote, and absent keys
                // fall back to empty strings.
                dynamicParam.VchType = FBills.vchtype;
                dynamicParam.ProcNames = FBills.BillFreeDomProcNames;
                dynamicParam.BillDate = form.edtBillDate.Text;
                dynamicParam.BtypeId = "";
                dynamicParam.KtypeId = selectRowData.GetValue<string>("ktypeid", "");
                dynamicParam.PtypeId = baseInfo.TypeId;
                dynamicParam.Custom1 = selectRowData.GetValue<string>("ftypeid", "");
                dynamicParam.Custom2 = selectRowData.GetValue<string>("stypeid", "");
                dynamicParam.Custom3 = selectRowData.GetValue<string>("c3typeid", "");
                dynamicParam.Custom4 = selectRowData.GetValue<string>("c4typeid", "");
                dynamicParam.BlockNo = selectRowData.GetValue<string>("blockno", "");
                dynamicParam.ProDate = selectRowData.GetValue<string>("prodate", "");
                // BillUnit falls back to 1 when the row has no unit value.
                dynamicParam.BillUnit = selectRowData.GetValue<int>("unit", 1);

                GetGridFreeDomValue(grid, selectRowData, dynamicParam);

                #endregion

                // Formatting runs after all fields are set and before the row reaches the grid.
                // The returned object replaces the local one and is what gets written.
                selectRowData = FormatRowData(grid, selectRowData);
                // scanIndex is always 0 when i is 0 here, because it is raised once for each
                // record that reaches this point. The test therefore comes down to the first
                // record with isNeede false.
                if (scanIndex == 0 && i == 0 && !isNeede)
                    grid.ModifySelRowDataAndAppendRow(selectRowData);
                else
                    grid.ModifyRowDataAndAppendRow(newIndex, selectRowData);

                #region 单价数量金额的计算

                // The snapshot is the row as written, and oldValue is 0. BillCalc therefore treats
                // the quantity as rising from nothing, for example from 0 to 1 for a scanned item.
                IHashObject oldrowdata1 = selectRowData.Clone();
                Column col1 = grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.iQuantity].szDataBaseName);

                // A newIndex of 0 stands for the selected row, so the calculation targets
                // SelectedRowIndex. A GetNextEmptyRow result of 0 is handled the same way.
                int colrow1 = newIndex;
                if (colrow1 == 0)
                    colrow1 = grid.SelectedRowIndex;
                ColumnChangeEventArgs e1 = new ColumnChangeEventArgs(selectRowData, colrow1, col1,
                selectRowData.GetValue<double>(col1.DataField), 0);
                // BillCalc works from the quantity change first. The form's formula step then runs
                // twice for the same row, once with the final flag false and once with it true.
                BillCalc.GridQtyColumnChange(col1, e1, colrow1, true, oldrowdata1);
                (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.iQuantity].szDataBaseName, colrow1, false);
                (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.iQuantity].szDataBaseName, colrow1, true);

                #endregion

                // One serial record under system setting 151, or one scanned record under setting
                // 129, cancels the column move and requests the jump to an empty row. Neither flag
                // is reset inside the loop, so a single such record is enough.
                if ((baseInfo.IsFitlerSN && GlobalStaticParams.CheckSysCon(151)) || (baseInfo.isScan && GlobalStaticParams.CheckSysCon(129)))//主控制台中的商品串号录入方式 
                {
                    needFocusNextColumn = false;
                    needFocusNextRow = true;
                }
            }
            //录入串号后光标跳到下一行
            if (needFocusNextRow)
                grid.SelectedRowIndex = grid.GetNextEmptyRow();

            // The serial-number grid is refreshed once, after all records are placed, whatever
            // path each record took.
            RefreshSerialNoGrid(grid);

            // needFocusNextColumn is not reset at the start of this method. It keeps its value
            // from entry unless a merged record or the setting check cleared it. Focus goes to the
            // column that FindNextEditColumn returns for the focused field, if it returns one.
            if (needFocusNextColumn)
            {
                Column col = FindNextEditColumn(grid, grid.FocusedColumn.DataField);
                if (col != null)
                    col.Focus();
            }
        }

        /// <summary>
        /// 出库于货位
        /// </summary>
        /// <param name="records"></param>
        protected override void SetPosition(List<BaseInfo> records)
        {
            // Without a selected row nothing happens. The selected row is the template for every
            // change below.
            if (grid.SelectedRowData == null)
                return;
            // Because this is a clone, the grid row changes only through the explicit writes
            // below. Every inserted row starts from the selected row's values as they were on
            // entry.
            IHashObject selectRowData = grid.SelectedRowData.Clone();
            // selectindex moves down by one for each inserted row, so each new row lands after the
            // previous one. firstrow stays fixed at the original selection.
            int selectindex = grid.SelectedRowIndex;
            int firstrow = grid.SelectedRowIndex;
            // Becomes true once the original selected row has a position from this pick, either by
            // an exact match or by being overwritten. After that, every unmatched record gets a
            // new row.
            bool isFirstRowValue = false;
            // A single record is written straight into the selected row. The code reads
            // records[0], so it expects at least one record.
            if (records.Count <= 1)
            {
                selectRowData["position"] = records[0].TypeId;
                selectRowData["psusercode"] = records[0].UserCode;
                selectRowData["psfullname"] = records[0].FullName;

                // The snapshot is taken after the position fields are set and before the quantity,
                // so only the quantity differs between the old and new row.
                IHashObject oldrowdata = selectRowData.Clone();
                // Quantities within 0.00001 of zero count as none: the remain-qty field keeps its
                // old value and the formula step is skipped. For example, Qty 5 sets the field to
                // 5, while Qty 0 leaves it alone.
                if (Math.Abs((records[0] as Ptype).Qty) > 0.00001)//赋值批拆数量
                    selectRowData[FBills.BillMainFields[TBillColumnNumField.iRemainQty].szDataBaseName] = (records[0] as Ptype).Qty;
                grid.ModifySelectedRowData(selectRowData);
                Column col = grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.iRemainQty].szDataBaseName);
                ColumnChangeEventArgs e = new ColumnChangeEventArgs(selectRowData, grid.SelectedRowIndex, col,
                selectRowData.GetValue<double>(col.DataField), 0);
                BillCalc.GridBaseQtyColumnChange(col, e, -1, true, oldrowdata);
                if (Math.Abs((records[0] as Ptype).Qty) > 0.00001)//唱叔合计数量
                    (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.iQuantity].szDataBaseName, grid.SelectedRowIndex, false);
                // After a single position is written, focus moves on from the focused column if a
                // next editable column is found.
                Column nextCol = FindNextEditColumn(grid, grid.FocusedColumn.DataField);
                if (nextCol != null)
                    nextCol.Focus();
            }
            else
            {
                // These fields decide whether a grid row is the same stock line as the selected
                // row: product, warehouse, block number, production date and four custom fields.
                // When a row's warehouse is empty, the form's header warehouse is used in its
                // place.
                TBillPositionInfo positionInfo = new TBillPositionInfo();
                positionInfo.PtypeId = selectRowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.cPtypeID].szDataBaseName, "");
                positionInfo.KtypeId = selectRowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.iKtypeID].szDataBaseName, "");
                //分仓管理状况下
                if (string.IsNullOrEmpty(positionInfo.KtypeId))
                    positionInfo.KtypeId = form.edtKType.Value.ToString();

                positionInfo.BlockNo = selectRowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.cblockcode].szDataBaseName, "");
                positionInfo.ProDate = selectRowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.istrproducedate].szDataBaseName, "");
                positionInfo.UserDefined01 = selectRowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.custom1].szDataBaseName, "");
                positionInfo.UserDefined02 = selectRowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.custom2].szDataBaseName, "");
                positionInfo.UserDefined03 = selectRowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.cInterID1].szDataBaseName, "");
                positionInfo.UserDefined04 = selectRowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.cInterID2].szDataBaseName, "");

                // Each record either updates the first row that has the same key and this
                // position, or is placed on a row. The original selected row is used first, and
                // later records go into new rows after it.
                for (int i = 0; i < records.Count; i++)
                {
                    bool isAdd = false;
                    // Built before the search but used only if a row has to be inserted. dlyorder
                    // is set to 0 on it.
                    IHashObject newrow = selectRowData.Clone();
                    newrow["dlyorder"] = 0;

                    // Checks every grid row and skips rows that return null. The header-warehouse
                    // fallback is applied to each row's key the same way as to the selected row's
                    // key.
                    for (int j = 0; j <= grid.RecordCount - 1; j++)
                    {
                        IHashObject rDataRow = grid.GetRowData(j);

                        if (rDataRow == null)
                            continue;

                        string PtypeId = rDataRow.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.cPtypeID].szDataBaseName, "");
                        string KtypeId = rDataRow.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.iKtypeID].szDataBaseName, "");
                        //分仓管理状况下
                        if (string.IsNullOrEmpty(KtypeId))
                            KtypeId = form.edtKType.Value.ToString();
                        string blockNo = rDataRow.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.cblockcode].szDataBaseName, "");
                        string proDate = rDataRow.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.istrproducedate].szDataBaseName, "");
                        string userDefined01 = rDataRow.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.custom1].szDataBaseName, "");
                        string userDefined02 = rDataRow.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.custom2].szDataBaseName, "");
                        string userDefined03 = rDataRow.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.cInterID1].szDataBaseName, "");
                        string userDefined04 = rDataRow.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.cInterID2].szDataBaseName, "");
                        string position = rDataRow.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.cPosition].szDataBaseName, "");

                        // A matching key and position mean this position already has its line, so
                        // only that row's quantity is refreshed. The break makes the first
                        // matching row win when several qualify.
                        if (positionInfo.PtypeId.Equals(PtypeId)
                            && positionInfo.KtypeId.Equals(KtypeId)
                            && positionInfo.BlockNo.Equals(blockNo)
                            && positionInfo.ProDate.Equals(proDate)
                            && positionInfo.UserDefined01.Equals(userDefined01)
                            && positionInfo.UserDefined02.Equals(userDefined02)
                            && positionInfo.UserDefined03.Equals(userDefined03)
                            && positionInfo.UserDefined04.Equals(userDefined04)
                            && records[i].TypeId.Equals(position))
                        {
                            IHashObject oldrowdata = rDataRow.Clone();
                            if (Math.Abs((records[i] as Ptype).Qty) > 0.00001)//赋值批拆数量
                                rDataRow[FBills.BillMainFields[TBillColumnNumField.iRemainQty].szDataBaseName] = (records[i] as Ptype).Qty;
                            grid.ModifyRowData(j, rDataRow, true);
                            Column col = grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.iRemainQty].szDataBaseName);
                            ColumnChangeEventArgs e = new ColumnChangeEventArgs(rDataRow, j, col,
                            rDataRow.GetValue<double>(col.DataField), 0);
                            BillCalc.GridBaseQtyColumnChange(col, e, j, true, oldrowdata);
                            if (Math.Abs((records[i] as Ptype).Qty) > 0.00001)//唱叔合计数量
                                (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.iQuantity].szDataBaseName, j, false);

                            isAdd = true;
                            // If the matched row is the original selection itself, it counts as
                            // used, and no later record will overwrite it.
                            if (j == firstrow)
                                isFirstRowValue = true;
                            break;
                        }
                    }

                    // Example: selected row 2 and three positions, none matching. The first
                    // position goes onto row 2. The second is inserted at row 3 and selectindex
                    // becomes 3. The third is inserted at row 4, so rows 2 to 4 follow the pick
                    // order.
                    if (!isAdd)
                    {
                        //在明细某行插入
                        if (!isFirstRowValue)
                        {
                            // The first unmatched record reuses the original selected row in
                            // place. Its position, code and name are replaced by this record's
                            // values.
                            IHashObject rDataRow = grid.GetRowData(firstrow);
                            rDataRow["psusercode"] = records[i].UserCode;
                            rDataRow["psfullname"] = records[i].FullName;
                            rDataRow[FBills.BillMainFields[TBillColumnNumField.cPosition].szDataBaseName] = records[i].TypeId;
                            // As in the single-record branch, the snapshot is taken after the
                            // position is set, so only the quantity shows as changed.
                            IHashObject oldrowdata = rDataRow.Clone();
                            if (Math.Abs((records[i] as Ptype).Qty) > 0.00001)//赋值批拆数量
                                rDataRow[FBills.BillMainFields[TBillColumnNumField.iRemainQty].szDataBaseName] = (records[i] as Ptype).Qty;
                            grid.ModifyRowData(firstrow, rDataRow, true);
                            Column col = grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.iRemainQty].szDataBaseName);
                            ColumnChangeEventArgs e = new ColumnChangeEventArgs(rDataRow, firstrow, col,
                            rDataRow.GetValue<double>(col.DataField), 0);
                            BillCalc.GridBaseQtyColumnChange(col, e, firstrow, true, oldrowdata);
                            if (Math.Abs((records[i] as Ptype).Qty) > 0.00001)//唱叔合计数量
                                (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.iQuantity].szDataBaseName, firstrow, false);

                            isFirstRowValue = true;
                        }
                        else
                        {
                            //插入行
                            newrow["psusercode"] = records[i].UserCode;
                            newrow["psfullname"] = records[i].FullName;
                            newrow["serialguid"] = Guid.NewGuid().ToString();//串号明细关联
                            newrow[FBills.BillMainFields[TBillColumnNumField.cPosition].szDataBaseName] = records[i].TypeId;

                            // Inserted rows always get an explicit remain quantity, 0 when the
                            // record has none, rather than the value copied from the selected row.
                            if (Math.Abs((records[i] as Ptype).Qty) > 0.00001)
                                newrow[FBills.BillMainFields[TBillColumnNumField.iRemainQty].szDataBaseName] = (records[i] as Ptype).Qty;
                            else
                                newrow[FBills.BillMainFields[TBillColumnNumField.iRemainQty].szDataBaseName] = 0;

                            // The row is inserted after selectindex, and the calculation
                            // below targets selectindex + 1.
                            grid.InsertForceRowData(selectindex, newrow);
                            // The snapshot equals the new row and oldValue is 0, so the inserted
                            // row is calculated as if its quantity rose from zero.
                            IHashObject oldrowdata = newrow.Clone();
                            Column col = grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.iRemainQty].szDataBaseName);
                            ColumnChangeEventArgs e = new ColumnChangeEventArgs(newrow, selectindex + 1, col,
                            newrow.GetValue<double>(col.DataField), 0);
                            BillCalc.GridBaseQtyColumnChange(col, e, selectindex + 1, true, oldrowdata);
                            if (Math.Abs((records[i] as Ptype).Qty) > 0.00001)
                                (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.iQuantity].szDataBaseName, selectindex + 1, false);
                            selectindex++;

                        }
                    }
                }
            }
        }

        /// <summary>
        /// 进仓与货位
        /// </summary>
        /// <param name="records"></param>
        protected override void SetPosition2(List<BaseInfo> records)
        {
            // Works like SetPosition for the second position. It writes position2, psusercode2 and
            // psfullname2 and matches rows on cPosition2, with the same key, zero threshold and
            // insert order.
            if (grid.SelectedRowData == null)
                return;
            IHashObject selectRowData = grid.SelectedRowData.Clone();
            int selectindex = grid.SelectedRowIndex;
            int firstrow = grid.SelectedRowIndex;
            bool isFirstRowValue = false;
            if (records.Count <= 1)
            {
                // Only the second-position fields change here; the first position on the row is
                // left as it is.
                selectRowData["position2"] = records[0].TypeId;
                selectRowData["psusercode2"] = records[0].UserCode;
                selectRowData["psfullname2"] = records[0].FullName;

                IHashObject oldrowdata = selectRowData.Clone();
                // Uses the same 0.00001 threshold as SetPosition. A quantity within it leaves the
                // remain-qty field unchanged and skips the formula step.
                if (Math.Abs((records[0] as Ptype).Qty) > 0.00001)//赋值批拆数量
                    selectRowData[FBills.BillMainFields[TBillColumnNumField.iRemainQty].szDataBaseName] = (records[0] as Ptype).Qty;
                grid.ModifySelectedRowData(selectRowData);
                Column col = grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.iRemainQty].szDataBaseName);
                ColumnChangeEventArgs e = new ColumnChangeEventArgs(selectRowData, grid.SelectedRowIndex, col,
                selectRowData.GetValue<double>(col.DataField), 0);
                BillCalc.GridBaseQtyColumnChange(col, e, -1, true, oldrowdata);
                if (Math.Abs((records[0] as Ptype).Qty) > 0.00001)//唱叔合计数量
                    (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.iQuantity].szDataBaseName, grid.SelectedRowIndex, false);
                Column nextCol = FindNextEditColumn(grid, grid.FocusedColumn.DataField);
                if (nextCol != null)
                    nextCol.Focus();
            }
            else
            {
                // The key is built exactly as in SetPosition. Rows are then compared on cPosition2
                // instead of cPosition.
                TBillPositionInfo positionInfo = new TBillPositionInfo();
                positionInfo.PtypeId = selectRowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.cPtypeID].szDataBaseName, "");
                positionInfo.KtypeId = selectRowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.iKtypeID].szDataBaseName, "");
                //分仓管理状况下
                if (string.IsNullOrEmpty(positionInfo.KtypeId))
                    positionInfo.KtypeId = form.edtKType.Value.ToString();

                positionInfo.BlockNo = selectRowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.cblockcode].szDataBaseName, "");
                positionInfo.ProDate = selectRowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.istrproducedate].szDataBaseName, "");
                positionInfo.UserDefined01 = selectRowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.custom1].szDataBaseName, "");
                positionInfo.UserDefined02 = selectRowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.custom2].szDataBaseName, "");
                positionInfo.UserDefined03 = selectRowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.cInterID1].szDataBaseName, "");
                positionInfo.UserDefined04 = selectRowData.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.cInterID2].szDataBaseName, "");
                for (int i = 0; i < records.Count; i++)
                {
                    bool isAdd = false;
                    IHashObject newrow = selectRowData.Clone();
                    newrow["dlyorder"] = 0;

                    for (int j = 0; j <= grid.RecordCount - 1; j++)
                    {
                        IHashObject rDataRow = grid.GetRowData(j);

                        if (rDataRow == null)
                            continue;

                        string PtypeId = rDataRow.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.cPtypeID].szDataBaseName, "");
                        string KtypeId = rDataRow.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.iKtypeID].szDataBaseName, "");
                        //分仓管理状况下
                        if (string.IsNullOrEmpty(KtypeId))
                            KtypeId = form.edtKType.Value.ToString();

                        string blockNo = rDataRow.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.cblockcode].szDataBaseName, "");
                        string proDate = rDataRow.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.istrproducedate].szDataBaseName, "");
                        string userDefined01 = rDataRow.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.custom1].szDataBaseName, "");
                        string userDefined02 = rDataRow.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.custom2].szDataBaseName, "");
                        string userDefined03 = rDataRow.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.cInterID1].szDataBaseName, "");
                        string userDefined04 = rDataRow.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.cInterID2].szDataBaseName, "");
                        string position = rDataRow.GetValue<string>(FBills.BillMainFields[TBillColumnNumField.cPosition2].szDataBaseName, "");

                        // The first row with a matching key and the same second position takes
                        // this record's quantity. The break stops the search there.
                        if (positionInfo.PtypeId.Equals(PtypeId)
                            && positionInfo.KtypeId.Equals(KtypeId)
                            && positionInfo.BlockNo.Equals(blockNo)
                            && positionInfo.ProDate.Equals(proDate)
                            && positionInfo.UserDefined01.Equals(userDefined01)
                            && positionInfo.UserDefined02.Equals(userDefined02)
                            && positionInfo.UserDefined03.Equals(userDefined03)
                            && positionInfo.UserDefined04.Equals(userDefined04)
                            && records[i].TypeId.Equals(position))
                        {
                            IHashObject oldrowdata = rDataRow.Clone();
                            if (Math.Abs((records[i] as Ptype).Qty) > 0.00001)//赋值批拆数量
                                rDataRow[FBills.BillMainFields[TBillColumnNumField.iRemainQty].szDataBaseName] = (records[i] as Ptype).Qty;
                            grid.ModifyRowData(j, rDataRow, true);
                            Column col = grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.iRemainQty].szDataBaseName);
                            ColumnChangeEventArgs e = new ColumnChangeEventArgs(rDataRow, j, col,
                            rDataRow.GetValue<double>(col.DataField), 0);
                            BillCalc.GridBaseQtyColumnChange(col, e, j, true, oldrowdata);
                            if (Math.Abs((records[i] as Ptype).Qty) > 0.00001)//唱叔合计数量
                                (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.iQuantity].szDataBaseName, j, false);

                            isAdd = true;
                            if (j == firstrow)
                                isFirstRowValue = true;
                            break;
                        }
                    }

                    if (!isAdd)
                    {
                        //在明细某行插入
                        if (!isFirstRowValue)
                        {
                            // The first unmatched record overwrites the original row's second
                            // position. BillCalc here receives row index -1, as in the
                            // single-record branch.
                            IHashObject rDataRow = grid.GetRowData(firstrow);
                            rDataRow["psusercode2"] = records[i].UserCode;
                            rDataRow["psfullname2"] = records[i].FullName;
                            rDataRow[FBills.BillMainFields[TBillColumnNumField.cPosition2].szDataBaseName] = records[i].TypeId;
                            IHashObject oldrowdata = rDataRow.Clone();
                            if (Math.Abs((records[i] as Ptype).Qty) > 0.00001)//赋值批拆数量
                                rDataRow[FBills.BillMainFields[TBillColumnNumField.iRemainQty].szDataBaseName] = (records[i] as Ptype).Qty;
                            grid.ModifyRowData(firstrow, rDataRow, true);
                            Column col = grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.iRemainQty].szDataBaseName);
                            ColumnChangeEventArgs e = new ColumnChangeEventArgs(rDataRow, firstrow, col,
                            rDataRow.GetValue<double>(col.DataField), 0);
                            BillCalc.GridBaseQtyColumnChange(col, e, -1, true, oldrowdata);

                            isFirstRowValue = true;
                            if (Math.Abs((records[i] as Ptype).Qty) > 0.00001)//唱叔合计数量
                                (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.iQuantity].szDataBaseName, firstrow, false);
                        }
                        else
                        {
                            //插入行
                            newrow["psusercode2"] = records[i].UserCode;
                            newrow["psfullname2"] = records[i].FullName;
                            newrow["serialguid"] = Guid.NewGuid().ToString();//串号明细关联
                            newrow[FBills.BillMainFields[TBillColumnNumField.cPosition2].szDataBaseName] = records[i].TypeId;
                            // As in SetPosition, inserted rows get 0 when the record has no
                            // quantity.
                            if (Math.Abs((records[i] as Ptype).Qty) > 0.00001)
                                newrow[FBills.BillMainFields[TBillColumnNumField.iRemainQty].szDataBaseName] = (records[i] as Ptype).Qty;
                            else
                                newrow[FBills.BillMainFields[TBillColumnNumField.iRemainQty].szDataBaseName] = 0;

                            // The new row goes in after selectindex and is calculated at
                            // selectindex + 1. selectindex then advances, so the next insert
                            // follows this one.
                            grid.InsertForceRowData(selectindex, newrow);
                            IHashObject oldrowdata = newrow.Clone();
                            Column col = grid.FindColumn(FBills.BillMainFields[TBillColumnNumField.iRemainQty].szDataBaseName);
                            ColumnChangeEventArgs e = new ColumnChangeEventArgs(newrow, selectindex + 1, col,
                            newrow.GetValue<double>(col.DataField), 0);
                            BillCalc.GridBaseQtyColumnChange(col, e, selectindex + 1, true, oldrowdata);
                            if (Math.Abs((records[i] as Ptype).Qty) > 0.00001)
                                (form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.iQuantity].szDataBaseName, selectindex + 1, false);
                            selectindex++;

                        }
                    }
                }
            }
        }
    }
}
