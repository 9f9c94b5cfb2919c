/*
 * Opens the Custom1 selector page for a grid column and copies the chosen base records into the
 * grid. RequirePageParams takes its parameters from the form's action or from the column, fills
 * defaults and marks the mode "CT1". DoSelectorSelected writes the first record into the selected
 * row, appends a new row for each further record and focuses the next editable column. All of
 * these row edits happen between the two SetGridFreeDomCalc calls.
 */
using System;
using System.Collections.Generic;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using CommonServer.Selector.Proxy;

namespace CommonClient.Selector
{
    public class Custom1TypeColumnSelector : XWColumnBaseSelector
    {
        public Custom1TypeColumnSelector()
        {
            // The format produces "Common/Selector/Custom1Selector.gaml".
            this.DefaultSelectorPage = string.Format("{0}/Selector/Custom1Selector.gaml", "Common");
        }

        protected override BasicType RequireBaseInfoType()
        {
            return BasicType.Custom1;
        }

        protected override IHashObject SelectedDatas(SelectorSelectedEventArgs e)
        {
            return (IHashObject)((action as BSelectorAction).Form.FindControl("retRecords"));
        }

        protected override IHashObject RequirePageParams()
        {
            IHashObject evtArgs = new HashObject();
            // The action's ColumnSelectorPageParams implementation wins over the column's own
            // SelectorPageParams.
            if (this.OwningGrid.Form.Action is ClientCommonLibrary.Common.ColumnSelectorPageParams)
                evtArgs = (this.OwningGrid.Form.Action as ColumnSelectorPageParams).SelectorPageParams(this.OwningColumn, this.OwningEdit);
            else evtArgs = (HashObject)((this.OwningColumn as SelectorColumn).SelectorPageParams);
            // A missing SelectOption defaults to an empty list, and a missing showTotle defaults
            // to true.
            evtArgs["SelectOption"] = evtArgs.GetValue<object>("SelectOption") == null ? new List<BaseSelectOption>() { }: evtArgs["SelectOption"];
            evtArgs["modeType"] = "CT1";
            evtArgs["showTotle"] = (evtArgs.GetValue<object>("showTotle") == null ? true : evtArgs["showTotle"]);
            // The parent id is remembered per mode key in a static dictionary; "00000" is used
            // when "CT1" has no entry.
            evtArgs["ParID"] = BaseSelectorAction<Custom1SelectorForm, Custom1SelectorServiceProxy>.LastParentId.ContainsKey("CT1") ? BaseSelectorAction<Custom1SelectorForm, Custom1SelectorServiceProxy>.LastParentId["CT1"] : "00000";
            // isFilter and isEnter are reset unless Enterflag arrived as true, and Enterflag is
            // then cleared for any later reuse of the same object.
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
            // Turned off again just before the return, whether or not any records were found.
            this.SetGridFreeDomCalc(this.OwningGrid, true);
            base.DoSelectorSelected(e);

            IHashObject rowData = this.OwningGrid.SelectedRowData;
            HiddenField retRecords = e.Form.FindControl("retRecords") as HiddenField;
            if (retRecords != null)
            {
                List<BaseInfo> infos = retRecords.Value as List<BaseInfo>;
                for (int i = 0; i < infos.Count; i++)
                {
                    // Record 0 fills the selected row, or a new HashObject if no row is selected.
                    // Records 1 and up always get fresh objects, which are appended as new rows.
                    if (rowData == null || i > 0) rowData = new HashObject();
                    BaseInfo info = infos[i];
                    // Type id and user code go into the "ftypeid" and "ct1" fields; the pinyin
                    // name and comment go into fields under the "ftypeid_" prefix.
                    rowData["ftypeid"] = info.TypeId;
                    rowData["ct1usercode"] = info.UserCode;
                    rowData["ct1fullname"] = info.FullName;
                    rowData["ftypeid_fnamepy"] = info.NamePy;
                    rowData["ftypeid_fcomment"] = info.Comment;
                    if (i == 0)
                        this.OwningGrid.ModifySelectedRowData(rowData);
                    else this.OwningGrid.AppendRowData(rowData);
                }
                // Skipped when retRecords is absent, so the focus does not move.
                Column nextColumn = FindNextEditColumn(this.OwningGrid, this.OwningColumn.DataField);
                if (nextColumn != null) nextColumn.Focus();
            }
            this.SetGridFreeDomCalc(this.OwningGrid, false);
            return null;
        }
    }
}
