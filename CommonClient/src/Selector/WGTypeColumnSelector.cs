/*
 * Lets a grid column pick BasicType.WorkingGroup records through the WGSelector page and writes
 * them into the gz columns. RequirePageParams sets modeType "GZ" and a starting parent id.
 * DoSelectorSelected copies each confirmed pick from "retRecords" into the grid. The first pick
 * updates the selected row and the others are appended.
 */
using System;
using System.Collections.Generic;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using ClientCommonLibrary.Common;

namespace CommonClient.Selector
{
    /// <summary>
    /// A column selector for working groups. Picks land in gztypeid, gzusercode and gzfullname.
    /// </summary>
    public class WGTypeColumnSelector : XWColumnBaseSelector
    {
        public WGTypeColumnSelector()
        {
            this.DefaultSelectorPage = string.Format("{0}/Selector/WGSelector.gaml", "Common");
        }
        protected override BasicType RequireBaseInfoType()
        {
            return BasicType.WorkingGroup;
        }
        protected override Carpa.Collections.IHashObject SelectedDatas(SelectorSelectedEventArgs e)
        {
            // The inherited action must be a WGSelectorAction for this cast to give a form.
            WGSelectorForm form = (action as WGSelectorAction).Form;
            return (IHashObject)form.FindControl("retRecords");
        }
        protected override IHashObject RequirePageParams()
        {
            IHashObject pageParams = new HashObject();
            if (this.OwningGrid.Form.Action is ColumnSelectorPageParams)
                pageParams = (this.OwningGrid.Form.Action as ColumnSelectorPageParams).SelectorPageParams(this.OwningColumn, this.OwningEdit);
            else
                pageParams = (this.OwningColumn as SelectorColumn).SelectorPageParams;
            // The default option list holds only AllValue, and showTotle is not set here.
            pageParams["SelectOption"] = pageParams.GetValue<object>("SelectOption") == null ? new List<BaseSelectOption>() { BaseSelectOption.AllValue } : pageParams["SelectOption"];
            pageParams["modeType"] = "GZ";
            // The parent id is read from the remembered entry keyed "OP", not "GZ". If that entry
            // is absent, it falls back to "00000".
            pageParams["ParID"] = BaseSelectorAction<WGSelectorForm, CommonServer.Selector.Proxy.WGSelectorServiceProxy>.LastParentId.ContainsKey("OP") ? BaseSelectorAction<WGSelectorForm, CommonServer.Selector.Proxy.WGSelectorServiceProxy>.LastParentId["OP"] : "00000";

            // Without Enterflag for this call, isFilter and isEnter are both set to false. The
            // flag is cleared afterwards.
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
            SetGridFreeDomCalc(this.OwningGrid, true);
            base.DoSelectorSelected(e);
            Carpa.Collections.IHashObject row = this.OwningGrid.SelectedRowData;
            Galbenia.Windows.Controls.HiddenField f = e.Form.FindControl("retRecords") as HiddenField;
            if (f != null)
            {
                List<BaseInfo> infos = f.Value as List<BaseInfo>;
                for (int i = 0; i < infos.Count; i++)
                {
                    // A fresh HashObject is used for every pick after the first. One is also used
                    // for the first pick if no row is selected.
                    if (row == null || i > 0) row = new HashObject();
                    BaseInfo sinfo = infos[i] as BaseInfo;

                    row["gztypeid"] = sinfo.TypeId;
                    row["gzusercode"] = sinfo.UserCode;
                    row["gzfullname"] = sinfo.FullName;
                    if (i == 0)
                        this.OwningGrid.ModifySelectedRowData(row);
                    else
                        this.OwningGrid.AppendRowData(row);
                }
                // Focus moves to the next editable column after this one, even when nothing was
                // picked.
                Column column = FindNextEditColumn(this.OwningGrid, this.OwningColumn.DataField);
                if (column != null)
                    column.Focus();
            }
            SetGridFreeDomCalc(this.OwningGrid, false);
            return null;
        }
    }
}
