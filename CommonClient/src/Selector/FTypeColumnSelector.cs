/*
 * Lets a grid column pick records of BasicType.F through the FSelector page and stores each pick's
 * id, user code and full name in the f columns. RequirePageParams prepares the page.
 * DoSelectorSelected then turns the "retRecords" list into one modified row plus one appended row
 * per extra pick. Unlike the other column selectors, the copied strings are trimmed.
 */
using System;
using System.Collections.Generic;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using ClientCommonLibrary.Common;

namespace CommonClient.Selector
{
    /// <summary>
    /// A column selector for F records. It maps every pick into the ftypeid, fusercode and
    /// ffullname row fields.
    /// </summary>
    public class FTypeColumnSelector
         : XWColumnBaseSelector
    {
        public FTypeColumnSelector()
        {
            this.DefaultSelectorPage = string.Format("{0}/Selector/FSelector.gaml", "Common");
        }
        protected override BasicType RequireBaseInfoType()
        {
            return BasicType.F;
        }
        protected override Carpa.Collections.IHashObject SelectedDatas(SelectorSelectedEventArgs e)
        {
            // This casts the inherited action to FSelectorAction, so it depends on that action
            // type being in use.
            FSelectorForm form = (action as FSelectorAction).Form;
            return (IHashObject)form.FindControl("retRecords");
        }
        protected override IHashObject RequirePageParams()
        {
            IHashObject pageParams = new HashObject();
            if (this.OwningGrid.Form.Action is ColumnSelectorPageParams)
                pageParams = (this.OwningGrid.Form.Action as ColumnSelectorPageParams).SelectorPageParams(this.OwningColumn, this.OwningEdit);
            else
                pageParams = (this.OwningColumn as SelectorColumn).SelectorPageParams;
            // If no options are given, the page opens with only BaseSelectOption.AllValue. Unlike
            // the custom-type selectors, showTotle is not defaulted here.
            pageParams["SelectOption"] = pageParams.GetValue<object>("SelectOption") == null ? new List<BaseSelectOption>() { BaseSelectOption.AllValue } : pageParams["SelectOption"];
            pageParams["modeType"] = "F";
            // The page reopens at the last parent id kept under "F", or "00000" if there is none.
            pageParams["ParID"] = BaseSelectorAction<FSelectorForm, CommonServer.Selector.Proxy.FSelectorServiceProxy>.LastParentId.ContainsKey("F") ? BaseSelectorAction<FSelectorForm, CommonServer.Selector.Proxy.FSelectorServiceProxy>.LastParentId["F"] : "00000";

            // When Enterflag is false or absent, both isFilter and isEnter are forced off. The
            // flag is always reset to false before returning.
            if (!pageParams.GetValue<bool>("Enterflag", false))
            {
                pageParams["isFilter"] = false;
                pageParams["isEnter"] = false;
            }
            pageParams["Enterflag"] = false;

            return pageParams;
        }

        protected override object DoSelectorSelected(Galbenia.Windows.Controls.SelectorSelectedEventArgs e)
        {
            // This is switched on for the duration of the row edits and turned off before
            // returning.
            SetGridFreeDomCalc(this.OwningGrid, true);
            base.DoSelectorSelected(e);
            Carpa.Collections.IHashObject row = this.OwningGrid.SelectedRowData;
            Galbenia.Windows.Controls.HiddenField f = e.Form.FindControl("retRecords") as HiddenField;

            if (f != null)
            {
                List<BaseInfo> infos = f.Value as List<BaseInfo>;
                for (int i = 0; i < infos.Count; i++)
                {
                    // Example with three picks: the first overwrites the f fields of the selected
                    // row, and the next two become new rows holding only those fields.
                    if (row == null || i > 0) row = new HashObject();
                    BaseInfo sinfo = infos[i] as BaseInfo;

                    // Surrounding whitespace is removed from each value before it is stored.
                    row["ftypeid"] = sinfo.TypeId.Trim();
                    row["fusercode"] = sinfo.UserCode.Trim();
                    row["ffullname"] = sinfo.FullName.Trim();
                    if (i == 0)
                        this.OwningGrid.ModifySelectedRowData(row);
                    else
                        this.OwningGrid.AppendRowData(row);
                }
                Column column = FindNextEditColumn(this.OwningGrid, this.OwningColumn.DataField);
                if (column != null)
                    column.Focus();
            }
            SetGridFreeDomCalc(this.OwningGrid, false);
            return null;
        }
    }
}
