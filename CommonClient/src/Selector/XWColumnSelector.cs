/*
 * Column selectors for a grid: a shared base class plus selectors for goods (P), trading units (B)
 * and trading-unit categories (BC). Each subclass builds the parameter table for its selector page
 * in RequirePageParams, and DoButtonClick stores that table on the owning SelectorEdit before the
 * base class runs. When the page returns, DoSelectorSelected writes one picked record into the
 * current row and spreads the rest over later empty rows or appended rows. It then moves focus
 * with FindNextEditColumn. The Enter path and RequirePageParams pass the Enterflag, isFilter and
 * isEnter keys between them through the parameter table.
 */
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonServer.Selector.Proxy;
using System;
using System.Collections.Generic;

namespace CommonClient.Selector
{ 
    /// <summary>
    ///  非系统列选择器关联基类
    /// </summary>
    public abstract class XWColumnBaseSelector : XWSelector
    {
        /// <summary>
        /// 单据类型
        /// </summary>
        int billType;

        /// <summary>
        /// 选择器页面
        /// </summary>
        protected PageAction action;

        AfterSelectorEnterPress qj;
        /// <summary>
        /// Optional callback run at the end of DoEnterPress with the owning column, the key event
        /// and the record table; when it is null, the Enter handling stops after setting the flags.
        /// </summary>
        public AfterSelectorEnterPress AfterEnterPress
        {
            get { return qj; }
            set { qj = value; }
        }

        public int BillType
        {
            get { return billType; }
            set { billType = value; }
        }
        protected override void Initialize()
        {
            base.Initialize();
            // Set after base.Initialize so that this default replaces whatever the base class set.
            DefaultAutoFocusNext = true;

        }
        /// <summary>
        /// 选择器对应的基础信息类型
        /// </summary>
        /// <returns></returns>
        protected virtual BasicType RequireBaseInfoType()
        {
            // The base maps to BasicType.All; each subclass here narrows it to its own type, and
            // DoEnterPress passes that type on.
            return BasicType.All;
        }

        /// <summary>
        /// 生成选择器页面参数
        /// </summary>
        /// <returns></returns>
        protected virtual IHashObject RequirePageParams()
        {
            // DoButtonClick stores this result and then writes filterStr into it, so an override
            // must return a non-null table; every selector in this file builds one.
            return null;
        }

        /// <summary>
        /// 选择器页面返回的选中数据
        /// </summary>
        /// <returns></returns>
        protected virtual IHashObject SelectedDatas(SelectorSelectedEventArgs e)
        {
            return null;
        }

        /// <summary>
        /// 鍵盤輸入處理
        /// </summary>
        /// <param name="e"></param>
        protected override void DoEnterPress(EnterPressEventArgs e)
        {
            // The records are resolved first, and the flags below are set afterwards on the owning
            // edit's current parameter table.
            IHashObject retRecords = doSelectorEnterPress(e, RequireBaseInfoType());
            // Enterflag marks the table as coming from an Enter press. RequirePageParams keeps
            // isFilter and isEnter only when Enterflag is true on the table it reads, and then
            // resets Enterflag to false, so the mark carries through a single parameter build.
            IHashObject temp = ((Galbenia.Windows.Controls.SelectorEdit)OwningColumn.Selector.OwningEdit).SelectorPageParams;
            temp["Enterflag"] = true;
            temp["isFilter"] = true;
            temp["isEnter"] = true;
            if (AfterEnterPress != null)
            {
                this.AfterEnterPress.Invoke(OwningColumn, e, retRecords);
            }
        }

        private IHashObject doSelectorEnterPress(EnterPressEventArgs e, BasicType baseInfoType)
        {
            return null;
        }

        /// <summary>
        /// 處理選擇器按鍵動作
        /// </summary>
        protected override void DoButtonClick()
        {
            ((Galbenia.Windows.Controls.SelectorEdit)OwningColumn.Selector.OwningEdit).SelectorPageParams = RequirePageParams();
            ((Galbenia.Windows.Controls.SelectorEdit)OwningColumn.Selector.OwningEdit).SelectorPageParams["filterStr"] = ((Galbenia.Windows.Controls.SelectorEdit)OwningColumn.Selector.OwningEdit).IsTextChanged ? OwningEdit.Text : "";
            // EnterEffct is read with a default of true, so a missing key keeps the Enter flags.
            // An explicit false forces Enterflag, isFilter and isEnter to false, whatever
            // RequirePageParams kept.
            if (!((Galbenia.Windows.Controls.SelectorEdit)OwningColumn.Selector.OwningEdit).SelectorPageParams.GetValue<bool>("EnterEffct", true))
            { 
                ((Galbenia.Windows.Controls.SelectorEdit)OwningColumn.Selector.OwningEdit).SelectorPageParams["Enterflag"] = false;
                ((Galbenia.Windows.Controls.SelectorEdit)OwningColumn.Selector.OwningEdit).SelectorPageParams["isFilter"] = false;
                ((Galbenia.Windows.Controls.SelectorEdit)OwningColumn.Selector.OwningEdit).SelectorPageParams["isEnter"] = false;
            }

            // The base is called last, so it sees the complete table including filterStr, which
            // holds the typed text only when the edit reports IsTextChanged and is empty
            // otherwise.
            base.DoButtonClick();
        }

        /// <summary>
        /// 获取下一空行
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <returns></returns>
        protected int FindNextNullRow(int rowIndex)
        {
            // The pre-increment skips the starting row. Example: rowIndex 2 and RowCount 5 checks
            // rows 3 and 4 only and returns the first of them that IsEmptyRow accepts.
            while ((++rowIndex) <= OwningGrid.RowCount - 1)
            {
                if (OwningGrid.IsEmptyRow(rowIndex))
                    return rowIndex;
            }
            // No empty row after rowIndex; callers then append a row instead.
            return -1;
        }

        /// <summary>
        /// 获取能编辑的后一列
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="dataField"></param>
        /// <returns></returns>
        protected Column FindNextEditColumn(XWGrid grid, string dataField)
        {
            // col is reused as the loop variable and as the result, so it is only meaningful when
            // isLoaded is true.
            Column col = null;
            Column tempColumn = null;
            bool isLoaded = false;
            // Columns are walked in display order when one is defined, otherwise in plain Columns
            // order. The column whose DataField matches becomes the anchor. The result is the
            // first later column that is editable and not of the anchor's type. Example: with
            // order pusercode, pfullname, qty and dataField pusercode, pfullname is skipped as the
            // same type and qty is returned if editable.
            if (grid.ColumnsDisplayOrder.Count > 0)
            {
                for (int i = 0; i < grid.ColumnsDisplayOrder.Count; i++)
                {
                    col = grid.FindColumn(grid.ColumnsDisplayOrder[i]);
                    // isLoaded is still false here, because the loop breaks as soon as it is set.
                    // A later column with the same DataField would replace the anchor.
                    if (!isLoaded && col.DataField.Equals(dataField))
                    {
                        tempColumn = col;
                    }
                    else
                    {
                        // Read-only, disabled or hidden columns are never candidates, and neither
                        // are columns before the anchor, since tempColumn is still null there.
                        if (col.IsReadOnly || !col.IsEnabled || !col.IsVisible)
                            continue;
                        // When the form's action implements IBillCheckColumnCanModify, it can veto
                        // a column for the currently selected row and row data.
                        if (col.OwningGrid.Form.Action is IBillCheckColumnCanModify && !(col.OwningGrid.Form.Action as IBillCheckColumnCanModify).CheckColumnCanModify(col, grid.SelectedRowIndex, grid.SelectedRowData))
                            continue;
                        // Columns in the anchor's code/name group are skipped, so focus jumps past
                        // the paired column of the value just chosen.
                        if (tempColumn != null && !IsSameType(col, tempColumn))
                        {
                            isLoaded = true;
                            break;
                        }
                    }
                }
            }
            else
            {
                // Same scan as above, used when the grid defines no display order.
                for (int i = 0; i < grid.Columns.Count; i++)
                {
                    col = grid.Columns[i];
                    if (!isLoaded && col.DataField.Equals(dataField))
                    {
                        tempColumn = col;
                    }
                    else
                    {
                        if (col.IsReadOnly || !col.IsEnabled || !col.IsVisible)
                            continue;
                        if (col.OwningGrid.Form.Action is IBillCheckColumnCanModify && !(col.OwningGrid.Form.Action as IBillCheckColumnCanModify).CheckColumnCanModify(col, grid.SelectedRowIndex, grid.SelectedRowData))
                            continue;
                        if (tempColumn != null && !IsSameType(col, tempColumn))
                        {
                            isLoaded = true;
                            break;
                        }
                    }
                }
            }
            // null when there is no anchor or no qualifying column after it; callers then leave
            // focus where it is.
            return isLoaded ? col : null;

        }

        /// <summary>
        /// 判断是否同一类型的列选择器
        /// </summary>
        /// <param name="column1"></param>
        /// <param name="column2"></param>
        /// <returns></returns>
        protected bool IsSameType(Column column1, Column column2)
        {
            // Identical fields always count as the same type.
            if (column1.DataField.Equals(column2.DataField)) return true;
            // Otherwise both fields must pass AppUtils.CheckExists against the same
            // usercode/fullname pair. Five prefixed pairs are checked, and any other pair of
            // differing fields is a different type.
            if (AppUtils.CheckExists(column1.DataField, "pusercode", "pfullname") &&
                AppUtils.CheckExists(column2.DataField, "pusercode", "pfullname"))
                return true;
            if (AppUtils.CheckExists(column1.DataField, "kusercode", "kfullname") &&
                AppUtils.CheckExists(column2.DataField, "kusercode", "kfullname"))
                return true;
            if (AppUtils.CheckExists(column1.DataField, "ausercode", "afullname") &&
                AppUtils.CheckExists(column2.DataField, "ausercode", "afullname"))
                return true;
            if (AppUtils.CheckExists(column1.DataField, "dusercode", "dfullname") &&
                AppUtils.CheckExists(column2.DataField, "dusercode", "dfullname"))
                return true;
            if (AppUtils.CheckExists(column1.DataField, "musercode", "mfullname") &&
                AppUtils.CheckExists(column2.DataField, "musercode", "mfullname"))
                return true;
            return false;
        }

        /// <summary>
        /// 设置表体自由项是否需要重新计算
        /// </summary>
        /// <param name="grid"></param>
        protected void SetGridFreeDomCalc(XWGrid grid,bool value)
        {
            // A null grid is ignored. Only XWExpressionTextColumn columns are touched, each
            // getting KeepUserInput set to value.
            if (grid != null)
            {
                for (int i = 0; i < grid.Columns.Count; i++)
                {
                    if (grid.Columns[i] is XWExpressionTextColumn)
                        (grid.Columns[i] as XWExpressionTextColumn).KeepUserInput = value;
                }
            }
        }
    } 
    /// <summary>
    /// 商品列选择器
    /// </summary>
    public class PTypeColumnSelector : XWColumnBaseSelector
    {
        public PTypeColumnSelector()
        {
            // Resolves to "Common/Selector/PSelector.gaml".
            this.DefaultSelectorPage = string.Format("{0}/Selector/PSelector.gaml", "Common");

        }
        /// <summary>
        /// 选择器对应的基础信息类型
        /// </summary>
        /// <returns></returns>
        protected override BasicType RequireBaseInfoType()
        {
            return BasicType.Ptype;
        }

        /// <summary>
        /// 选择器页面返回的选中数据
        /// </summary>
        /// <returns></returns>
        protected override IHashObject SelectedDatas(SelectorSelectedEventArgs e)
        {
            return (IHashObject)(action as PSelectorAction).Form.FindControl("retRecords");
        }

        /// <summary>
        /// 生成选择器模式参数
        /// </summary>
        /// <returns></returns>
        protected override IHashObject RequirePageParams()
        {
            // The new HashObject is always replaced. The parameters come from the form's action
            // when it implements ColumnSelectorPageParams, and otherwise from the column's
            // SelectorPageParams cast to HashObject.
            IHashObject PageParams = new HashObject();
            if (OwningGrid.Form.Action is ColumnSelectorPageParams) PageParams = ((ColumnSelectorPageParams)OwningGrid.Form.Action).SelectorPageParams(OwningColumn, OwningEdit);
            else PageParams = (HashObject)((Galbenia.Windows.Controls.SelectorColumn)OwningColumn).SelectorPageParams;
            // Missing SelectOption becomes an empty list and missing showTotle becomes true.
            // Existing values are kept.
            PageParams["SelectOption"] = PageParams.GetValue<object>("SelectOption") == null ? new List<BaseSelectOption>() : PageParams["SelectOption"];
            PageParams["modeType"] = ("P");
            PageParams["showTotle"] = PageParams.GetValue<object>("showTotle") == null ? true : PageParams["showTotle"];
            // ParID comes from the static LastParentId table under this selector's mode key, and
            // falls back to "00000" when no entry exists for "P".
            PageParams["ParID"] = BaseSelectorAction<PSelectorForm, PSelectorServiceProxy>.LastParentId.ContainsKey("P")
          ? BaseSelectorAction<PSelectorForm, PSelectorServiceProxy>.LastParentId["P"] : "00000";
            // Without Enterflag, both Enter-related flags are cleared.
            if (!PageParams.GetValue<bool>("Enterflag", false))
            {
                PageParams["isFilter"] = false;
                PageParams["isEnter"] = false;
            }
            // Reset after the check, so an Enter mark affects only this build.
            PageParams["Enterflag"] = false;
            return PageParams;
        }

        /// <summary>
        /// 处理选择器选择指定的基础信息
        /// </summary>
        /// <param name="e">事件参数 Carpa.Windows.Controls.SelectorSelectedEventArgs</param>
        /// <returns></returns>
        protected override object DoSelectorSelected(SelectorSelectedEventArgs e)
        {
            // The base handling runs before the grid rows are written.
            base.DoSelectorSelected(e);
            // The first picked record is written into the selected row's own data object, so its
            // other fields are kept. A new object is used when that row has no data, and for every
            // later record.
            var HashObject = OwningGrid.SelectedRowData;
            HiddenField retRecords = (HiddenField)e.Form.FindControl("retRecords");
            int rowIndex = 0;
            if (retRecords != null)
            {
                // retRecords holds a List<BaseInfo>, and each entry is cast to Ptype. A null
                // retRecords skips all row and focus handling.
                List<BaseInfo> BaseInfos = (List<BaseInfo>)retRecords.Value;
                for (var i = 0; i < BaseInfos.Count; i++)
                {
                    if (HashObject == null || i > 0)
                        HashObject = new Carpa.Collections.HashObject();
                    Ptype ptype = (Ptype)BaseInfos[i];
                    HashObject["ptypeid"] = ptype.TypeId;
                    HashObject["pfullname"] = ptype.FullName;
                    HashObject["pusercode"] = ptype.UserCode;
                    HashObject["type"] = ptype.Type;
                    HashObject["standard"] = ptype.Standard;//规格
                    HashObject["barcode"] = LocalBaseInfo.GetBasicLocalValueByString("ptype", "barcode", ptype.TypeId);//添加条码
                    HashObject["area"] = ptype.Area;//添加产地
                    HashObject["unit1"] = ptype.Unit;//计价单位1
                    HashObject["unitrate1"] = ptype.UnitRate1;//计价系数1
                    HashObject["unitrate2"] = ptype.UnitRate2;//计价系数2
                    // discount and tax are written as fixed values for every row, not taken from
                    // the goods record.
                    HashObject["discount"] = 1;//折扣
                    HashObject["tax"] = 17;//税率
                    HashObject["pname"] = ptype.Name;
                    HashObject["pnamepy"] = ptype.NamePy;
                    HashObject["safedaycount"] = ptype.Safedaycount;
                    HashObject["pcomment"] = ptype.Comment;
                    HashObject["unit2"] = ptype.Unit2;
                    HashObject["unit3"] = ptype.Unit3;
                    HashObject["flpunitother"] = ptype.UnitOther;//添加商品档案其它计量单位
                    HashObject["costmode"] = ptype.CostMode;
                    HashObject["pCostModeName"] = ptype.pCostModeName;
                    HashObject["brandname"] = ptype.BrandName;
                    HashObject["isscan"] = ptype.isScan;
                    HashObject["defaultunitid"] = ptype.DefaultUnitId;//默认辅助单位Id
                    HashObject["defaultunit"] = ptype.DefaultUnit;//默认辅助单位
                    // Read on each pass, and the selection is only moved after the loop, so every
                    // extra record is placed relative to the originally selected row.
                    rowIndex = OwningGrid.SelectedRowIndex;
                    if (i == 0)
                        OwningGrid.ModifySelectedRowData(HashObject);
                    else
                    {
                        // On the last row the extra record is appended. Otherwise it fills the
                        // first empty row below the selected one; since that search starts at
                        // rowIndex + 1, any hit is greater than 0, and no hit means append.
                        if (rowIndex == OwningGrid.RowCount - 1)
                            OwningGrid.AppendRowData(HashObject, true);
                        else
                        {
                            int nextnull = FindNextNullRow(rowIndex);
                            if (nextnull > 0)
                                OwningGrid.ModifyRowData(nextnull, HashObject, true);
                            else
                                OwningGrid.AppendRowData(HashObject, true);
                        }
                    }
                }
                // When every row holds a record, a blank row is appended so the grid keeps a
                // trailing input row.
                if (OwningGrid.RecordCount == OwningGrid.RowCount)
                    OwningGrid.AppendRowData(OwningGrid.CreateRowData(), true);
                // Selection returns to the row the user picked from. With an empty list, rowIndex
                // stays 0 and row 0 is selected.
                OwningGrid.SetSelectedRowIndex(rowIndex, false);
                // Focus moves past the code/name group of this column to the next editable column,
                // if one exists.
                Column col = FindNextEditColumn(OwningGrid, OwningColumn.DataField);
                if (col != null)
                    col.Focus();
            }
            return null;
        }
    }

    /// <summary>
    /// 往来单位列选择器
    /// </summary>
    public class BTypeColumnSelector : XWColumnBaseSelector
    {
        public BTypeColumnSelector()
        {
            // Resolves to "Common/Selector/BSelector.gaml".
            this.DefaultSelectorPage = string.Format("{0}/Selector/BSelector.gaml", "Common"); 
        }
        /// <summary>
        /// 选择器对应的基础信息类型
        /// </summary>
        /// <returns></returns>
        protected override BasicType RequireBaseInfoType()
        {
            return BasicType.Btype;
        }

        /// <summary>
        /// 选择器页面返回的选中数据
        /// </summary>
        /// <returns></returns>
        protected override IHashObject SelectedDatas(SelectorSelectedEventArgs e)
        {
            return (IHashObject)(action as BSelectorAction).Form.FindControl("retRecords");
        }

        /// <summary>
        /// 生成选择器模式参数
        /// </summary>
        /// <returns></returns>
        protected override IHashObject RequirePageParams()
        {
            IHashObject PageParams = new HashObject();
            // Built the same way as the goods selector, with mode "B".
            if (OwningGrid.Form.Action is ColumnSelectorPageParams) PageParams = ((ColumnSelectorPageParams)OwningGrid.Form.Action).SelectorPageParams(OwningColumn, OwningEdit);
            else PageParams = (HashObject)((Galbenia.Windows.Controls.SelectorColumn)OwningColumn).SelectorPageParams;
            PageParams["SelectOption"] = PageParams.GetValue<object>("SelectOption") == null ? new List<BaseSelectOption>() : PageParams["SelectOption"];
            PageParams["modeType"] = ("B");
            PageParams["showTotle"] = PageParams.GetValue<object>("showTotle") == null ? true : PageParams["showTotle"];
            // The same static LastParentId dictionary is read by all three selectors, and only the
            // "P", "B" and "BC" keys keep their entries apart.
            PageParams["ParID"] = BaseSelectorAction<PSelectorForm, PSelectorServiceProxy>.LastParentId.ContainsKey("B")
          ? BaseSelectorAction<PSelectorForm, PSelectorServiceProxy>.LastParentId["B"] : "00000";
            if (!PageParams.GetValue<bool>("Enterflag", false))
            {
                PageParams["isFilter"] = false;
                PageParams["isEnter"] = false;
            }
            PageParams["Enterflag"] = false;
            return PageParams;
        }

        /// <summary>
        /// 处理选择器选择指定的基础信息
        /// </summary>
        /// <param name="e">事件参数 Carpa.Windows.Controls.SelectorSelectedEventArgs</param>
        /// <returns></returns>
        protected override object DoSelectorSelected(SelectorSelectedEventArgs e)
        {
            // The same row-filling flow as the goods selector, writing trading-unit fields from
            // each Btype.
            base.DoSelectorSelected(e);
            var HashObject = OwningGrid.SelectedRowData;
            HiddenField retRecords = (HiddenField)e.Form.FindControl("retRecords");
            int rowIndex = 0;
            if (retRecords != null)
            {
                List<BaseInfo> BaseInfos = (List<BaseInfo>)retRecords.Value;
                for (var i = 0; i < BaseInfos.Count; i++)
                {
                    // Reuse of the selected row's object applies only to the first record, as in
                    // the goods selector.
                    if (HashObject == null || i > 0)
                        HashObject = new Carpa.Collections.HashObject();
                    Btype _btype = (Btype)BaseInfos[i];
                    HashObject["btypeid"] = _btype.TypeId;
                    HashObject["bfullname"] = _btype.FullName;
                    HashObject["busercode"] = _btype.UserCode;
                    HashObject["bname"] = _btype.Name;
                    HashObject["bnamepy"] = _btype.NamePy;
                    HashObject["bcomment"] = _btype.Comment;
                    // Placement rules match the goods selector: the first record goes to the
                    // selected row, and later ones go to the next empty row below it or are
                    // appended.
                    rowIndex = OwningGrid.SelectedRowIndex;
                    if (i == 0)
                        OwningGrid.ModifySelectedRowData(HashObject);
                    else
                    {
                        if (rowIndex == OwningGrid.RowCount - 1)
                            OwningGrid.AppendRowData(HashObject, true);
                        else
                        {
                            int nextnull = FindNextNullRow(rowIndex);
                            if (nextnull > 0)
                                OwningGrid.ModifyRowData(nextnull, HashObject, true);
                            else
                                OwningGrid.AppendRowData(HashObject, true);
                        }
                    }
                }
                if (OwningGrid.RecordCount == OwningGrid.RowCount)
                    OwningGrid.AppendRowData(OwningGrid.CreateRowData(), true);
                OwningGrid.SetSelectedRowIndex(rowIndex, false);
                Column col = FindNextEditColumn(OwningGrid, OwningColumn.DataField);
                if (col != null)
                    col.Focus();
            }
            return null;
        }
    }

    /// <summary>
    /// 往来单位类别列选择器
    /// </summary>
    public class BCTypeColumnSelector : XWColumnBaseSelector
    {
        public BCTypeColumnSelector()
        {
            // The same page as the trading-unit selector. Only the mode key and the base-info type
            // differ.
            this.DefaultSelectorPage = string.Format("{0}/Selector/BSelector.gaml", "Common");
        }
        /// <summary>
        /// 选择器对应的基础信息类型
        /// </summary>
        /// <returns></returns>
        protected override BasicType RequireBaseInfoType()
        {
            // BasicType.BType, a different member from the BasicType.Btype used by the
            // trading-unit selector.
            return BasicType.BType;
        }

        /// <summary>
        /// 选择器页面返回的选中数据
        /// </summary>
        /// <returns></returns>
        protected override IHashObject SelectedDatas(SelectorSelectedEventArgs e)
        {
            return (IHashObject)(action as BSelectorAction).Form.FindControl("retRecords");
        }

        /// <summary>
        /// 生成选择器模式参数
        /// </summary>
        /// <returns></returns>
        protected override IHashObject RequirePageParams()
        {
            IHashObject PageParams = new HashObject();
            if (OwningGrid.Form.Action is ColumnSelectorPageParams) PageParams = ((ColumnSelectorPageParams)OwningGrid.Form.Action).SelectorPageParams(OwningColumn, OwningEdit);
            else PageParams = (HashObject)((Galbenia.Windows.Controls.SelectorColumn)OwningColumn).SelectorPageParams;
            PageParams["SelectOption"] = PageParams.GetValue<object>("SelectOption") == null ? new List<BaseSelectOption>() : PageParams["SelectOption"];
            // Mode "BC" also selects the "BC" entry of LastParentId below.
            PageParams["modeType"] = ("BC");
            PageParams["showTotle"] = PageParams.GetValue<object>("showTotle") == null ? true : PageParams["showTotle"];
            PageParams["ParID"] = BaseSelectorAction<PSelectorForm, PSelectorServiceProxy>.LastParentId.ContainsKey("BC")
          ? BaseSelectorAction<PSelectorForm, PSelectorServiceProxy>.LastParentId["BC"] : "00000";
            if (!PageParams.GetValue<bool>("Enterflag", false))
            {
                PageParams["isFilter"] = false;
                PageParams["isEnter"] = false;
            }
            PageParams["Enterflag"] = false;
            return PageParams;
        }

        /// <summary>
        /// 处理选择器选择指定的基础信息
        /// </summary>
        /// <param name="e">事件参数 Carpa.Windows.Controls.SelectorSelectedEventArgs</param>
        /// <returns></returns>
        protected override object DoSelectorSelected(SelectorSelectedEventArgs e)
        {
            // Row handling matches the trading-unit selector. The same six b-prefixed fields are
            // written from each Btype.
            base.DoSelectorSelected(e);
            var HashObject = OwningGrid.SelectedRowData;
            HiddenField retRecords = (HiddenField)e.Form.FindControl("retRecords");
            int rowIndex = 0;
            if (retRecords != null)
            {
                List<BaseInfo> BaseInfos = (List<BaseInfo>)retRecords.Value;
                for (var i = 0; i < BaseInfos.Count; i++)
                {
                    if (HashObject == null || i > 0)
                        HashObject = new Carpa.Collections.HashObject();
                    Btype _btype = (Btype)BaseInfos[i];
                    HashObject["btypeid"] = _btype.TypeId;
                    HashObject["bfullname"] = _btype.FullName;
                    HashObject["busercode"] = _btype.UserCode;
                    HashObject["bname"] = _btype.Name;
                    HashObject["bnamepy"] = _btype.NamePy;
                    HashObject["bcomment"] = _btype.Comment;
                    rowIndex = OwningGrid.SelectedRowIndex;
                    if (i == 0)
                        OwningGrid.ModifySelectedRowData(HashObject);
                    else
                    {
                        if (rowIndex == OwningGrid.RowCount - 1)
                            OwningGrid.AppendRowData(HashObject, true);
                        else
                        {
                            int nextnull = FindNextNullRow(rowIndex);
                            if (nextnull > 0)
                                OwningGrid.ModifyRowData(nextnull, HashObject, true);
                            else
                                OwningGrid.AppendRowData(HashObject, true);
                        }
                    }
                }
                // Keeps a blank trailing row once every row holds a record.
                if (OwningGrid.RecordCount == OwningGrid.RowCount)
                    OwningGrid.AppendRowData(OwningGrid.CreateRowData(), true);
                OwningGrid.SetSelectedRowIndex(rowIndex, false);
                // With an empty result list, focus still moves to the next editable column after
                // this one.
                Column col = FindNextEditColumn(OwningGrid, OwningColumn.DataField);
                if (col != null)
                    col.Focus();
            }
            return null;
        }
    }
}
