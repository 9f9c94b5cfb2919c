/*
 * Opens the E selector page for a grid column's ZDE base records and writes the chosen records
 * into the "e" fields of the grid. RequirePageParams sets mode "E" and defaults SelectOption to
 * mulitity; it does not touch Enterflag, isFilter or isEnter. DoSelectorSelected fills the
 * selected row from the first record and appends a row for each further record, all between the
 * two SetGridFreeDomCalc calls, then focuses the next editable column.
 */
using System;
using System.Collections.Generic;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using CommonServer.Selector.Proxy;

namespace CommonClient.Selector
{
    public class ZDETypeColumnSelector : XWColumnBaseSelector
    {
        public ZDETypeColumnSelector()
        {
            // The format produces "Common/Selector/ESelector.gaml".
            this.DefaultSelectorPage = string.Format("{0}/Selector/ESelector.gaml", "Common");
        }

        protected override BasicType RequireBaseInfoType()
        {
            return BasicType.ZDE;
        }

        protected override IHashObject SelectedDatas(SelectorSelectedEventArgs e)
        {
            return (IHashObject)((action as BSelectorAction).Form.FindControl("retRecords"));
        }

        protected override IHashObject RequirePageParams()
        {
            IHashObject evtArgs = new HashObject();
            // An action implementing ColumnSelectorPageParams supplies the parameters; otherwise
            // they come from the column's SelectorPageParams.
            if (this.OwningGrid.Form.Action is ClientCommonLibrary.Common.ColumnSelectorPageParams)
                evtArgs = (this.OwningGrid.Form.Action as ColumnSelectorPageParams).SelectorPageParams(this.OwningColumn, this.OwningEdit);
            else evtArgs = (HashObject)((this.OwningColumn as SelectorColumn).SelectorPageParams);
            // With no SelectOption given, the list defaults to a single mulitity entry; an
            // existing showTotle is kept, and otherwise it becomes true.
            evtArgs["SelectOption"] = evtArgs.GetValue<object>("SelectOption") == null ? new List<BaseSelectOption>() { BaseSelectOption.mulitity } : evtArgs["SelectOption"];
            evtArgs["modeType"] = "E";
            evtArgs["showTotle"] = (evtArgs.GetValue<object>("showTotle") == null ? true : evtArgs["showTotle"]);
            // The parent id comes from the shared static dictionary under "E", and "00000" is used
            // when that key is missing.
            evtArgs["ParID"] = BaseSelectorAction<ESelectorForm, ESelectorServiceProxy>.LastParentId.ContainsKey("E") ? BaseSelectorAction<ESelectorForm, ESelectorServiceProxy>.LastParentId["E"] : "00000";
            return evtArgs;
        }

        protected override object DoSelectorSelected(SelectorSelectedEventArgs e)
        {
            // Paired with the false call at the end of the method.
            this.SetGridFreeDomCalc(this.OwningGrid, true);
            base.DoSelectorSelected(e);

            IHashObject rowData = this.OwningGrid.SelectedRowData;
            HiddenField retRecords = e.Form.FindControl("retRecords") as HiddenField;
            if (retRecords != null)
            {
                List<BaseInfo> infos = retRecords.Value as List<BaseInfo>;
                for (int i = 0; i < infos.Count; i++)
                {
                    // Only the first record reuses the selected row. For example, with two records
                    // the selected row is updated and one row is appended.
                    if (rowData == null || i > 0) rowData = new HashObject();
                    BaseInfo info = infos[i];
                    rowData["etypeid"] = info.TypeId;
                    rowData["eusercode"] = info.UserCode;
                    // Only the type id, user code and full name are copied; the full name goes
                    // into "zd_efullname".
                    rowData["zd_efullname"] = info.FullName;
                    if (i == 0)
                        this.OwningGrid.ModifySelectedRowData(rowData);
                    else this.OwningGrid.AppendRowData(rowData);
                }
                // Runs only when retRecords was found; if there is no next edit column, focus does
                // not move.
                Column nextColumn = FindNextEditColumn(this.OwningGrid, this.OwningColumn.DataField);
                if (nextColumn != null) nextColumn.Focus();
            }
            this.SetGridFreeDomCalc(this.OwningGrid, false);
            return null;
        }
    }
}
