/*
 * Five grid-column selectors that open a selector page and write the records picked there back
 * into the owning grid. Each class sets DefaultSelectorPage in its constructor and reports a
 * BasicType to XWColumnBaseSelector. RequirePageParams builds the page parameters from the form's
 * action when it implements ColumnSelectorPageParams, otherwise from the column's
 * SelectorPageParams, then fills in defaults. After the page closes, DoSelectorSelected reads a
 * List<BaseInfo> from the page's "retRecords" hidden field: the first record overwrites the
 * selected row and later records go into other rows. A static LastParentId dictionary supplies the
 * remembered parent id per mode key, defaulting to "00000".
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using CommonClient.Selector;

namespace CommonClient.Selector
{
    /// <summary>
    /// 带出供应商分类
    /// </summary>
    public class BSTypeColumnSelector : XWColumnBaseSelector
    {
        /// <summary>
        /// Formats the page path to "Common/Selector/BSelector.gaml"; the page is resolved relative
        /// to that module folder.
        /// </summary>
        public BSTypeColumnSelector()
        {
            DefaultSelectorPage = string.Format("{0}/Selector/BSelector.gaml", "Common");
        }
        /// <summary>
        /// Tells the base selector which basic-record category this column selects.
        /// </summary>
        protected override BasicType RequireBaseInfoType()
        {
            return BasicType.BSType;
        }

        /// <summary>
        /// Requires action to be a BSelectorAction; otherwise the as-cast yields null before .Form
        /// is read. The control named "retRecords" on that form is cast directly to IHashObject.
        /// </summary>
        protected override Carpa.Collections.IHashObject SelectedDatas(SelectorSelectedEventArgs e)
        {
            return (Carpa.Collections.IHashObject)(action as BSelectorAction).Form.FindControl("retRecords");
        }

        protected override Carpa.Collections.IHashObject RequirePageParams()
        {
            Carpa.Collections.IHashObject pp = new Carpa.Collections.HashObject();
            // The hosting form's action takes priority so that one screen can tailor parameters
            // per column and edit box; columns on other forms fall back to their own
            // SelectorColumn settings.
            if (OwningGrid.Form.Action is ColumnSelectorPageParams)
                pp = (OwningGrid.Form.Action as ColumnSelectorPageParams).SelectorPageParams(OwningColumn, this.OwningEdit);
            else
                pp = (Carpa.Collections.HashObject)(this.OwningColumn as SelectorColumn).SelectorPageParams;
            // A SelectOption supplied by the caller is kept; only an absent or null entry gets an
            // empty option list.
            pp["SelectOption"] = pp.GetValue<object>("SelectOption") == null ? new List<BaseSelectOption>() : pp["SelectOption"];
            pp["modeType"] = "BS";
            // Defaults to true only when the key is missing or null, so an explicit false from the
            // caller survives.
            pp["showTotle"] = pp.GetValue<object>("showTotle") == null ? true : pp["showTotle"];
            // Reopens the page at the parent last remembered under "BS" in the static dictionary,
            // or at "00000" when none has been stored.
            pp["ParID"] = BaseSelectorAction<PSelectorForm, CommonServer.Selector.Proxy.PSelectorServiceProxy>.LastParentId.ContainsKey("BS") ? BaseSelectorAction<PSelectorForm, CommonServer.Selector.Proxy.PSelectorServiceProxy>.LastParentId["BS"] : "00000";
            // Unless the caller set Enterflag to true, filtering and enter mode are switched off
            // for this opening.
            if (!pp.GetValue<bool>("Enterflag", false))
            {
                pp["isFilter"] = false;
                pp["isEnter"] = false;
            }
            // Enterflag is cleared after being read, so a true value affects only the next opening
            // when the same parameter object is reused.
            pp["Enterflag"] = false;
            return pp;
        }

        /// <summary>
        /// Runs the base handling first, then takes the selected row's data so the first picked
        /// record can be written into the existing row object.
        /// </summary>
        protected override object DoSelectorSelected(SelectorSelectedEventArgs e)
        {
            base.DoSelectorSelected(e);
            Carpa.Collections.IHashObject data = OwningGrid.SelectedRowData;

            // With no "retRecords" hidden field on the page, nothing is written and focus does not
            // move.
            Galbenia.Windows.Controls.HiddenField fieldRet = e.Form.FindControl("retRecords") as Galbenia.Windows.Controls.HiddenField;
            int idx = 0;
            if (fieldRet != null)
            {
                // The hidden field's value must be a List<BaseInfo>; any other value makes the
                // as-cast yield null before Count is read.
                var retListObj = fieldRet.Value as List<BaseInfo>;
                for (int i = 0; i < retListObj.Count; i++)
                {
                    // Only the first record reuses the current row's object; each later record
                    // gets a fresh HashObject so it does not overwrite the row just written.
                    if (data == null || i > 0) data = new Carpa.Collections.HashObject();
                    // Each entry is cast to Btype to reach NamePy and Comment, which the grid
                    // stores alongside id, codes and names.
                    Btype btype = retListObj[i] as Btype;
                    data["btypeid"] = btype.TypeId;
                    data["bfullname"] = btype.FullName;
                    data["busercode"] = btype.UserCode;
                    data["bname"] = btype.Name;
                    data["bnamepy"] = btype.NamePy;
                    data["bcomment"] = btype.Comment;
                    // Re-read on every pass, so after the loop idx holds the selection seen in the
                    // last iteration, or 0 when the list was empty.
                    idx = OwningGrid.SelectedRowIndex;
                    //增行的情况
                    if (i == 0)
                        OwningGrid.ModifySelectedRowData(data);
                    else
                    {
                        //第二条记录放在下一行
                        if (idx == OwningGrid.RowCount - 1)
                        {
                            // When the selected row is the grid's last row (for example idx 4 with
                            // RowCount 5), every extra record is appended.
                            OwningGrid.AppendRowData(data, true);
                        }
                        else
                        {
                            // Otherwise a later empty row is reused; a result of 0 or less is
                            // treated as none found and the record is appended instead.
                            int nullRow = FindNextNullRow(idx);
                            if (nullRow > 0) OwningGrid.ModifyRowData(nullRow, data, true);
                            else OwningGrid.AppendRowData(data, true);
                        }
                    }
                }
                // When every row holds a record, a blank row is appended so the grid keeps an
                // empty row at the end for further entry.
                if (OwningGrid.RecordCount == OwningGrid.RowCount)
                    OwningGrid.AppendRowData(OwningGrid.CreateRowData(), true);
                // Restores the selection to idx, since the appends and modifications above may
                // have moved it.
                OwningGrid.SetSelectedRowIndex(idx, false);
                // Moves focus to the next editable column after this column's DataField; focus
                // stays put when there is none.
                Galbenia.Windows.Controls.Column col = base.FindNextEditColumn(this.OwningGrid, this.OwningColumn.DataField);
                if (col != null)
                    col.Focus();
            }
            return null;
        }
    }



    /// <summary>
    /// 往来单位分类
    /// </summary>
    public class BWTypeColumnSelector : XWColumnBaseSelector
    {
        /// <summary>
        /// Opens the same BSelector.gaml page as BSTypeColumnSelector.
        /// </summary>
        public BWTypeColumnSelector()
        {
            DefaultSelectorPage = string.Format("{0}/Selector/BSelector.gaml", "Common");
        }
        /// <summary>
        /// Reports BasicType.BWType, while the page parameters below use the "BS" mode.
        /// </summary>
        protected override BasicType RequireBaseInfoType()
        {
            return BasicType.BWType;
        }

        protected override Carpa.Collections.IHashObject SelectedDatas(SelectorSelectedEventArgs e)
        {
            // Same precondition as the other selectors: action must be a BSelectorAction.
            return (Carpa.Collections.IHashObject)(action as BSelectorAction).Form.FindControl("retRecords");
        }

        protected override Carpa.Collections.IHashObject RequirePageParams()
        {
            Carpa.Collections.IHashObject pp = new Carpa.Collections.HashObject();
            if (OwningGrid.Form.Action is ColumnSelectorPageParams)
                pp = (OwningGrid.Form.Action as ColumnSelectorPageParams).SelectorPageParams(OwningColumn, this.OwningEdit);
            else
                pp = (Carpa.Collections.HashObject)(this.OwningColumn as SelectorColumn).SelectorPageParams;
            // Fills defaults exactly as BSTypeColumnSelector does: an empty option list when none
            // is given.
            pp["SelectOption"] = pp.GetValue<object>("SelectOption") == null ? new List<BaseSelectOption>() : pp["SelectOption"];
            // Mode "BS" is shared with BSTypeColumnSelector, so both columns read the same
            // remembered parent below.
            pp["modeType"] = "BS";
            pp["showTotle"] = pp.GetValue<object>("showTotle") == null ? true : pp["showTotle"];
            // Reads the "BS" entry of the same generic LastParentId used by BSTypeColumnSelector,
            // falling back to "00000".
            pp["ParID"] = BaseSelectorAction<PSelectorForm, CommonServer.Selector.Proxy.PSelectorServiceProxy>.LastParentId.ContainsKey("BS") ? BaseSelectorAction<PSelectorForm, CommonServer.Selector.Proxy.PSelectorServiceProxy>.LastParentId["BS"] : "00000";
            // Enterflag must be true for filtering and enter mode to stay as the caller set them;
            // it is then cleared.
            if (!pp.GetValue<bool>("Enterflag", false))
            {
                pp["isFilter"] = false;
                pp["isEnter"] = false;
            }
            pp["Enterflag"] = false;
            return pp;
        }


        /// <summary>
        /// Writes the picked records into the same b-prefixed grid fields as BSTypeColumnSelector,
        /// using the same row placement.
        /// </summary>
        protected override object DoSelectorSelected(SelectorSelectedEventArgs e)
        {
            base.DoSelectorSelected(e);
            Carpa.Collections.IHashObject data = OwningGrid.SelectedRowData;
            Galbenia.Windows.Controls.HiddenField fieldRet = e.Form.FindControl("retRecords") as Galbenia.Windows.Controls.HiddenField;
            int idx = 0;
            if (fieldRet != null)
            {
                var retListObj = fieldRet.Value as List<BaseInfo>;
                // For three picked records with the selection on the last row, the first
                // overwrites that row and the second and third are appended.
                for (int i = 0; i < retListObj.Count; i++)
                {
                    if (data == null || i > 0) data = new Carpa.Collections.HashObject();
                    Btype btype = retListObj[i] as Btype;
                    data["btypeid"] = btype.TypeId;
                    data["bfullname"] = btype.FullName;
                    data["busercode"] = btype.UserCode;
                    data["bname"] = btype.Name;
                    data["bnamepy"] = btype.NamePy;
                    data["bcomment"] = btype.Comment;
                    idx = OwningGrid.SelectedRowIndex;
                    //增行的情况
                    if (i == 0)
                        OwningGrid.ModifySelectedRowData(data);
                    else
                    {
                        //第二条记录放在下一行
                        if (idx == OwningGrid.RowCount - 1)
                        {
                            OwningGrid.AppendRowData(data, true);
                        }
                        else
                        {
                            // Searches for an empty row after idx and reuses it when the result is
                            // positive.
                            int nullRow = FindNextNullRow(idx);
                            if (nullRow > 0) OwningGrid.ModifyRowData(nullRow, data, true);
                            else OwningGrid.AppendRowData(data, true);
                        }
                    }
                }
                // Keeps a trailing blank row whenever the record count reaches the row count.
                if (OwningGrid.RecordCount == OwningGrid.RowCount)
                    OwningGrid.AppendRowData(OwningGrid.CreateRowData(), true);
                OwningGrid.SetSelectedRowIndex(idx, false);
                // Calls FindNextEditColumn without the base qualifier; it resolves to the same
                // inherited method.
                Galbenia.Windows.Controls.Column col = FindNextEditColumn(this.OwningGrid, this.OwningColumn.DataField);
                if (col != null)
                    col.Focus();
            }
            return null;
        }
    }

    /// <summary>
    /// K开支类型
    /// </summary>
    public class KTypeColumnSelector : XWColumnBaseSelector
    {
        /// <summary>
        /// Uses the KSelector.gaml page instead of BSelector.gaml.
        /// </summary>
        public KTypeColumnSelector()
        {
            DefaultSelectorPage = string.Format("{0}/Selector/KSelector.gaml", "Common");
        }
        protected override BasicType RequireBaseInfoType()
        {
            return BasicType.KType;
        }

        protected override Carpa.Collections.IHashObject SelectedDatas(SelectorSelectedEventArgs e)
        {
            // Still casts action to BSelectorAction, so the page's action must be of that type for
            // this call.
            return (Carpa.Collections.IHashObject)(action as BSelectorAction).Form.FindControl("retRecords");
        }

        protected override Carpa.Collections.IHashObject RequirePageParams()
        {
            Carpa.Collections.IHashObject pp = new Carpa.Collections.HashObject();
            if (OwningGrid.Form.Action is ColumnSelectorPageParams)
                pp = (OwningGrid.Form.Action as ColumnSelectorPageParams).SelectorPageParams(OwningColumn, this.OwningEdit);
            else
                pp = (Carpa.Collections.HashObject)(this.OwningColumn as SelectorColumn).SelectorPageParams;
            pp["SelectOption"] = pp.GetValue<object>("SelectOption") == null ? new List<BaseSelectOption>() : pp["SelectOption"];
            // Mode "K" selects both the page mode and the dictionary key used for the remembered
            // parent.
            pp["modeType"] = "K";
            pp["showTotle"] = pp.GetValue<object>("showTotle") == null ? true : pp["showTotle"];
            // LastParentId is read from the KSelectorForm/KSelectorServiceProxy closed generic
            // type, so its entries are separate from those the "BS" selectors read.
            pp["ParID"] = BaseSelectorAction<KSelectorForm, CommonServer.Selector.Proxy.KSelectorServiceProxy>.LastParentId.ContainsKey("K") ? BaseSelectorAction<KSelectorForm, CommonServer.Selector.Proxy.KSelectorServiceProxy>.LastParentId["K"] : "00000";
            if (!pp.GetValue<bool>("Enterflag", false))
            {
                pp["isFilter"] = false;
                pp["isEnter"] = false;
            }
            pp["Enterflag"] = false;
            return pp;
        }

        protected override object DoSelectorSelected(SelectorSelectedEventArgs e)
        {
            // Calls SetGridFreeDomCalc with true before the rows change and with false after them;
            // the false call sits at the end of the method.
            SetGridFreeDomCalc(OwningGrid, true);
            base.DoSelectorSelected(e);
            Carpa.Collections.IHashObject data = OwningGrid.SelectedRowData;

            Galbenia.Windows.Controls.HiddenField fieldRet = e.Form.FindControl("retRecords") as Galbenia.Windows.Controls.HiddenField;
            if (fieldRet != null)
            {
                var retListObj = fieldRet.Value as List<BaseInfo>;
                for (int i = 0; i < retListObj.Count; i++)
                {
                    // As in the other selectors, only the first record reuses the selected row's
                    // object.
                    if (data == null || i > 0) data = new Carpa.Collections.HashObject();
                    // Entries must be Ktype for ManagePosition to be read; another BaseInfo
                    // subtype yields null from the as-cast.
                    Ktype ktype = retListObj[i] as Ktype;
                    data["ktypeid"] = ktype.TypeId;
                    data["kusercode"] = ktype.UserCode;
                    data["kfullname"] = ktype.FullName;
                    data["manageposition"] = ktype.ManagePosition;
                    // Unlike the "BS" selectors, later records are always appended with the
                    // single-argument AppendRowData, with no search for empty rows, no trailing
                    // blank row and no reselection.
                    if (i == 0)
                        OwningGrid.ModifySelectedRowData(data);
                    else OwningGrid.AppendRowData(data);
                }
                // Focus moves to the next editable column only when the hidden field was found.
                Galbenia.Windows.Controls.Column col = base.FindNextEditColumn(this.OwningGrid, this.OwningColumn.DataField);
                if (col != null)
                    col.Focus();
            }
            // Reached only after the write-back completes, which ends the SetGridFreeDomCalc block
            // opened at the start.
            SetGridFreeDomCalc(OwningGrid, false);
            return null;
        }
    }

    /// <summary>
    /// 存货多规格
    /// </summary>
    public class BVBTypeColumnSelector : XWColumnBaseSelector
    {
        /// <summary>
        /// Opens the BSelector.gaml page like the other "BS" selectors.
        /// </summary>
        public BVBTypeColumnSelector()
        {
            DefaultSelectorPage = string.Format("{0}/Selector/BSelector.gaml", "Common");
        }
        protected override BasicType RequireBaseInfoType()
        {
            // Reports BasicType.BSType, the same category as BSTypeColumnSelector.
            return BasicType.BSType;
        }

        protected override Carpa.Collections.IHashObject SelectedDatas(SelectorSelectedEventArgs e)
        {
            return (Carpa.Collections.IHashObject)(action as BSelectorAction).Form.FindControl("retRecords");
        }

        protected override Carpa.Collections.IHashObject RequirePageParams()
        {
            Carpa.Collections.IHashObject pp = new Carpa.Collections.HashObject();
            if (OwningGrid.Form.Action is ColumnSelectorPageParams)
                pp = (OwningGrid.Form.Action as ColumnSelectorPageParams).SelectorPageParams(OwningColumn, this.OwningEdit);
            else
                pp = (Carpa.Collections.HashObject)(this.OwningColumn as SelectorColumn).SelectorPageParams;
            // When no options are given, the default list holds SearchIncludGrade instead of being
            // empty.
            pp["SelectOption"] = pp.GetValue<object>("SelectOption") == null ? new List<BaseSelectOption> { BaseSelectOption.SearchIncludGrade } : pp["SelectOption"];
            pp["modeType"] = "BS";
            pp["showTotle"] = pp.GetValue<object>("showTotle") == null ? true : pp["showTotle"];
            // Reads the "BS" key through the non-generic BSelectorAction.LastParentId rather than
            // the generic BaseSelectorAction used by BSTypeColumnSelector.
            pp["ParID"] = CommonClient.Selector.BSelectorAction.LastParentId.ContainsKey("BS") ? CommonClient.Selector.BSelectorAction.LastParentId["BS"] : "00000";
            // Same one-shot Enterflag handling as the other selectors.
            if (!pp.GetValue<bool>("Enterflag", false))
            {
                pp["isFilter"] = false;
                pp["isEnter"] = false;
            }
            pp["Enterflag"] = false;
            return pp;
        }

        protected override object DoSelectorSelected(SelectorSelectedEventArgs e)
        {
            // The write-back below runs between SetGridFreeDomCalc(true) and
            // SetGridFreeDomCalc(false).
            SetGridFreeDomCalc(OwningGrid, true);
            base.DoSelectorSelected(e);
            Carpa.Collections.IHashObject data = OwningGrid.SelectedRowData;

            Galbenia.Windows.Controls.HiddenField fieldRet = e.Form.FindControl("retRecords") as Galbenia.Windows.Controls.HiddenField;
            if (fieldRet != null)
            {
                var retListObj = fieldRet.Value as List<BaseInfo>;
                for (int i = 0; i < retListObj.Count; i++)
                {
                    if (data == null || i > 0) data = new Carpa.Collections.HashObject();
                    // Entries are used as plain BaseInfo, so any subtype works here; only TypeId,
                    // UserCode and FullName are copied.
                    BaseInfo bwtype = retListObj[i];
                    // Fills the bv-prefixed grid fields; other fields of a reused row keep their
                    // values.
                    data["bvtypeid"] = bwtype.TypeId;
                    data["bvbusercode"] = bwtype.UserCode;
                    data["bvbfullname"] = bwtype.FullName;
                    // The first record overwrites the selected row; each later one is appended as
                    // a new row.
                    if (i == 0)
                        OwningGrid.ModifySelectedRowData(data);
                    else OwningGrid.AppendRowData(data);
                }
                // Focus moves to the next editable column after this one, when it exists.
                Galbenia.Windows.Controls.Column col = base.FindNextEditColumn(this.OwningGrid, this.OwningColumn.DataField);
                if (col != null)
                    col.Focus();
            }
            SetGridFreeDomCalc(OwningGrid, false);
            return null;
        }
    }

    /// <summary>
    /// 存货颜色
    /// </summary>
    public class BCBTypeColumnSelector : XWColumnBaseSelector
    {
        /// <summary>
        /// Opens the BSelector.gaml page with the "BC" mode set below.
        /// </summary>
        public BCBTypeColumnSelector()
        {
            DefaultSelectorPage = string.Format("{0}/Selector/BSelector.gaml", "Common");
        }
        protected override BasicType RequireBaseInfoType()
        {
            // Reports BasicType.BCType for this column.
            return BasicType.BCType;
        }

        protected override Carpa.Collections.IHashObject SelectedDatas(SelectorSelectedEventArgs e)
        {
            return (Carpa.Collections.IHashObject)(action as BSelectorAction).Form.FindControl("retRecords");
        }

        protected override Carpa.Collections.IHashObject RequirePageParams()
        {
            Carpa.Collections.IHashObject pp = new Carpa.Collections.HashObject();
            if (OwningGrid.Form.Action is ColumnSelectorPageParams)
                pp = (OwningGrid.Form.Action as ColumnSelectorPageParams).SelectorPageParams(OwningColumn, this.OwningEdit);
            else
                pp = (Carpa.Collections.HashObject)(this.OwningColumn as SelectorColumn).SelectorPageParams;
            // The default option list holds SearchIncludGrade, as in BVBTypeColumnSelector.
            pp["SelectOption"] = pp.GetValue<object>("SelectOption") == null ? new List<BaseSelectOption>() { BaseSelectOption.SearchIncludGrade } : pp["SelectOption"];
            // Mode "BC" is used both for the page and as the LastParentId key.
            pp["modeType"] = "BC";
            pp["showTotle"] = pp.GetValue<object>("showTotle") == null ? true : pp["showTotle"];
            // Looks up the remembered parent under "BC" in BSelectorAction.LastParentId, falling
            // back to "00000".
            pp["ParID"] = CommonClient.Selector.BSelectorAction.LastParentId.ContainsKey("BC") ? CommonClient.Selector.BSelectorAction.LastParentId["BC"] : "00000";
            // Without a true Enterflag, filtering and enter mode are turned off; the flag is
            // cleared afterwards either way.
            if (!pp.GetValue<bool>("Enterflag", false))
            {
                pp["isFilter"] = false;
                pp["isEnter"] = false;
            }
            pp["Enterflag"] = false;
            return pp;
        }

        protected override object DoSelectorSelected(SelectorSelectedEventArgs e)
        {
            // Same SetGridFreeDomCalc bracket as in KTypeColumnSelector and BVBTypeColumnSelector.
            SetGridFreeDomCalc(OwningGrid, true);
            base.DoSelectorSelected(e);
            Carpa.Collections.IHashObject data = OwningGrid.SelectedRowData;

            Galbenia.Windows.Controls.HiddenField fieldRet = e.Form.FindControl("retRecords") as Galbenia.Windows.Controls.HiddenField;
            if (fieldRet != null)
            {
                var retListObj = fieldRet.Value as List<BaseInfo>;
                for (int i = 0; i < retListObj.Count; i++)
                {
                    // A null selected row still gets a fresh object for the first record, so
                    // writing never fails on an empty selection.
                    if (data == null || i > 0) data = new Carpa.Collections.HashObject();
                    BaseInfo bwtype = retListObj[i];
                    // Copies only TypeId, UserCode and FullName into the bc-prefixed grid fields.
                    data["bctypeid"] = bwtype.TypeId;
                    data["bcbusercode"] = bwtype.UserCode;
                    data["bcbfullname"] = bwtype.FullName;
                    // The first record overwrites the selected row and later records are appended,
                    // with no search for empty rows.
                    if (i == 0)
                        OwningGrid.ModifySelectedRowData(data);
                    else OwningGrid.AppendRowData(data);
                }
                // Focus moves to the next editable column after this column's DataField, when one
                // exists.
                Galbenia.Windows.Controls.Column col = base.FindNextEditColumn(this.OwningGrid, this.OwningColumn.DataField);
                if (col != null)
                    col.Focus();
            }
            // Ends the SetGridFreeDomCalc block opened at the start of the method.
            SetGridFreeDomCalc(OwningGrid, false);
            return null;
        }
    }

}
