/*
 * Opens the summary list page for a grid column and writes each chosen record's FullName into the
 * grid's "summary" field. RequirePageParams builds the page's parameters under the mode "JTC" and
 * also sets BaseMode and cMode. DoSelectorSelected fills the selected row from the first record,
 * appends a row for each later one and then moves focus to the next editable column.
 */
using System;
using System.Collections.Generic;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using CommonServer.Selector.Proxy;
namespace CommonClient.Selector
{
    public class SummaryColumnSelector : XWColumnBaseSelector
    {
        public SummaryColumnSelector()
        {
            // The format produces "Common/Selector/SummaryList.gaml".
            this.DefaultSelectorPage = string.Format("{0}/Selector/SummaryList.gaml", "Common");
        }

        protected override BasicType RequireBaseInfoType()
        {
            // Reports the Custom1 base type, even though the page and mode key differ from
            // Custom1TypeColumnSelector.
            return BasicType.Custom1;
        }

        protected override IHashObject SelectedDatas(SelectorSelectedEventArgs e)
        {
            return (IHashObject)((action as BSelectorAction).Form.FindControl("retRecords"));
        }

        protected override IHashObject RequirePageParams()
        {
            IHashObject evtArgs = new HashObject();
            // Parameters come from the form's action when it implements ColumnSelectorPageParams,
            // and otherwise from the SelectorColumn.
            if (this.OwningGrid.Form.Action is ClientCommonLibrary.Common.ColumnSelectorPageParams)
                evtArgs = (this.OwningGrid.Form.Action as ColumnSelectorPageParams).SelectorPageParams(this.OwningColumn, this.OwningEdit);
            else evtArgs = (HashObject)((this.OwningColumn as SelectorColumn).SelectorPageParams);
            // SelectOption defaults to a list holding mulitity, and showTotle defaults to true.
            evtArgs["SelectOption"] = evtArgs.GetValue<object>("SelectOption") == null ? new List<BaseSelectOption>() { BaseSelectOption.mulitity } : evtArgs["SelectOption"];
            evtArgs["modeType"] = "JTC";
            evtArgs["showTotle"] = (evtArgs.GetValue<object>("showTotle") == null ? true : evtArgs["showTotle"]);
            // The parent id is looked up under "JTC" through the ESelectorForm variant of
            // BaseSelectorAction, with "00000" when absent.
            evtArgs["ParID"] = BaseSelectorAction<ESelectorForm, ESelectorServiceProxy>.LastParentId.ContainsKey("JTC") ? BaseSelectorAction<ESelectorForm, ESelectorServiceProxy>.LastParentId["JTC"] : "00000";

            // BaseMode and cMode are always overwritten. Enterflag, isFilter and isEnter are left
            // exactly as they were received.
            evtArgs["BaseMode"] = "JTC";
            evtArgs["cMode"] = "B";

            return evtArgs;
        }

        protected override object DoSelectorSelected(SelectorSelectedEventArgs e)
        {
            // Turned off again before returning.
            this.SetGridFreeDomCalc(this.OwningGrid, true);
            base.DoSelectorSelected(e);

            IHashObject rowData = this.OwningGrid.SelectedRowData;
            HiddenField retRecords = e.Form.FindControl("retRecords") as HiddenField;
            if (retRecords != null)
            {
                List<BaseInfo> infos = retRecords.Value as List<BaseInfo>;
                for (int i = 0; i < infos.Count; i++)
                {
                    // For example, picking three entries writes the first into the selected row
                    // and appends two rows, each holding only "summary".
                    if (rowData == null || i > 0) rowData = new HashObject();
                    BaseInfo info = infos[i];
                    rowData["summary"] = info.FullName;
                    if (i == 0)
                        this.OwningGrid.ModifySelectedRowData(rowData);
                    else this.OwningGrid.AppendRowData(rowData);
                }
                // Skipped when retRecords is missing; if no next edit column exists, focus stays
                // put.
                Column nextColumn = FindNextEditColumn(this.OwningGrid, this.OwningColumn.DataField);
                if (nextColumn != null) nextColumn.Focus();
            }
            this.SetGridFreeDomCalc(this.OwningGrid, false);
            return null;
        }
    }
}
