/*
 * Opens the warehouse selector page and prepares its parameters in the edit's own
 * SelectorPageParams. It sets modeType "W" and defaults SelectOption to an empty list and
 * showTotle to true. It takes the parent id remembered under "W" and uses the edit's text as
 * filter only after a change. Selection and focus follow XWBaseSelector.
 */
using System.Collections.Generic;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using CommonServer.Selector.Proxy;
using Grasp.IndustryTrade.Controls.CMControls;

namespace CommonClient.Selector
{
    /// <summary>
    /// 仓库帮助类
    /// </summary>
    public class WTypeSelector : XWBaseSelector
    {
        public WTypeSelector()
        {
            DefaultSelectorPage = "{0}/Selector/WSelector.gaml".FormatWith("Common");
        }
        protected override ClientCommonLibrary.Common.BasicType RequireBaseInfoType()
        {
            return ClientCommonLibrary.Common.BasicType.W;
        }

        protected override Carpa.Collections.IHashObject SelectedDatas(Galbenia.Windows.Controls.SelectorSelectedEventArgs e)
        {
            return (IHashObject)(action as WSelectorAction).Form.FindControl("retRecords");
        }

        protected override Carpa.Collections.HashObject RequirePageParams()
        {
            HashObject requirePageParams = new HashObject();
            // The cast reuses the edit's table, so all writes below persist on it.
            requirePageParams = (HashObject)OwningEdit.SelectorPageParams;
            requirePageParams["SelectOption"] = OwningEdit.SelectorPageParams.GetValue<object>("SelectOption") == null ? new List<BaseSelectOption>() : OwningEdit.SelectorPageParams["SelectOption"];
            requirePageParams["modeType"] = "W";
            // showTotle becomes true only when null or missing.
            requirePageParams["showTotle"] = OwningEdit.SelectorPageParams.GetValue<object>("showTotle") == null ? true : requirePageParams["showTotle"];
            // Last parent id under "W", or "00000" if none.
            requirePageParams["ParID"] = BaseSelectorAction<WSelectorForm, WSelectorServiceProxy>.LastParentId.ContainsKey("W") ? BaseSelectorAction<WSelectorForm, WSelectorServiceProxy>.LastParentId["W"] : "00000";
            // Unchanged text gives an empty filter.
            requirePageParams["filterStr"] = (this.OwningEdit.IsTextChanged ? this.OwningEdit.Text : "");

            requirePageParams["AutoFocusNext"] = this.FEnterPress; 

            return requirePageParams;
        }
    }
}
