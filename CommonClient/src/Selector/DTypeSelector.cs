/*
 * Opens the department selector page with parameters held in the edit's own SelectorPageParams. It
 * sets modeType "D" and defaults SelectOption to an empty list and showTotle to true. It takes the
 * parent id last stored under "D" in LastParentId and uses the edit's text as filter only when the
 * text changed. Selection handling and focus are left to XWBaseSelector.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonServer.Selector.Proxy;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Controls.Extensions;
using Grasp.IndustryTrade.Controls.CMControls;

namespace CommonClient.Selector
{
    /// <summary>
    /// 部门帮助组件
    /// </summary>
    public class DTypeSelector : XWBaseSelector
    {
        public DTypeSelector()
        {
            DefaultSelectorPage = "{0}/Selector/DSelector.gaml".FormatWith("Common");
        }

        protected override ClientCommonLibrary.Common.BasicType RequireBaseInfoType()
        {
            return ClientCommonLibrary.Common.BasicType.D;
        }

        protected override Carpa.Collections.IHashObject SelectedDatas(Galbenia.Windows.Controls.SelectorSelectedEventArgs e)
        {
            return (IHashObject)(action as CommonClient.Selector.DSelectorAction).Form.FindControl("retRecords");
        }

        protected override Carpa.Collections.HashObject RequirePageParams()
        {
            HashObject requirePageParams = new HashObject();
            // The cast keeps the edit's table, so these writes persist on
            // OwningEdit.SelectorPageParams.
            requirePageParams = (HashObject)OwningEdit.SelectorPageParams;
            requirePageParams["SelectOption"] = OwningEdit.SelectorPageParams.GetValue<object>("SelectOption") == null ? new List<BaseSelectOption>() : OwningEdit.SelectorPageParams["SelectOption"];
            requirePageParams["modeType"] = "D";
            requirePageParams["showTotle"] = OwningEdit.SelectorPageParams.GetValue<object>("showTotle") == null ? true : requirePageParams["showTotle"];
            // Missing "D" entry means the page starts at parent "00000".
            requirePageParams["ParID"] = BaseSelectorAction<DSelectorForm, DSelectorServiceProxy>.LastParentId.ContainsKey("D") ? BaseSelectorAction<DSelectorForm, DSelectorServiceProxy>.LastParentId["D"] : "00000";
            // Only changed text filters the list; otherwise filterStr is empty.
            requirePageParams["filterStr"] = (this.OwningEdit.IsTextChanged ? this.OwningEdit.Text : "");
            // FEnterPress is stored as AutoFocusNext for later focus decisions.
            requirePageParams["AutoFocusNext"] = this.FEnterPress;

            return requirePageParams;

        }

    }    

}
