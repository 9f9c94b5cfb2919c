/*
 * Opens the D selector page for a grid column and copies the chosen records into the grid's "d"
 * fields. RequirePageParams builds the page's parameters under mode "D". Unlike the empty default
 * in sibling selectors, its default SelectOption holds mulitity. DoSelectorSelected overwrites the
 * selected row with the first record, appends a row for each later record and then focuses the
 * next editable column.
 */
using System;
using System.Collections.Generic;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using CommonServer.Selector.Proxy;

namespace CommonClient.Selector
{
    public class DTypeColumnSelector : XWColumnBaseSelector
    {
        public DTypeColumnSelector()
        {
            // The format produces "Common/Selector/DSelector.gaml".
            this.DefaultSelectorPage = string.Format("{0}/Selector/DSelector.gaml", "Common");
        }

        protected override BasicType RequireBaseInfoType()
        {
            return BasicType.D;
        }

        protected override IHashObject SelectedDatas(SelectorSelectedEventArgs e)
        {
            // Reads retRecords from the event's form. The as-cast gives null when that control is
            // not an IHashObject, where a direct cast would throw.
            return e.Form.FindControl("retRecords") as IHashObject;
        }

        protected override IHashObject RequirePageParams()
        {
            IHashObject evtArgs = new HashObject();
            // Parameters supplied by the form's action take precedence over the column's
            // SelectorPageParams.
            if (this.OwningGrid.Form.Action is ClientCommonLibrary.Common.ColumnSelectorPageParams)
                evtArgs = (this.OwningGrid.Form.Action as ColumnSelectorPageParams).SelectorPageParams(this.OwningColumn, this.OwningEdit);
            else evtArgs = (HashObject)((this.OwningColumn as SelectorColumn).SelectorPageParams);
            // With no SelectOption given, the list defaults to a single mulitity entry.
            evtArgs["SelectOption"] = evtArgs.GetValue<object>("SelectOption") == null ? new List<BaseSelectOption>() { BaseSelectOption.mulitity } : evtArgs["SelectOption"];
            evtArgs["modeType"] = "D";
            evtArgs["showTotle"] = (evtArgs.GetValue<object>("showTotle") == null ? true : evtArgs["showTotle"]);
            // Uses the stored parent id for "D", or "00000" if none has been recorded.
            evtArgs["ParID"] = BaseSelectorAction<DSelectorForm, DSelectorServiceProxy>.LastParentId.ContainsKey("D") ? BaseSelectorAction<DSelectorForm, DSelectorServiceProxy>.LastParentId["D"] : "00000";
            // A true Enterflag keeps isFilter and isEnter as they are, and is then cleared on this
            // object.
            if (!evtArgs.GetValue<bool>("Enterflag", false))
            {
                evtArgs["isFilter"] = false;
                evtArgs["isEnter"] = false;
            }
            evtArgs["Enterflag"] = false;
            return evtArgs;
        }

        protected override object DoSelectorSelected(SelectorSelectedEventArgs e)
        {
            // Switched back off once the grid has been updated.
            this.SetGridFreeDomCalc(this.OwningGrid, true);
            base.DoSelectorSelected(e);

            IHashObject rowData = this.OwningGrid.SelectedRowData;
            HiddenField retRecords = e.Form.FindControl("retRecords") as HiddenField;
            if (retRecords != null)
            {
                List<BaseInfo> infos = retRecords.Value as List<BaseInfo>;
                for (int i = 0; i < infos.Count; i++)
                {
                    // Record 0 writes into the selected row's data; each later record gets a fresh
                    // HashObject that is appended as a new row.
                    if (rowData == null || i > 0) rowData = new HashObject();
                    BaseInfo info = infos[i];
                    rowData["dtypeid"] = info.TypeId;
                    rowData["dusercode"] = info.UserCode;
                    rowData["dfullname"] = info.FullName;
                    rowData["dnamepy"] = info.NamePy;
                    rowData["dcomment"] = info.Comment;
                    if (i == 0)
                        this.OwningGrid.ModifySelectedRowData(rowData);
                    else this.OwningGrid.AppendRowData(rowData);
                }
                // Only reached when retRecords exists; with no following edit column, focus stays
                // where it is.
                Column nextColumn = FindNextEditColumn(this.OwningGrid, this.OwningColumn.DataField);
                if (nextColumn != null) nextColumn.Focus();
            }
            this.SetGridFreeDomCalc(this.OwningGrid, false);
            return null;
        }
    }
}
