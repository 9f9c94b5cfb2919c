/*
 * Fills and searches the rows of a bill detail grid when the user picks values in selector
 * columns. It works on the grid and bill passed to its constructor, which every helper reads. The
 * Do...ColumnSelected handlers open a selector and hand the chosen records to a Set... callback,
 * which writes them into the selected row or following empty rows. The Find... methods scan rows
 * for one that matches given values and return its index or -1. Several helpers act only when the
 * grid's form action implements an interface, and otherwise fall back to a fixed result.
 */
using System;
using System.Collections.Generic;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Bills.Common;
using ClientCommonLibrary.Common;
using CommonClient.Selector;
using Grasp.IndustryTrade.Controls;
using CommonClient.Common;
using Grasp.IndustryTrade.Controls.CMControls;

namespace CommonClient.Bills.BillSelector
{
    public class GridColumnSelector : DataBaseSelector
    {
        /// <summary>
        /// Grid whose rows every method reads and writes; the constructor replaces this default
        /// instance with the caller's grid.
        /// </summary>
        protected CMXWGrid grid = new CMXWGrid();
        /// <summary>
        /// Bill whose vchtype, realvchtype and main field names steer the position check and the
        /// custom column selector.
        /// </summary>
        protected TBills FBills = new TBills();

        protected bool needFocusNextColumn = true;
        protected bool needFocusNextRow = false;

        public GridColumnSelector(CMXWGrid grid, TBills fbills)
        {
            this.grid = grid;
            this.FBills = fbills;
        }

        /// <summary>
        /// Returns the index of the first row whose dataField value equals value, or -1. Rows that
        /// are null or have an empty value are skipped, so an empty or null value never matches.
        /// </summary>
        protected int FindSame(string dataField, string value)
        {
            int result = -1;
            for (int i = 0; i < grid.RecordCount; i++)
            {
                IHashObject rowdata = grid.FindRowData(i);
                if (rowdata == null || string.IsNullOrEmpty(rowdata.GetValue<string>(dataField)))
                    continue;
                if (rowdata.GetValue<string>(dataField) == value)
                    return i;
            }
            return result;
        }

        /// <summary>
        /// Like FindSame, but a row must match both ptypeid and the integer unit column; rows with
        /// an empty ptypeid are skipped.
        /// </summary>
        protected int FindSameByPtypeAndUnit(string ptypeid, int unit)
        {
            int result = -1;
            for (int i = 0; i < grid.RecordCount; i++)
            {
                IHashObject rowdata = grid.FindRowData(i);
                if (rowdata == null ||
                    string.IsNullOrEmpty(rowdata.GetValue<string>("ptypeid")))
                    continue;
                if (rowdata.GetValue<string>("ptypeid") == ptypeid &&
                    rowdata.GetValue<int>("unit") == unit)
                    return i;
            }
            return result;
        }

        /// <summary>
        /// Returns the first row for the same product and the same stock attributes, or -1. The
        /// ktype is compared only when CheckKtypeColExists reports a ktype column. Each other
        /// attribute is compared only when its column has a database name in CMVchNumbers. A row is
        /// rejected on the first mismatch.
        /// </summary>
        protected int FindSerialNoSame(string dataField, Ptype ptypeInfo, bool checkPosition)
        {
            int rowCount = grid.RecordCount;
            for (int i = 0; i < rowCount; i++)
            {
                IHashObject rowdata = grid.FindRowData(i);
                if (rowdata == null || string.IsNullOrEmpty(rowdata.GetValue<string>(dataField)))
                    continue;


                if (rowdata.GetValue<string>(dataField) != ptypeInfo.TypeId)
                    continue;             

                // SameStr treats null and empty as equal, so a row with no ktype matches a
                // ptypeInfo whose KtypeId is null or empty.
                if (BillFunction.CheckKtypeColExists(grid) && 
                    !SameStr(rowdata.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField.ktypeid].szDataBaseName),
                    ptypeInfo.KtypeId))
                    continue;

                if (!string.IsNullOrEmpty(grid.CMVchNumbers[TBillColumnNumField._ftypeid].szDataBaseName) &&
                    !SameStr(rowdata.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField._ftypeid].szDataBaseName),
                    ptypeInfo.ftypeid))
                    continue;

                if (!string.IsNullOrEmpty(grid.CMVchNumbers[TBillColumnNumField._stypeid].szDataBaseName) &&
                    !SameStr(rowdata.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField._stypeid].szDataBaseName),
                    ptypeInfo.stypeid))
                    continue;

                // 三级分类
                if (!string.IsNullOrEmpty(grid.CMVchNumbers[TBillColumnNumField._c3typeid].szDataBaseName) &&
                    !SameStr(rowdata.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField._c3typeid].szDataBaseName),
                    ptypeInfo.c3typeid))
                    continue;

                // 四级分类
                if (!string.IsNullOrEmpty(grid.CMVchNumbers[TBillColumnNumField._c4typeid].szDataBaseName) &&
                    !SameStr(rowdata.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField._c4typeid].szDataBaseName),
                    ptypeInfo.c4typeid))
                    continue;

                // Position is compared only when the caller asks for it. If vchtype is 48, sameit
                // stays true and the position column is always compared.
                if (checkPosition)
                {
                    bool sameit = true;
                    if (FBills.vchtype != 48) //如果不是调拨单再判断
                        sameit = rowdata.GetValue<int>(FBills.BillMainFields[TBillColumnNumField.pstype].szDataBaseName, 0) == 1;

                    if (sameit && !string.IsNullOrEmpty(grid.CMVchNumbers[TBillColumnNumField._pstypeid].szDataBaseName) &&
                        !SameStr(rowdata.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField._pstypeid].szDataBaseName),
                        ptypeInfo.PSTypeID))
                        continue;
                }

                // 批号
                if (!string.IsNullOrEmpty(grid.CMVchNumbers[TBillColumnNumField._blockno].szDataBaseName) &&
                    !SameStr(rowdata.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField._blockno].szDataBaseName),
                    ptypeInfo.BlockNo))
                    continue;

                // 生产日期
                if (!string.IsNullOrEmpty(grid.CMVchNumbers[TBillColumnNumField._prodate].szDataBaseName) &&
                    !SameStr(rowdata.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField._prodate].szDataBaseName),
                    ptypeInfo.ProDate))
                    continue;

                // 红蓝单
                if (!string.IsNullOrEmpty(grid.CMVchNumbers[TBillColumnNumField.sign].szDataBaseName) &&
                    ExtendFuc.In(rowdata.GetValue<int>(grid.CMVchNumbers[TBillColumnNumField.sign].szDataBaseName), new int[] { 2, 3 }))
                         continue;

                return i;
            }

            return -1;
        }

        /// <summary>
        /// String equality where null and empty count as the same value. Example: (null, "") gives
        /// true, ("", "K1") gives false, ("K1", "K1") gives true. Otherwise the comparison is
        /// ordinal and case-sensitive through string.Equals.
        /// </summary>
        private bool SameStr(string str1, string str2)
        {
            if (string.IsNullOrEmpty(str1) && !string.IsNullOrEmpty(str2))
                return false;

            if (!string.IsNullOrEmpty(str1) && string.IsNullOrEmpty(str2))
                return false;

            if (string.IsNullOrEmpty(str1) && string.IsNullOrEmpty(str2))
                return true;

            return str1.Equals(str2);
        }

        /// <summary>
        /// Defers the detail right check to the form action; a form that does not implement
        /// ISelectorParentForm allows everything.
        /// </summary>
        protected bool CheckRight(FuncDetailPowers detail)
        {
            if (grid.Form.Action is ISelectorParentForm)
                return (grid.Form.Action as ISelectorParentForm).CheckDetailLimit(detail);
            else
                return true;
        }

        /// <summary>
        /// Passes the serial number to the form action; it does nothing when the form does not
        /// implement ISelectorParentForm.
        /// </summary>
        protected void AddOneSerialNo(IHashObject rowData, string sSerialNo, string sSerialNoComment)
        {
            if (grid.Form.Action is ISelectorParentForm)
                (grid.Form.Action as ISelectorParentForm).AddOneSerialNo(grid, rowData, sSerialNo, sSerialNoComment);
        }

        protected void RefreshSerialNoGrid(CMXWGrid grid)
        {
            if (grid.Form.Action is ISelectorParentForm)
                (grid.Form.Action as ISelectorParentForm).RefreshSerialNoGrid(grid);
        }

        /// <summary>
        /// Returns false when the form action cannot search serial numbers, so callers treat the
        /// number as new.
        /// </summary>
        protected bool FindSameSerialNo(CMXWGrid grid, string guid, string sSerialNo)
        {
            if (grid.Form.Action is ISelectorParentForm)
                return (grid.Form.Action as ISelectorParentForm).FindSameSerialNo(grid, guid, sSerialNo);
            else
                return false;
        }

        /// <summary>
        /// Writes 0 into every NumberColumn whose value in rowData is missing or empty. It changes
        /// rowData in place and returns the same object.
        /// </summary>
        protected IHashObject FormatRowData(XWGrid grid, IHashObject rowData)
        {
            for (int i = 0; i < grid.Columns.Count; i++)
            {
                if (grid.Columns[i] is NumberColumn)
                    if(string.IsNullOrEmpty(rowData.GetValue<string>(grid.Columns[i].DataField, string.Empty)))
                        rowData[grid.Columns[i].DataField] = 0;
            }
            return rowData;
        }

        /// <summary>
        /// Finds the first editable column after the one bound to dataField, skipping columns of
        /// the same type as it (see IsSameType). It uses the user's display order when one exists
        /// and otherwise the grid's column order. Returns null when no such column follows.
        /// </summary>
        protected Column FindNextEditColumn(XWGrid grid, string dataField)
        {
            Column preColumn = null;
            bool findNext = false;
            Column column = null;
            if (grid.ColumnsDisplayOrder.Count > 0)
            {
                for (int i = 0; i < grid.ColumnsDisplayOrder.Count; i++)
                {
                    column = grid.FindColumn(grid.ColumnsDisplayOrder[i]);
                    // Every column bound to dataField becomes preColumn. Editable columns before
                    // it pass without stopping because preColumn is still null.
                    if (!findNext && column.DataField.Equals(dataField))
                    {
                        preColumn = column;
                        continue;
                    }

                    if (column.IsReadOnly || !column.IsEnabled || !column.IsVisible)
                        continue;

                    // The form action can veto a column for the selected row; vetoed columns are
                    // skipped like read-only ones.
                    if (column.OwningGrid.Form.Action is IBillCheckColumnCanModify)
                    {
                        Object obj = column.OwningGrid.Form.Action;
                        IBillCheckColumnCanModify can = obj as IBillCheckColumnCanModify;
                        if (!can.CheckColumnCanModify(column, grid.SelectedRowIndex, grid.SelectedRowData))
                            continue;
                    }
                    // Example: leaving pusercode skips pfullname because both belong to one pair,
                    // and it stops at the next editable column outside the pair.
                    if (preColumn != null && !IsSameType(column, preColumn))
                    {
                        findNext = true;
                        break;
                    }
                }
            }
            else
            {
                for (int i = 0; i < grid.Columns.Count; i++)
                {
                    column = grid.Columns[i];
                    if (!findNext && column.DataField.Equals(dataField))
                    {
                        preColumn = column;
                        continue;
                    }

                    if (column.IsReadOnly || !column.IsEnabled || !column.IsVisible)
                        continue;

                    if (column.OwningGrid.Form.Action is IBillCheckColumnCanModify)
                    {
                        Object obj = column.OwningGrid.Form.Action;
                        IBillCheckColumnCanModify can = obj as IBillCheckColumnCanModify;
                        if (!can.CheckColumnCanModify(column, grid.SelectedRowIndex, grid.SelectedRowData))
                            continue;
                    }

                    if (preColumn != null && !IsSameType(column, preColumn))
                    {
                        findNext = true;
                        break;
                    }
                }
            }


            // column holds the last column visited, so it is returned only when the loop broke on
            // a match.
            if (findNext)
                return column;
            else
                return null;
        }

        /// <summary>
        /// Two columns count as one type when they share a data field or form a code and full name
        /// pair of the same kind. Example: pusercode and pfullname give true; pusercode and
        /// kfullname give false.
        /// </summary>
        protected bool IsSameType(Column column1, Column column2)
        {
            if (column1.DataField.Equals(column2.DataField))
                return true;
            if (AppUtils.CheckExists(column1.DataField, new string[] { "pusercode", "pfullname" }) &&
                AppUtils.CheckExists(column2.DataField, new string[] { "pusercode", "pfullname" }))
                return true;
            if (AppUtils.CheckExists(column1.DataField, new string[] { "kusercode", "kfullname" }) &&
                AppUtils.CheckExists(column2.DataField, new string[] { "kusercode", "kfullname" }))
                return true;
            if (AppUtils.CheckExists(column1.DataField, new string[] { "ausercode", "afullname" }) &&
               AppUtils.CheckExists(column2.DataField, new string[] { "ausercode", "afullname" }))
                return true;
            if (AppUtils.CheckExists(column1.DataField, new string[] { "dusercode", "dfullname" }) &&
              AppUtils.CheckExists(column2.DataField, new string[] { "dusercode", "dfullname" }))
                return true;
            if (AppUtils.CheckExists(column1.DataField, new string[] { "musercode", "mfullname" }) &&
              AppUtils.CheckExists(column2.DataField, new string[] { "musercode", "mfullname" }))
                return true;
            if (AppUtils.CheckExists(column1.DataField, new string[] { "psusercode", "psfullname" }) &&
              AppUtils.CheckExists(column2.DataField, new string[] { "psusercode", "psfullname" }))
                return true;
            if (AppUtils.CheckExists(column1.DataField, new string[] { "psusercode2", "psfullname2" }) &&
              AppUtils.CheckExists(column2.DataField, new string[] { "psusercode2", "psfullname2" }))
                return true;

            return false;
        }

        /// <summary>
        /// Opens the product selector with the column's page parameters; SetPtypeColumn receives
        /// the chosen records.
        /// </summary>
        public void DoPtypColumnSelected(Object sender)
        {
            SelectorColumn column = sender as SelectorColumn;
            SelectorIntf.SelectPtype(null, column.SelectorPageParams, SetPtypeColumn);
        }

        /// <summary>
        /// Writes the chosen products into the grid. The first record goes into the selected row,
        /// and each later one into the row returned by GetNextEmptyRow for ptypeid.
        /// </summary>
        protected virtual void SetPtypeColumn(List<BaseInfo> records)
        {
            IHashObject data = grid.SelectedRowData;
            // Picking the product already in the selected row again changes nothing.
            if (records.Count == 1)
            {
                if (data != null && ((Ptype)records[0]).TypeId.Equals(data.GetValue<string>("ptypeid")))
                    return;
            }

            for (int i = 0; i < records.Count; i++)
            {
                int nextRow = 0;
                if (i > 0)
                {
                    nextRow = grid.GetNextEmptyRow(grid.SelectedRowIndex, "ptypeid");
                    data = grid.CMGetRowData(nextRow);
                }

                // A missing row gets a new HashObject. A row that already holds this product is
                // left as it is and the record is skipped.
                if (data == null)
                    data = new HashObject();
                else
                    if (((Ptype)records[i]).TypeId.Equals(data.GetValue<string>("ptypeid")))
                        continue;

                Ptype record = (Ptype)records[i];
                data["ptypeid"] = record.TypeId;
                data["pfullname"] = record.FullName;
                data["pusercode"] = record.UserCode;

                data["type"] = record.Type;
                data["standard"] = record.Standard;
                data["barcode"] = record.Barcode;
                data["area"] = record.Area;
                data["unit1"] = record.Unit;
                data["unitrate1"] = record.UnitRate1;
                data["unitrate2"] = record.UnitRate2;
                // discount and tax are set to the fixed values 1 and 17 on every row filled here,
                // replacing any values the row had.
                data["discount"] = 1;
                data["tax"] = 17;
                data["btypeothercode"] = record.BtypeOtherCode;
                // Only the first record uses the selected-row call; later records address nextRow
                // explicitly.
                if (i == 0)
                    grid.ModifySelRowDataAndAppendRow(data);
                else
                    grid.ModifyRowDataAndAppendRow(nextRow,data);
            }
        }

        /// <summary>
        /// Opens the custom field selector for the clicked column. It passes 0 for the grid named
        /// MainGrid and 1 for any other grid, together with the selected row's ptypeid.
        /// </summary>
        public void DoCustomColumnSelected(Object sender)
        {
            SelectorColumn column = sender as SelectorColumn;
            FreeDomBaseSelecor domSelector = new FreeDomBaseSelecor(FBills.realvchtype,
                                        grid.Name.Equals("MainGrid") ? 0 : 1, column.DataField);
            IHashObject param = new HashObject();
            IHashObject data = grid.SelectedRowData;
            param["ptypeid"] = data.GetValue<string>("ptypeid");
            domSelector.ShowBaseSelecor(param, delegate(string value)
            {
                // The chosen text is cut by CutMaxString with limit 200 before it is stored in the
                // row.
                value = CommonFunc.CutMaxString(value, 200);
                data[column.DataField] = value;
                grid.ModifyRowData(grid.SelectedRowIndex, data, true);
                // Column formulas are recomputed only when the form action is a BillForm, so
                // dependent cells follow the new value.
                if (grid.Form.Action is BillForm)
                    (grid.Form.Action as BillForm).CalcGridColumnFormula(grid, column.DataField, grid.SelectedRowIndex, false);

                // 列表方式回车修改后下一事件
                if (column.SelectorPageParams.GetValue<bool>("Enterflag", false))
                {
                    Column nextcolumn = FindNextEditColumn(grid, grid.FocusedColumn.DataField);
                    if (nextcolumn != null)
                       nextcolumn.Focus();
                    column.SelectorPageParams["Enterflag"] = false;
                }
            });
        }

        public void DoOtypeColumnSelected(Object sender)
        {
            SelectorColumn column = sender as SelectorColumn;
            SelectorIntf.SelectOtype(null, column.SelectorPageParams, SetOtypeColumn);
        }

        /// <summary>
        /// Each chosen record overwrites the selected row. Clear empties it first, so earlier
        /// values in that row are dropped and only the listed fields remain.
        /// </summary>
        protected virtual void SetOtypeColumn(List<BaseInfo> records)
        {
            for (int i = 0; i < records.Count; i++)
            {
                IHashObject data = grid.SelectedRowData;

                if (data == null)
                    data = new HashObject();
                data.Clear();
                Otype record = (Otype)records[i];

              data["ofullname"] = record.FullName;
                data["atypeid"] = record.ATypeId;
                data["ausercode"] = record.UserCode;
                data["afullname"] = record.AFullName;
                data["orec"] = record.Rec;
                data["feetypeid"] = record.GTypeId;
              grid.ModifySelRowDataAndAppendRow(data);
              (grid.Form.Action as BillForm).CalcGridColumnFormula(grid, grid.CMVchNumbers[TBillColumnNumField.fmoney].szDataBaseName, grid.SelectedRowIndex, true); 
            }
        }

        /// <summary>
        /// Opens the position selector; the result goes to SetPosition.
        /// </summary>
        public void DoPositionColumnSelected(Object sender)
        {
            SelectorColumn column = sender as SelectorColumn;
            SelectorIntf.SelectPosition(null, column.SelectorPageParams, SetPosition);
        }

        /// <summary>
        /// Empty here, so a position selection changes no row unless a derived selector overrides
        /// it.
        /// </summary>
        protected virtual void SetPosition(List<BaseInfo> records)
        {
        }

        /// <summary>
        /// Same as DoPositionColumnSelected, but the result goes to SetPosition2.
        /// </summary>
        public void DoPosition2ColumnSelected(Object sender)
        {
            SelectorColumn column = sender as SelectorColumn;
            SelectorIntf.SelectPosition(null, column.SelectorPageParams, SetPosition2);
        }

        protected virtual void SetPosition2(List<BaseInfo> records)
        {
        }

        /// <summary>
        /// Picks the ktype for a row by priority: returnKtypeid, then gridKtypeid, then
        /// titleKtypeid, then the product's local defaultstock. Example: return "", grid "", title
        /// "K2" gives "K2".
        /// </summary>
        protected string GetAutoDefaultKtype(string gridKtypeid,
                    string ptypeid, string titleKtypeid, string returnKtypeid)
        {
            if (!string.IsNullOrEmpty(returnKtypeid))
                return returnKtypeid;

            if (!string.IsNullOrEmpty(gridKtypeid))
                return gridKtypeid;

            if (!string.IsNullOrEmpty(titleKtypeid))
                return titleKtypeid;

            string defaultKtypeid = LocalBaseInfo.GetBasicLocalValueByString("ptype", "defaultstock", ptypeid);
            // The product default is used only if the form action's CheckKRight accepts it;
            // otherwise the result is empty.
            if (!string.IsNullOrEmpty(defaultKtypeid) &&
                    !(grid.Form.Action as ICheckKRight).CheckKRight(defaultKtypeid))
                return "";

            return defaultKtypeid;
        }

        /// <summary>
        /// Copies the 16 free-field values of the row into FBillFreeDomParam: 13 strings and 3
        /// doubles. It then gets a TBillFreeDomInfo from GetBillFreeDom and writes its values back
        /// into the same row keys. The parameter object must be filled before the call, because
        /// GetBillFreeDom receives it.
        /// </summary>
        protected virtual void GetGridFreeDomValue(CMXWGrid grid, IHashObject data, TBillFreeDomParam FBillFreeDomParam)
        {
            FBillFreeDomParam.FreeDom01 = data.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField._freedom1].szDataBaseName);
            FBillFreeDomParam.FreeDom02 = data.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField._freedom2].szDataBaseName);
            FBillFreeDomParam.FreeDom03 = data.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField._freedom3].szDataBaseName);
            FBillFreeDomParam.FreeDom04 = data.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField._freedom4].szDataBaseName);
            FBillFreeDomParam.FreeDom05 = data.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField._freedom5].szDataBaseName);
            FBillFreeDomParam.FreeDom06 = data.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField._freedom6].szDataBaseName);
            FBillFreeDomParam.FreeDom07 = data.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField._freedom7].szDataBaseName);
            FBillFreeDomParam.FreeDom08 = data.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField._freedom8].szDataBaseName);
            FBillFreeDomParam.FreeDom09 = data.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField._freedom9].szDataBaseName);
            FBillFreeDomParam.FreeDom10 = data.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField._freedom10].szDataBaseName);
            FBillFreeDomParam.FreeDom11 = data.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField._freedom11].szDataBaseName);
            FBillFreeDomParam.FreeDom12 = data.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField._freedom12].szDataBaseName);
            FBillFreeDomParam.FreeDom13 = data.GetValue<string>(grid.CMVchNumbers[TBillColumnNumField._freedom13].szDataBaseName);
            FBillFreeDomParam.FreeDom14 = data.GetValue<double>(grid.CMVchNumbers[TBillColumnNumField._freedom14].szDataBaseName);
            FBillFreeDomParam.FreeDom15 = data.GetValue<double>(grid.CMVchNumbers[TBillColumnNumField._freedom15].szDataBaseName);
            FBillFreeDomParam.FreeDom16 = data.GetValue<double>(grid.CMVchNumbers[TBillColumnNumField._freedom16].szDataBaseName);

            // The result replaces all 16 free fields in data, including any that GetBillFreeDom
            // returns unchanged.
            TBillFreeDomInfo freeDomInfo = GetBillFreeDom(FBillFreeDomParam);

            data[grid.CMVchNumbers[TBillColumnNumField._freedom1].szDataBaseName] = freeDomInfo.FreeDom01;
            data[grid.CMVchNumbers[TBillColumnNumField._freedom2].szDataBaseName] = freeDomInfo.FreeDom02;
            data[grid.CMVchNumbers[TBillColumnNumField._freedom3].szDataBaseName] = freeDomInfo.FreeDom03;
            data[grid.CMVchNumbers[TBillColumnNumField._freedom4].szDataBaseName] = freeDomInfo.FreeDom04;
            data[grid.CMVchNumbers[TBillColumnNumField._freedom5].szDataBaseName] = freeDomInfo.FreeDom05;
            data[grid.CMVchNumbers[TBillColumnNumField._freedom6].szDataBaseName] = freeDomInfo.FreeDom06;
            data[grid.CMVchNumbers[TBillColumnNumField._freedom7].szDataBaseName] = freeDomInfo.FreeDom07;
            data[grid.CMVchNumbers[TBillColumnNumField._freedom8].szDataBaseName] = freeDomInfo.FreeDom08;
            data[grid.CMVchNumbers[TBillColumnNumField._freedom9].szDataBaseName] = freeDomInfo.FreeDom09;
            data[grid.CMVchNumbers[TBillColumnNumField._freedom10].szDataBaseName] = freeDomInfo.FreeDom10;
            data[grid.CMVchNumbers[TBillColumnNumField._freedom11].szDataBaseName] = freeDomInfo.FreeDom11;
            data[grid.CMVchNumbers[TBillColumnNumField._freedom12].szDataBaseName] = freeDomInfo.FreeDom12;
            data[grid.CMVchNumbers[TBillColumnNumField._freedom13].szDataBaseName] = freeDomInfo.FreeDom13;
            data[grid.CMVchNumbers[TBillColumnNumField._freedom14].szDataBaseName] = freeDomInfo.FreeDom14;
            data[grid.CMVchNumbers[TBillColumnNumField._freedom15].szDataBaseName] = freeDomInfo.FreeDom15;
            data[grid.CMVchNumbers[TBillColumnNumField._freedom16].szDataBaseName] = freeDomInfo.FreeDom16;
        }
    }
}
