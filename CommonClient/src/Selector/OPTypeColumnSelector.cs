/*
 * A grid-column selector opens the OSelector page for OPTYPE records. It writes each picked
 * record's id, user code and full name into the etypeid, eusercode and efullname fields of grid
 * rows. RequirePageParams takes the parameters from the form action or the column, sets mode "OP"
 * and reads the last parent id stored under "OP". It adds no showTotle default. DoSelectorSelected
 * overwrites the selected row with the first record, appends a row for each further one, and then
 * focuses the next editable column.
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
	/// 操作员选择器
	/// </summary>
	public class OPTypeColumnSelector : XWColumnBaseSelector
	{
		/// <summary>
		/// 操作员选择器
		/// </summary>
		public OPTypeColumnSelector() : base()
		{
            DefaultSelectorPage = string.Format("{0}/Selector/OSelector.gaml", "Common");
		}

        /// <summary>
        /// 选择器要求的基础数据类型
        /// </summary>
        /// <returns>选择器要求的基础数据类型</returns>
        protected override BasicType RequireBaseInfoType()
        {
            return BasicType.OPTYPE;
        }

        /// <summary>
        /// 获取选择器页面中选择的基础数据
        /// </summary>
        /// <param name="e">选择器选择数据后的事件参数</param>
        /// <returns>选择器页面中选择的基础数据</returns>
        protected override IHashObject SelectedDatas(SelectorSelectedEventArgs e)
        {
            // The action field must be a BSelectorAction, or reading Form throws.
            return (action as BSelectorAction).Form.FindControl("retRecords") as IHashObject;
        }

        protected override IHashObject RequirePageParams()
        {
            IHashObject pageParams = new HashObject();
            // A ColumnSelectorPageParams form action supplies the parameters. Otherwise the column
            // must be a SelectorColumn holding a HashObject.
            if(OwningGrid.Form.Action is ColumnSelectorPageParams)
                pageParams = ((ColumnSelectorPageParams)OwningGrid.Form.Action).SelectorPageParams(OwningColumn, OwningEdit);
            else
                pageParams = (HashObject)((SelectorColumn)OwningColumn).SelectorPageParams;
            pageParams["SelectOption"] = pageParams.GetValue<object>("SelectOption") == null ?
                new List<BaseSelectOption> { BaseSelectOption.Self } : pageParams["SelectOption"];
            // No showTotle default is added here, so the page receives that key only if the caller
            // supplied it.
            pageParams["modeType"] = "OP";
            // The stored parent id is read from the OSelectorForm action type under key "OP", with
            // "00000" as the fallback.
            pageParams["ParID"] = BaseSelectorAction<OSelectorForm, CommonServer.Selector.Proxy.OSelectorServiceProxy>.LastParentId.ContainsKey("OP") ? BaseSelectorAction<OSelectorForm, CommonServer.Selector.Proxy.OSelectorServiceProxy>.LastParentId["OP"] : "00000";
            // Unless Enterflag is true, isFilter and isEnter are forced off. Enterflag is then
            // cleared.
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
                for (int i = 0; i < infos.Count; i ++)
                {
                    // The first record reuses the selected row, if any; each later record goes
                    // into a new, appended HashObject.
                    if (row == null || i > 0) row = new HashObject();
                    BaseInfo selected = infos[i];
                    // These are the same etypeid, eusercode and efullname fields that
                    // ETypeColumnSelector fills. Whichever selector runs last on a row decides
                    // their values.
                    row["etypeid"] = selected.TypeId;
                    row["eusercode"] = selected.UserCode;
                    row["efullname"] = selected.FullName;
                    if (i == 0) OwningGrid.ModifySelectedRowData(row);
                    else OwningGrid.AppendRowData(row);
                }
                // Moves focus to the next editable column after this one, if there is one.
                Column nextCol = FindNextEditColumn(OwningGrid, ((Column)OwningColumn).DataField);
                if(nextCol != null) nextCol.Focus();
            }
            SetGridFreeDomCalc(OwningGrid, false);
            return null;
        }
	}
}
