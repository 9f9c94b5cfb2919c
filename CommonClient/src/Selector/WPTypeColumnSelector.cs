/*
 * Offers two work-procedure column selectors that share the WPSelector page, modeType "GX" and the
 * parent id remembered under "GX". WPTypeColumnSelector treats each pick as a GXtype and fills the
 * gx columns along with the linked w, gz and f columns. WPTypeColumnSelector2 writes only the
 * separate gxtypeid2, gxusercode2 and gxfullname2 fields, so a row can hold a second procedure.
 * Both work in the same way: they build the page parameters, then on confirmation modify the
 * selected row with pick 0 and append a row for each further pick.
 */
using System;
using System.Collections.Generic;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using ClientCommonLibrary.Common;

namespace CommonClient.Selector
{
    //工序
    public class WPTypeColumnSelector : XWColumnBaseSelector
    {
        public WPTypeColumnSelector()
        {
            this.DefaultSelectorPage = string.Format("{0}/Selector/WPSelector.gaml", "Common");
        }
        protected override BasicType RequireBaseInfoType()
        {
            return BasicType.WorkProcedure;
        }
        protected override Carpa.Collections.IHashObject SelectedDatas(SelectorSelectedEventArgs e)
        {
            // The result field is found on the form of the inherited action, which must be a
            // WPSelectorAction.
            WPSelectorForm form = (action as WPSelectorAction).Form;
            return (IHashObject)form.FindControl("retRecords");
        }
        protected override IHashObject RequirePageParams()
        {
            IHashObject pageParams = new HashObject();
            if (this.OwningGrid.Form.Action is ColumnSelectorPageParams)
                pageParams = (this.OwningGrid.Form.Action as ColumnSelectorPageParams).SelectorPageParams(this.OwningColumn, this.OwningEdit);
            else
                pageParams = (this.OwningColumn as SelectorColumn).SelectorPageParams;
            // If no options are supplied, both AllValue and DefaultValue are offered, unlike the
            // single-option default of the F and working-group selectors.
            pageParams["SelectOption"] = pageParams.GetValue<object>("SelectOption") == null ? new List<BaseSelectOption>() { BaseSelectOption.AllValue, BaseSelectOption.DefaultValue } : pageParams["SelectOption"];
            pageParams["modeType"] = "GX";
            // The page opens at the parent id stored under "GX", or at "00000" when nothing is
            // stored.
            pageParams["ParID"] = BaseSelectorAction<WPSelectorForm, CommonServer.Selector.Proxy.WPSelectorServiceProxy>.LastParentId.ContainsKey("GX") ? BaseSelectorAction<WPSelectorForm, CommonServer.Selector.Proxy.WPSelectorServiceProxy>.LastParentId["GX"] : "00000";

            // If Enterflag is missing or false, isFilter and isEnter are turned off. The flag is
            // then always reset.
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
            // This stays on until every picked row has been written and is switched off at the
            // end.
            SetGridFreeDomCalc(this.OwningGrid, true);
            base.DoSelectorSelected(e);
            Carpa.Collections.IHashObject row = this.OwningGrid.SelectedRowData;
            Galbenia.Windows.Controls.HiddenField f = e.Form.FindControl("retRecords") as HiddenField;

            if (f != null)
            {
                List<BaseInfo> infos = f.Value as List<BaseInfo>;
                for (int i = 0; i < infos.Count; i++)
                {
                    if (row == null || i > 0) row = new HashObject();
                    // Each pick is read as a GXtype, because only that type carries the linked w,
                    // gz and f values copied below.
                    GXtype gxInfo = infos[i] as GXtype;

                    row["gxtypeid"] = gxInfo.TypeId;
                    row["gxusercode"] = gxInfo.UserCode;
                    row["gxfullname"] = gxInfo.FullName;
                    // Picking a procedure also fills its w, gz and f columns. The row therefore
                    // shows the related records without separate selections.
                    row["wtypeid"] = gxInfo.WTypeID;
                    row["wusercode"] = gxInfo.WUserCode;
                    row["wfullname"] = gxInfo.WFullName;
                    row["gztypeid"] = gxInfo.GZTypeID;
                    row["gzusercode"] = gxInfo.GZUserCode;
                    row["gzfullname"] = gxInfo.GZFullName;
                    row["ftypeid"] = gxInfo.FTypeID;
                    row["fusercode"] = gxInfo.FUserCode;
                    row["ffullname"] = gxInfo.FFullName;
                    // Example with two picks: the selected row receives all twelve fields of pick
                    // 0, and a new row with the twelve fields of pick 1 is appended.
                    if (i == 0)
                        this.OwningGrid.ModifySelectedRowData(row);
                    else
                        this.OwningGrid.AppendRowData(row);
                }
                // Focus moves to the next editable column after the owning one, if there is one.
                Column column = FindNextEditColumn(this.OwningGrid, this.OwningColumn.DataField);
                if (column != null)
                    column.Focus();
            }
            SetGridFreeDomCalc(this.OwningGrid, false);
            return null;
        }
    }

    //工序2
    public class WPTypeColumnSelector2 : XWColumnBaseSelector
    {
        public WPTypeColumnSelector2()
        {
            this.DefaultSelectorPage = string.Format("{0}/Selector/WPSelector.gaml", "Common");
        }
        protected override BasicType RequireBaseInfoType()
        {
            return BasicType.WorkProcedure;
        }
        protected override Carpa.Collections.IHashObject SelectedDatas(SelectorSelectedEventArgs e)
        {
            // This uses the same WPSelectorAction cast and "retRecords" lookup as the first
            // procedure selector.
            WPSelectorForm form = (action as WPSelectorAction).Form;
            return (IHashObject)form.FindControl("retRecords");
        }
        protected override IHashObject RequirePageParams()
        {
            IHashObject pageParams = new HashObject();
            if (this.OwningGrid.Form.Action is ColumnSelectorPageParams)
                pageParams = (this.OwningGrid.Form.Action as ColumnSelectorPageParams).SelectorPageParams(this.OwningColumn, this.OwningEdit);
            else
                pageParams = (this.OwningColumn as SelectorColumn).SelectorPageParams;
            // The option defaults and the "GX" parent id match the first selector, so both columns
            // open the page at the same remembered position.
            pageParams["SelectOption"] = pageParams.GetValue<object>("SelectOption") == null ? new List<BaseSelectOption>() { BaseSelectOption.AllValue, BaseSelectOption.DefaultValue } : pageParams["SelectOption"];
            pageParams["modeType"] = "GX";
            pageParams["ParID"] = BaseSelectorAction<WPSelectorForm, CommonServer.Selector.Proxy.WPSelectorServiceProxy>.LastParentId.ContainsKey("GX") ? BaseSelectorAction<WPSelectorForm, CommonServer.Selector.Proxy.WPSelectorServiceProxy>.LastParentId["GX"] : "00000";

            // Enterflag is handled in the same way: when it is absent, isFilter and isEnter are
            // forced to false, and the flag is always cleared.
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
            // This is switched on around the row edits below and off again before returning null.
            SetGridFreeDomCalc(this.OwningGrid, true);
            base.DoSelectorSelected(e);
            Carpa.Collections.IHashObject row = this.OwningGrid.SelectedRowData;
            Galbenia.Windows.Controls.HiddenField f = e.Form.FindControl("retRecords") as HiddenField;

            if (f != null)
            {
                List<BaseInfo> infos = f.Value as List<BaseInfo>;
                for (int i = 0; i < infos.Count; i++)
                {
                    if (row == null || i > 0) row = new HashObject();
                    // Only the base fields are read here, so any pick in the list that is a
                    // BaseInfo can be used.
                    BaseInfo gxInfo = infos[i] as BaseInfo;

                    // The values are written to the second set of procedure fields. The gx fields
                    // filled by the first selector and the linked w, gz and f columns are left as
                    // they are.
                    row["gxtypeid2"] = gxInfo.TypeId;
                    row["gxusercode2"] = gxInfo.UserCode;
                    row["gxfullname2"] = gxInfo.FullName;

                    // Pick 0 modifies the selected row, keeping its other fields. Later picks are
                    // appended as rows holding only the three gx…2 fields.
                    if (i == 0)
                        this.OwningGrid.ModifySelectedRowData(row);
                    else
                        this.OwningGrid.AppendRowData(row);
                }
                // After the rows are written, the next editable column after this one gets focus,
                // if it exists.
                Column column = FindNextEditColumn(this.OwningGrid, this.OwningColumn.DataField);
                if (column != null)
                    column.Focus();
            }
            SetGridFreeDomCalc(this.OwningGrid, false);
            return null;
        }
    }
}
