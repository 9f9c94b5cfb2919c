/*
 * A grid-column selector opens the JSelector page for JTYPE records and copies each picked
 * record's id, user code and full name into grid rows. Before the page opens, RequirePageParams
 * fills in defaults, mode "J" and the last parent id remembered for that mode. After a pick,
 * DoSelectorSelected reads the List<BaseInfo> stored in the page's retRecords hidden field. It
 * overwrites the selected row with the first record and appends one new row for each further
 * record. Finally, it focuses the next editable column.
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
	/// 国家/地区选择器
	/// </summary>
	public class JTypeColumnSelector  : XWColumnBaseSelector
	{
		/// <summary>
		/// 国家/地区选择器
		/// </summary>
        public JTypeColumnSelector()
            : base()
        {
            DefaultSelectorPage = string.Format("{0}/Selector/JSelector.gaml", "Common");
		}

        /// <summary>
        /// 选择器要求的基础数据类型
        /// </summary>
        /// <returns>选择器要求的基础数据类型</returns>
        protected override BasicType RequireBaseInfoType()
        {
            return BasicType.JTYPE;
        }

        /// <summary>
        /// 获取选择器页面中选择的基础数据
        /// </summary>
        /// <param name="e">选择器选择数据后的事件参数</param>
        /// <returns>选择器页面中选择的基础数据</returns>
        protected override IHashObject SelectedDatas(SelectorSelectedEventArgs e)
        {
            // Here the control is read from the event's form rather than from the action field.
            return e.Form.FindControl("retRecords") as IHashObject;
        }

        protected override IHashObject RequirePageParams()
        {
            IHashObject pageParams = new HashObject();
            // The parameters come from a form action that implements ColumnSelectorPageParams.
            // Otherwise the column must be a SelectorColumn holding a HashObject.
            if (OwningGrid.Form.Action is ColumnSelectorPageParams)
                pageParams = ((ColumnSelectorPageParams)OwningGrid.Form.Action).SelectorPageParams(OwningColumn, OwningEdit);
            else
                pageParams = (HashObject)((SelectorColumn)OwningColumn).SelectorPageParams;
            // A null SelectOption defaults to a list holding only BaseSelectOption.Self.
            pageParams["SelectOption"] = pageParams.GetValue<object>("SelectOption") == null ?
                new List<BaseSelectOption> { BaseSelectOption.Self } : pageParams["SelectOption"];
            pageParams["modeType"] = "J";
            pageParams["showTotle"] = pageParams.GetValue<object>("showTotle") == null ? true : pageParams["showTotle"];
            // The starting parent comes from LastParentId of the JSelectorForm action type, under
            // key "J". "00000" is used when no entry exists.
            pageParams["ParID"] = BaseSelectorAction<JSelectorForm, CommonServer.Selector.Proxy.JSelectorServiceProxy>.LastParentId.ContainsKey("J") ? BaseSelectorAction<JSelectorForm, CommonServer.Selector.Proxy.JSelectorServiceProxy>.LastParentId["J"] : "00000";
            // A missing or false Enterflag turns isFilter and isEnter off. Enterflag is then
            // cleared in the returned parameters.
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
            // SetGridFreeDomCalc is set to true here and to false at the end, around all row
            // edits.
            SetGridFreeDomCalc(OwningGrid, true);
            base.DoSelectorSelected(e);
            IHashObject row = OwningGrid.SelectedRowData;
            HiddenField hdlSelectorDatas = e.Form.FindControl("retRecords") as HiddenField;
            if (hdlSelectorDatas != null)
            {
                List<BaseInfo> infos = (List<BaseInfo>)hdlSelectorDatas.Value;
                for (int i = 0; i < infos.Count; i ++)
                {
                    // The selected row object is reused only for the first record; each later
                    // record gets a new HashObject. For example, two picks give one updated row
                    // and one appended row.
                    if (row == null || i > 0) row = new HashObject();
                    // Items are used as plain BaseInfo, so no subtype cast is involved.
                    BaseInfo selected = infos[i];
                    row["jtypeid"] = selected.TypeId;
                    row["jusercode"] = selected.UserCode;
                    row["jfullname"] = selected.FullName;
                    if (i == 0) OwningGrid.ModifySelectedRowData(row);
                    else OwningGrid.AppendRowData(row);
                }
                // This runs even for an empty list; if no following editable column is found,
                // focus does not move.
                Column nextCol = FindNextEditColumn(OwningGrid, ((Column)OwningColumn).DataField);
                if (nextCol != null) nextCol.Focus();
            }
            SetGridFreeDomCalc(OwningGrid, false);
            return null;
        }
	}
}
