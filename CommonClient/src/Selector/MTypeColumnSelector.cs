/*
 * A grid-column selector opens the MSelector page for MTYPE records and writes each picked record
 * into grid rows. RequirePageParams takes the parameters from the form action or the column. It
 * fills in defaults, mode "M" and the last parent id remembered for "M". DoSelectorSelected reads
 * the List<BaseInfo> from the page's retRecords hidden field and writes id, user code, full name,
 * pinyin name and comment for each record. The first record goes into the selected row and each
 * further record into an appended row. Focus then moves to the next editable column.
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
	/// 往来物流地选择器
	/// </summary>
	public class MTypeColumnSelector  : XWColumnBaseSelector
	{
		/// <summary>
		/// 往来物流地选择器
		/// </summary>
		public MTypeColumnSelector() : base()
		{
			DefaultSelectorPage = string.Format("{0}/Selector/MSelector.gaml", "Common");
        }

        /// <summary>
        /// 选择器要求的基础数据类型
        /// </summary>
        /// <returns>选择器要求的基础数据类型</returns>
        protected override BasicType RequireBaseInfoType()
        {
            return BasicType.MTYPE;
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
            // A ColumnSelectorPageParams form action takes priority over the SelectorColumn's own
            // parameters.
            if (OwningGrid.Form.Action is ColumnSelectorPageParams)
                pageParams = ((ColumnSelectorPageParams)OwningGrid.Form.Action).SelectorPageParams(OwningColumn, OwningEdit);
            else
                pageParams = (HashObject)((SelectorColumn)OwningColumn).SelectorPageParams;
            // A null SelectOption becomes a list with BaseSelectOption.Self; a non-null value is
            // kept as given.
            pageParams["SelectOption"] = pageParams.GetValue<object>("SelectOption") == null ?
                new List<BaseSelectOption> { BaseSelectOption.Self } : pageParams["SelectOption"];
            pageParams["modeType"] = "M";
            // showTotle stays as given unless null, in which case it becomes true.
            pageParams["showTotle"] = pageParams.GetValue<object>("showTotle") == null ? true : pageParams["showTotle"];
            // ParID is read from the static LastParentId of the MSelectorForm action type under
            // key "M", or is "00000" without one.
            pageParams["ParID"] = BaseSelectorAction<MSelectorForm, CommonServer.Selector.Proxy.MSelectorServiceProxy>.LastParentId.ContainsKey("M") ? BaseSelectorAction<MSelectorForm, CommonServer.Selector.Proxy.MSelectorServiceProxy>.LastParentId["M"] : "00000";
            // Unless Enterflag is true, isFilter and isEnter are forced off. Enterflag itself is
            // always reset to false.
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
            // SetGridFreeDomCalc surrounds the base call and all row writes.
            SetGridFreeDomCalc(OwningGrid, true);
            base.DoSelectorSelected(e);
            IHashObject row = OwningGrid.SelectedRowData;
            HiddenField hdlSelectorDatas = e.Form.FindControl("retRecords") as HiddenField;
            if (hdlSelectorDatas != null)
            {
                List<BaseInfo> infos = (List<BaseInfo>)hdlSelectorDatas.Value;
                for (int i = 0; i < infos.Count; i ++)
                {
                    // Only the first record reuses the selected row, when there is one. Every
                    // later record is written to a new HashObject and appended.
                    if (row == null || i > 0) row = new HashObject();
                    BaseInfo selected = infos[i];
                    row["mtypeid"] = selected.TypeId;
                    row["musercode"] = selected.UserCode;
                    row["mfullname"] = selected.FullName;
                    // Besides id, code and name, the pinyin name and comment are copied. Other
                    // fields of the reused row are left unchanged.
                    row["mnamepy"] = selected.NamePy;
                    row["mcomment"] = selected.Comment;
                    if (i == 0) OwningGrid.ModifySelectedRowData(row);
                    else OwningGrid.AppendRowData(row);
                }
                // Focus moves to the next editable column even when nothing was picked.
                Column nextCol = FindNextEditColumn(OwningGrid, ((Column)OwningColumn).DataField);
                if(nextCol != null) nextCol.Focus();
            }
            SetGridFreeDomCalc(OwningGrid, false);
            return null;
        }
	}
}
