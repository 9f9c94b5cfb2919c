/*
 * Opens the Custom2 selector page for a grid column and writes the chosen base records into the
 * grid. RequirePageParams builds the page's parameters under mode "CT2" and fills defaults for any
 * missing keys. After a pick, DoSelectorSelected updates the selected row with the first record,
 * appends one row for each further record and moves focus to the next editable column. The last
 * parent id is shared through a static dictionary on BaseSelectorAction.
 */
using System;
using System.Collections.Generic;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using CommonServer.Selector.Proxy;

namespace CommonClient.Selector
{
    public class Custom2TypeColumnSelector : XWColumnBaseSelector
    {
        public Custom2TypeColumnSelector()
        {
            // The format produces "Common/Selector/Custom2Selector.gaml".
            this.DefaultSelectorPage = string.Format("{0}/Selector/Custom2Selector.gaml", "Common");
        }

        protected override BasicType RequireBaseInfoType()
        {
            return BasicType.Custom2;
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
            // SelectOption defaults to an empty list, and showTotle defaults to true; values
            // already present are kept.
            evtArgs["SelectOption"] = evtArgs.GetValue<object>("SelectOption") == null ? new List<BaseSelectOption>() { }: evtArgs["SelectOption"];
            evtArgs["modeType"] = "CT2";
            evtArgs["showTotle"] = (evtArgs.GetValue<object>("showTotle") == null ? true : evtArgs["showTotle"]);
            // "00000" is the fallback parent id when no entry for "CT2" has been recorded.
            evtArgs["ParID"] = BaseSelectorAction<Custom2SelectorForm, Custom2SelectorServiceProxy>.LastParentId.ContainsKey("CT2") ? BaseSelectorAction<Custom2SelectorForm, Custom2SelectorServiceProxy>.LastParentId["CT2"] : "00000";
            // Enterflag controls this reset. A false or absent flag clears isFilter and isEnter,
            // and the flag itself is then written back as false.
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
            // Paired with the false call at the end, so the row changes below happen inside this
            // bracket.
            this.SetGridFreeDomCalc(this.OwningGrid, true);
            base.DoSelectorSelected(e);

            IHashObject rowData = this.OwningGrid.SelectedRowData;
            HiddenField retRecords = e.Form.FindControl("retRecords") as HiddenField;
            if (retRecords != null)
            {
                List<BaseInfo> infos = retRecords.Value as List<BaseInfo>;
                for (int i = 0; i < infos.Count; i++)
                {
                    // The selected row is reused only for record 0. For example, two records give
                    // one updated row and one appended row.
                    if (rowData == null || i > 0) rowData = new HashObject();
                    BaseInfo info = infos[i];
                    // The pinyin name and comment are stored under keys with the "stypeid_"
                    // prefix.
                    rowData["stypeid"] = info.TypeId;
                    rowData["ct2usercode"] = info.UserCode;
                    rowData["ct2fullname"] = info.FullName;
                    rowData["stypeid_snamepy"] = info.NamePy;
                    rowData["stypeid_scomment"] = info.Comment;
                    if (i == 0)
                        this.OwningGrid.ModifySelectedRowData(rowData);
                    else this.OwningGrid.AppendRowData(rowData);
                }
                // Finds the edit column that follows the owning column's DataField; does nothing
                // if there is none.
                Column nextColumn = FindNextEditColumn(this.OwningGrid, this.OwningColumn.DataField);
                if (nextColumn != null) nextColumn.Focus();
            }
            this.SetGridFreeDomCalc(this.OwningGrid, false);
            return null;
        }
    }
}
