/*
 * Grid column selector for TI base info. It opens the TI selector page with parameters built from
 * the owning action or column, then writes the chosen records into the grid. The first record
 * fills the current row and each further record is appended as a new row, with SetGridFreeDomCalc
 * switched on during the update and off afterwards.
 */
#region
using System;
using System.Collections.Generic;
using System.Windows;
using ClientCommonLibrary.Common;
using CommonServer.Selector.Proxy;
using Carpa.Collections;
using Galbenia.Windows.Controls;
#endregion

namespace CommonClient.Selector
{
    public class TITypeColumnSelector : XWColumnBaseSelector
    {
        public TITypeColumnSelector()
        {
            DefaultSelectorPage = string.Format("{0}/Selector/TISelector.gaml", "Common");
        }

        protected override BasicType RequireBaseInfoType()
        {
            return BasicType.TI;
        }

        protected override IHashObject SelectedDatas(SelectorSelectedEventArgs e)
        {
            return ((TISelectorAction) action).Form.FindControl("retRecords") as IHashObject;
        }
        /// <summary>
        /// Parameters come from the owning action when it implements ColumnSelectorPageParams,
        /// otherwise from the column; defaults are filled only where a value is missing.
        /// </summary>
        protected override IHashObject RequirePageParams()
        {
            IHashObject pageParams = new HashObject();
            if (OwningGrid.Form.Action is ColumnSelectorPageParams)
                pageParams = ((ColumnSelectorPageParams)OwningGrid.Form.Action).SelectorPageParams(OwningColumn,OwningEdit);
            else
                pageParams = (HashObject)OwningColumn.SelectorPageParams;
            pageParams["SelectOption"] = pageParams.GetValue<object>("SelectOption") == null
                                          ? new List<BaseSelectOption>()
                                          : pageParams["SelectOption"];
            pageParams["modeType"] = "TI";
            pageParams["showTotle"] = pageParams.GetValue<object>("showTotle") == null
                                          ? true
                                          : pageParams["showTotle"];
            // ParID reuses the last TI parent id that the selector recorded, else the literal
            // "00000".
            pageParams["ParID"] = BaseSelectorAction<TISelectorForm, TISelectorServiceProxy>.LastParentId.ContainsKey("TI")
                                          ? BaseSelectorAction<TISelectorForm, TISelectorServiceProxy>.LastParentId["TI"]
                                          : "00000";
            // Unless Enterflag was set, isFilter and isEnter are forced to false; Enterflag is
            // then cleared, so it affects only this opening.
            if (pageParams.GetValue<bool>("Enterflag",false)==false)
            {
                pageParams["isFilter"] = false;
                pageParams["isEnter"] = false;
            }
            pageParams["Enterflag"] = false;
            return pageParams;
        }
        protected override object DoSelectorSelected(SelectorSelectedEventArgs e)
        {
            SetGridFreeDomCalc(OwningGrid, true);
            base.DoSelectorSelected((SelectorSelectedEventArgs) e);
            IHashObject row = OwningGrid.SelectedRowData;
            var retRecords = (HiddenField) e.Form.FindControl("retRecords");
            if (retRecords != null)
            {
                var records = (List<BaseInfo>) retRecords.Value;
                for (int i = 0; i < records.Count; i++)
                {
                    // Record 0 fills the selected row, or a new one if no row is selected; each
                    // later record gets a new appended row.
                    if (row == null || i > 0) row = new HashObject();
                    BaseInfo selectedRow = records[i];
                    row["titypeid"] = selectedRow.TypeId;
                    row["tiusercode"] = selectedRow.UserCode;
                    row["tifullname"] = selectedRow.FullName;
                    if (i == 0) OwningGrid.ModifySelectedRowData(row);
                    else OwningGrid.AppendRowData(row);
                }
                // Afterwards focus moves to the next editable column after this one, if there is
                // one.
                var column = FindNextEditColumn(OwningGrid, OwningColumn.DataField);
                if (column != null)
                    column.Focus();
            }
            SetGridFreeDomCalc(OwningGrid, false);
            return null;
        }
    }
}
