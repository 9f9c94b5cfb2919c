/*
 * Opens a grid column's selector page for base records of type A and writes the picked records
 * back into the grid. RequirePageParams builds the page's parameters and fills in defaults.
 * DoSelectorSelected runs after a pick: it overwrites the selected row with the first record,
 * appends a row for each later record, keeps a blank row at the grid's end and then moves focus
 * on.
 */
using System;
using System.Collections.Generic;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using CommonServer.Selector.Proxy;

namespace CommonClient.Selector
{
    public class ATypeColumnSelector : XWColumnBaseSelector
    {
        public ATypeColumnSelector()
        {
            // The format produces "Common/Selector/ASelector.gaml".
            this.DefaultSelectorPage = string.Format("{0}/Selector/ASelector.gaml", "Common");
        }

        protected override BasicType RequireBaseInfoType()
        {
            return BasicType.A;
        }

        protected override IHashObject SelectedDatas(SelectorSelectedEventArgs e)
        {
            return (IHashObject)((action as BSelectorAction).Form.FindControl("retRecords"));
        }

        protected override IHashObject RequirePageParams()
        {
            IHashObject evtArgs = new HashObject();
            // An action that implements ColumnSelectorPageParams supplies the parameters;
            // otherwise they come from the column, which must be a SelectorColumn.
            if (this.OwningGrid.Form.Action is ClientCommonLibrary.Common.ColumnSelectorPageParams)
                evtArgs = (this.OwningGrid.Form.Action as ColumnSelectorPageParams).SelectorPageParams(this.OwningColumn, this.OwningEdit);
            else evtArgs = (HashObject)((this.OwningColumn as SelectorColumn).SelectorPageParams);
            // An absent SelectOption becomes an empty list; an existing one is kept.
            evtArgs["SelectOption"] = evtArgs.GetValue<object>("SelectOption") == null ? new List<BaseSelectOption>() { }: evtArgs["SelectOption"];
            evtArgs["modeType"] = "A";
            evtArgs["showTotle"] = (evtArgs.GetValue<object>("showTotle") == null ? true : evtArgs["showTotle"]);
            // LastParentId is a static dictionary keyed by mode, and "00000" is used when nothing
            // is stored under "A".
            evtArgs["ParID"] = BaseSelectorAction<BSelectorForm, BSelectorServiceProxy>.LastParentId.ContainsKey("A") ? BaseSelectorAction<BSelectorForm, BSelectorServiceProxy>.LastParentId["A"] : "00000";
            // Unless Enterflag is true, isFilter and isEnter are forced to false.
            if (!evtArgs.GetValue<bool>("Enterflag", false))
            {
                evtArgs["isFilter"] = false;
                evtArgs["isEnter"] = false;
            }
            // The flag is cleared after it is read, so if the same parameter object is used again,
            // the next call sees false.
            evtArgs["Enterflag"] = false;
            return evtArgs;
        }

        protected override object DoSelectorSelected(SelectorSelectedEventArgs e)
        {
            this.SetGridFreeDomCalc(this.OwningGrid, true);
            base.DoSelectorSelected(e);

            IHashObject rowData = this.OwningGrid.SelectedRowData;
            HiddenField retRecords = e.Form.FindControl("retRecords") as HiddenField;
            if (retRecords != null)
            {
                List<BaseInfo> infos = retRecords.Value as List<BaseInfo>;
                for (int i = 0; i < infos.Count; i++)
                {
                    // Only record 0 may reuse the selected row's data. Example: three records
                    // update the selected row once and append two new rows.
                    if (rowData == null || i > 0) rowData = new HashObject();
                    Atype info = infos[i] as Atype;
                    rowData["atypeid"] = info.TypeId;
                    rowData["ausercode"] = info.UserCode;
                    rowData["afullname"] = info.FullName;
                    rowData["anamepy"] = info.NamePy;
                    rowData["acomment"] = info.Comment;
                    rowData["apathname"] = info.PathName;
                    rowData["acheckmtype"] = info.CheckMType;
                    if (i == 0)
                        this.OwningGrid.ModifySelectedRowData(rowData);
                    else this.OwningGrid.AppendRowData(rowData);
                    // Keeps a blank row at the end. With 5 rows and row 4 selected, RowCount
                    // becomes 6 and SelectedRowIndex goes back to 4, the filled row.
                    if (this.OwningGrid.SelectedRowIndex == this.OwningGrid.RowCount - 1)
                    {
                        this.OwningGrid.AppendRowData(null,true);
                        this.OwningGrid.SelectedRowIndex = this.OwningGrid.RowCount - 2;
                    }
                }
                // Runs only when retRecords exists; if no later edit column is found, focus stays
                // where it is.
                Column nextColumn = FindNextEditColumn(this.OwningGrid, this.OwningColumn.DataField);
                if (nextColumn != null) nextColumn.Focus();
            }
            this.SetGridFreeDomCalc(this.OwningGrid, false);
            return null;
        }
    }
}
