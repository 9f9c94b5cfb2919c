/*
 * A grid-column selector opens the WSelector page for WTYPE records and writes each picked
 * record's id, user code and full name into grid rows. RequirePageParams takes its parameters from
 * the owning edit rather than the form action or column. It also passes the text typed into the
 * edit as a filter. DoSelectorSelected overwrites the selected row with the first record from the
 * page's retRecords hidden field and appends a row for each further record. It then focuses the
 * next editable column.
 */
using System.Windows;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using CommonClient;
using ClientCommonLibrary;
using ClientCommonLibrary.Common;
using System.Collections.Generic;

namespace CommonClient.Selector
{
	/// <summary>
	/// 往来单位选择器
	/// </summary>
	public class WTypeColumnSelector  : XWColumnBaseSelector
	{
		/// <summary>
		/// 往来单位选择器
		/// </summary>
		public WTypeColumnSelector() : base()
		{
			DefaultSelectorPage = string.Format("{0}/Selector/WSelector.gaml", "Common");
		}

        /// <summary>
        /// 选择器要求的基础数据类型
        /// </summary>
        /// <returns>选择器要求的基础数据类型</returns>
        protected override BasicType RequireBaseInfoType()
        {
            return BasicType.WTYPE;
        }

        /// <summary>
        /// 获取选择器页面中选择的基础数据
        /// </summary>
        /// <param name="e">选择器选择数据后的事件参数</param>
        /// <returns>选择器页面中选择的基础数据</returns>
        protected override IHashObject SelectedDatas(SelectorSelectedEventArgs e)
        {
            // The action field must be a WSelectorAction here, not the BSelectorAction the other
            // selectors use, or reading Form throws.
            return (action as WSelectorAction).Form.FindControl("retRecords") as IHashObject;
        }

        protected override IHashObject RequirePageParams()
        {
            IHashObject pageParams = new HashObject();
            // The owning edit must be a SelectorEdit whose parameters are a HashObject. No form
            // action or column parameters are consulted.
            pageParams = (HashObject)((SelectorEdit)OwningEdit).SelectorPageParams;
            // SelectOption defaults to a list holding BaseSelectOption.Self when the edit's
            // parameters have none.
            pageParams["SelectOption"] = ((SelectorEdit)OwningEdit).SelectorPageParams.GetValue<object>("SelectOption") == null ?
                new List<BaseSelectOption> { BaseSelectOption.Self } : ((SelectorEdit)OwningEdit).SelectorPageParams["SelectOption"];
            pageParams["modeType"] = "W";
            // showTotle defaults to true when the edit's parameters hold no value for it.
            pageParams["showTotle"] = ((SelectorEdit)OwningEdit).SelectorPageParams.GetValue<object>("showTotle") == null ? true : pageParams["showTotle"];
            // ParID is taken from LastParentId of the WSelectorForm action type under key "W", or
            // is "00000".
            pageParams["ParID"] = BaseSelectorAction<WSelectorForm, CommonServer.Selector.Proxy.WSelectorServiceProxy>.LastParentId.ContainsKey("W") ? BaseSelectorAction<WSelectorForm, CommonServer.Selector.Proxy.WSelectorServiceProxy>.LastParentId["W"] : "00000";
            // filterStr is the edit's current text only when IsTextChanged is set. For example,
            // typing a code and then opening the selector passes that code; otherwise an empty
            // string is sent.
            pageParams["filterStr"] = ((SelectorEdit)OwningEdit).IsTextChanged ? OwningEdit.Text : "";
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
            // SetGridFreeDomCalc is true during the base call and all row writes, and false
            // afterwards.
            SetGridFreeDomCalc(OwningGrid, true);
            base.DoSelectorSelected(e);
            IHashObject row = OwningGrid.SelectedRowData;
            HiddenField hdlSelectorDatas = e.Form.FindControl("retRecords") as HiddenField;
            if (hdlSelectorDatas != null)
            {
                List<BaseInfo> infos = (List<BaseInfo>)hdlSelectorDatas.Value;
                for (int i = 0; i < infos.Count; i ++)
                {
                    // Only the first record reuses the selected row; each later record gets a new
                    // HashObject that is appended.
                    if (row == null || i > 0) row = new HashObject();
                    BaseInfo selected = infos[i];
                    row["wtypeid"] = selected.TypeId;
                    row["wusercode"] = selected.UserCode;
                    row["wfullname"] = selected.FullName;
                    if (i == 0) OwningGrid.ModifySelectedRowData(row);
                    else OwningGrid.AppendRowData(row);
                }
                // This runs even for an empty list; focus moves only if a next editable column is
                // found.
                Column nextCol = FindNextEditColumn(OwningGrid, ((Column)OwningColumn).DataField);
                if (nextCol != null) nextCol.Focus();
            }
            SetGridFreeDomCalc(OwningGrid, false);
            return null;
        }
	}
}
