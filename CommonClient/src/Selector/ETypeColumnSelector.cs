/*
 * Two grid-column selectors open the shared ESelector page for ETYPE records and write each picked
 * employee back into grid rows. Before the page opens, RequirePageParams builds its parameters
 * from the form action or the column. It fills in defaults and the last parent id remembered for
 * mode "E". After a pick, DoSelectorSelected reads the List<BaseInfo> held by the page's
 * retRecords hidden field. The first record overwrites the selected row, each further record is
 * appended as a new row, and focus then moves to the next editable column. The second class
 * repeats the first but fills the fields ending in 2.
 */
using System;
using System.Windows;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using CommonClient;
using CommonClient.Selector;
using ClientCommonLibrary;
using ClientCommonLibrary.Common;
using System.Collections.Generic;

namespace CommonClient.Selector
{
	/// <summary>
	/// 员工选择器
	/// </summary>
	public class ETypeColumnSelector : XWColumnBaseSelector
	{
		/// <summary>
		/// 员工选择器
		/// </summary>
		public ETypeColumnSelector() : base()
		{
            // Both classes in this file open the same page; the format call yields
            // "Common/Selector/ESelector.gaml".
            DefaultSelectorPage = string.Format("{0}/Selector/ESelector.gaml", "Common");
        }

        /// <summary>
        /// 选择器要求的基础数据类型
        /// </summary>
        /// <returns>选择器要求的基础数据类型</returns>
        protected override BasicType RequireBaseInfoType()
        {
            return BasicType.ETYPE;
        }

        /// <summary>
        /// 获取选择器页面中选择的基础数据
        /// </summary>
        /// <param name="e">选择器选择数据后的事件参数</param>
        /// <returns>选择器页面中选择的基础数据</returns>
        protected override IHashObject SelectedDatas(SelectorSelectedEventArgs e)
        {
            // The action field must be a BSelectorAction, or the as cast gives null and reading
            // Form throws. The control is looked up on that action's form, not on e.Form.
            return (action as BSelectorAction).Form.FindControl("retRecords") as IHashObject;
        }

        /// <summary>
        /// Builds the parameters for the selector page. SelectOption and showTotle set by the
        /// caller are kept. modeType, ParID and Enterflag are overwritten on every call.
        /// </summary>
        protected override IHashObject RequirePageParams()
        {
            IHashObject pageParams = new HashObject();
            // A form action that implements ColumnSelectorPageParams supplies the parameters for
            // this column and edit. Otherwise the column must be a SelectorColumn whose parameters
            // are a HashObject, or the casts throw.
            if (OwningGrid.Form.Action is ColumnSelectorPageParams)
                pageParams = ((ColumnSelectorPageParams)OwningGrid.Form.Action).SelectorPageParams(OwningColumn, OwningEdit);
            else
                pageParams = (HashObject)((SelectorColumn)OwningColumn).SelectorPageParams;
            // A missing or null SelectOption becomes a one-item list holding
            // BaseSelectOption.Self. An existing value, even an empty list, is passed on
            // unchanged.
            pageParams["SelectOption"] = pageParams.GetValue<object>("SelectOption") == null ?
                new List<BaseSelectOption> { BaseSelectOption.Self } : pageParams["SelectOption"];
            pageParams["modeType"] = "E";
            // showTotle defaults to true only when it is absent or null; an explicit false is
            // kept.
            pageParams["showTotle"] = pageParams.GetValue<object>("showTotle") == null ? true : pageParams["showTotle"];
            // ParID comes from the static LastParentId map of the ESelectorForm action type, under
            // key "E". With no entry, "00000" is sent.
            pageParams["ParID"] = BaseSelectorAction<ESelectorForm, CommonServer.Selector.Proxy.ESelectorServiceProxy>.LastParentId.ContainsKey("E") ? BaseSelectorAction<ESelectorForm, CommonServer.Selector.Proxy.ESelectorServiceProxy>.LastParentId["E"] : "00000";
            // When Enterflag is missing or false, isFilter and isEnter are both forced to false.
            // Only a caller that set Enterflag to true keeps its own values for them.
            if (!pageParams.GetValue<bool>("Enterflag", false))
            {
                pageParams["isFilter"] = false;
                pageParams["isEnter"] = false;
            }
            // Enterflag is cleared after it is read. If the same parameter object is reused, the
            // next opening turns isFilter and isEnter off again unless Enterflag is set anew.
            pageParams["Enterflag"] = false;
            return pageParams;
        }

        /// <summary>
        /// Copies the picked employees into grid rows and returns null.
        /// </summary>
        protected override object DoSelectorSelected(SelectorSelectedEventArgs e)
        {
            // SetGridFreeDomCalc is called with true before any row is edited and with false after
            // all edits.
            SetGridFreeDomCalc(OwningGrid, true);
            // The base handling runs first, and its return value is ignored.
            base.DoSelectorSelected(e);
            // The currently selected row is reused for the first record. It may be null when no
            // row is selected.
            IHashObject row = OwningGrid.SelectedRowData;
            HiddenField hdlSelectorDatas = e.Form.FindControl("retRecords") as HiddenField;
            // Without the retRecords hidden field, no row changes and focus does not move.
            if (hdlSelectorDatas != null)
            {
                // The field value must be a List<BaseInfo>. Each item is also cast to Employee
                // below, so any other record type throws InvalidCastException.
                List<BaseInfo> infos = (List<BaseInfo>)hdlSelectorDatas.Value;
                for (int i = 0; i < infos.Count; i++)
                {
                    // With three picked records, record 0 fills the selected row (or a new object
                    // if none is selected) and replaces it. Records 1 and 2 each get a fresh
                    // HashObject that is appended as a new row.
                    if (row == null || i > 0) row = new HashObject();
                    Employee selected = (Employee)infos[i];
                    // Only these five fields are set; any other fields of the reused selected row
                    // keep their values.
                    row["etypeid"] = selected.TypeId;
                    row["eusercode"] = selected.UserCode;
                    row["efullname"] = selected.FullName;
                    row["tel"] = selected.Tel;
                    row["dfullname"] = selected.Dfullname;
                    if (i == 0) OwningGrid.ModifySelectedRowData(row);
                    else OwningGrid.AppendRowData(row);
                }
                // This step runs even when the list is empty. It looks for the next editable
                // column after this column's DataField and focuses it if one is found.
                Column nextCol = FindNextEditColumn(OwningGrid, ((Column)OwningColumn).DataField);
                if ( nextCol != null) nextCol.Focus();
            }
            SetGridFreeDomCalc(OwningGrid, false);
            return null;
        }
	}

    /// <summary>
    /// 员工选择器
    /// </summary>
    public class EType2ColumnSelector : XWColumnBaseSelector
    {
        /// <summary>
        /// 员工选择器
        /// </summary>
        public EType2ColumnSelector()
            : base()
        {
            // Opens the same page as ETypeColumnSelector; only the row fields written after a pick
            // differ.
            DefaultSelectorPage = string.Format("{0}/Selector/ESelector.gaml", "Common");
        }

        /// <summary>
        /// 选择器要求的基础数据类型
        /// </summary>
        /// <returns>选择器要求的基础数据类型</returns>
        protected override BasicType RequireBaseInfoType()
        {
            return BasicType.ETYPE;
        }

        /// <summary>
        /// 获取选择器页面中选择的基础数据
        /// </summary>
        /// <param name="e">选择器选择数据后的事件参数</param>
        /// <returns>选择器页面中选择的基础数据</returns>
        protected override IHashObject SelectedDatas(SelectorSelectedEventArgs e)
        {
            return (action as BSelectorAction).Form.FindControl("retRecords") as IHashObject;
        }

        /// <summary>
        /// Parameter handling matches ETypeColumnSelector, including the shared "E" entry in
        /// LastParentId.
        /// </summary>
        protected override IHashObject RequirePageParams()
        {
            IHashObject pageParams = new HashObject();
            if (OwningGrid.Form.Action is ColumnSelectorPageParams)
                pageParams = ((ColumnSelectorPageParams)OwningGrid.Form.Action).SelectorPageParams(OwningColumn, OwningEdit);
            else
                pageParams = (HashObject)((SelectorColumn)OwningColumn).SelectorPageParams;
            pageParams["SelectOption"] = pageParams.GetValue<object>("SelectOption") == null ?
                new List<BaseSelectOption> { BaseSelectOption.Self } : pageParams["SelectOption"];
            pageParams["modeType"] = "E";
            pageParams["showTotle"] = pageParams.GetValue<object>("showTotle") == null ? true : pageParams["showTotle"];
            pageParams["ParID"] = BaseSelectorAction<ESelectorForm, CommonServer.Selector.Proxy.ESelectorServiceProxy>.LastParentId.ContainsKey("E") ? BaseSelectorAction<ESelectorForm, CommonServer.Selector.Proxy.ESelectorServiceProxy>.LastParentId["E"] : "00000";
            if (!pageParams.GetValue<bool>("Enterflag", false))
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
            base.DoSelectorSelected(e);
            IHashObject row = OwningGrid.SelectedRowData;
            HiddenField hdlSelectorDatas = e.Form.FindControl("retRecords") as HiddenField;
            if (hdlSelectorDatas != null)
            {
                List<BaseInfo> infos = (List<BaseInfo>)hdlSelectorDatas.Value;
                for (int i = 0; i < infos.Count; i++)
                {
                    if (row == null || i > 0) row = new HashObject();
                    Employee selected = (Employee)infos[i];
                    // The 2-suffixed fields hold a second set of employee values, separate from
                    // the etypeid fields that ETypeColumnSelector writes.
                    row["etypeid2"] = selected.TypeId;
                    row["eusercode2"] = selected.UserCode;
                    row["efullname2"] = selected.FullName;
                    row["tel2"] = selected.Tel;
                    row["dfullname2"] = selected.Dfullname;
                    if (i == 0) OwningGrid.ModifySelectedRowData(row);
                    else OwningGrid.AppendRowData(row);
                }
                Column nextCol = FindNextEditColumn(OwningGrid, ((Column)OwningColumn).DataField);
                if (nextCol != null) nextCol.Focus();
            }
            SetGridFreeDomCalc(OwningGrid, false);
            return null;
        }
    }
}
