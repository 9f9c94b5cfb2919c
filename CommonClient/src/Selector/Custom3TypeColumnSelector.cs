/*
 * Lets a grid column pick records of BasicType.CustomType3 from a selector page and writes the
 * picks back into the grid. RequirePageParams builds the parameters that open the page.
 * DoSelectorSelected runs after the user confirms and reads the picks from the page's "retRecords"
 * field. The first pick fills the current row, and each further pick is appended as a new row.
 */
using System;
using System.Collections.Generic;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using ClientCommonLibrary.Common;

namespace CommonClient.Selector
{
    //自定义字段三
    public class Custom3TypeColumnSelector : XWColumnBaseSelector
    {
        public Custom3TypeColumnSelector()
        {
            this.DefaultSelectorPage = string.Format("{0}/Selector/Custom3Selector.gaml", "Common");
        }

        protected override BasicType RequireBaseInfoType()
        {
            return BasicType.CustomType3;
        }

        protected override Carpa.Collections.IHashObject SelectedDatas(SelectorSelectedEventArgs e)
        {
            // The argument e is not used; the result control is looked up on the form of the
            // inherited action instead.
            BSelectorForm form = (action as BSelectorAction).Form;
            return (IHashObject)form.FindControl("retRecords");
        }

        protected override IHashObject RequirePageParams()
        {
            IHashObject pageParams = new HashObject();
            // If the screen's action implements ColumnSelectorPageParams, it supplies the
            // parameters for this column and editor. Otherwise the column's own SelectorPageParams
            // are used.
            if (this.OwningGrid.Form.Action is ColumnSelectorPageParams)
                pageParams = (this.OwningGrid.Form.Action as ColumnSelectorPageParams).SelectorPageParams(this.OwningColumn, this.OwningEdit);
            else
                pageParams = (this.OwningColumn as SelectorColumn).SelectorPageParams;
            pageParams["SelectOption"] = pageParams.GetValue<object>("SelectOption") == null ? new List<BaseSelectOption>() : pageParams["SelectOption"];
            pageParams["modeType"] = "CT3";
            pageParams["showTotle"] = pageParams.GetValue<object>("showTotle") == null ? true : pageParams["showTotle"];

            // The page reopens at the parent id last remembered under "CT3". If none is stored, it
            // falls back to "00000".
            pageParams["ParID"] = BaseSelectorAction<Custom3SelectorForm, CommonServer.Selector.Proxy.Custom3SelectorServiceProxy>.LastParentId.ContainsKey("CT3") ? BaseSelectorAction<Custom3SelectorForm, CommonServer.Selector.Proxy.Custom3SelectorServiceProxy>.LastParentId["CT3"] : "00000";
            // A missing Enterflag counts as false and turns off both isFilter and isEnter. Once
            // read, the flag is written back as false in the returned parameters.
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
            // This stays switched on while rows are changed below and is switched off just before
            // returning.
            SetGridFreeDomCalc(this.OwningGrid, true);
            base.DoSelectorSelected(e);
            Carpa.Collections.IHashObject row = this.OwningGrid.SelectedRowData;
            HiddenField f = e.Form.FindControl("retRecords") as HiddenField;
            if (f != null)
            {
                List<BaseInfo> infos = f.Value as List<BaseInfo>;
                for (int i = 0; i < infos.Count; i++)
                {
                    // Example with two picks: pick 0 overwrites the ct3 fields of the selected row
                    // and keeps its other columns. Pick 1 goes into a fresh HashObject that holds
                    // only those three fields and is appended.
                    if (row == null || i > 0) row = new HashObject();
                    BaseInfo sinfo = infos[i] as BaseInfo;
                    row["c3typeid"] = sinfo.TypeId;
                    row["ct3usercode"] = sinfo.UserCode;
                    row["ct3fullname"] = sinfo.FullName;
                    if (i == 0)
                        this.OwningGrid.ModifySelectedRowData(row);
                    else
                        this.OwningGrid.AppendRowData(row);
                }
                // This also runs when the list is empty, moving focus to the next editable column
                // after this one.
                Column column = FindNextEditColumn(this.OwningGrid, this.OwningColumn.DataField);
                if (column != null)
                    column.Focus();
            }
            SetGridFreeDomCalc(this.OwningGrid, false);
            return null;
        }
    }
}
