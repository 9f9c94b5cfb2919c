/*
 * Opens the goods selector page (GP) and prepares its parameters in the edit's own
 * SelectorPageParams. It sets modeType "GP" and defaults SelectOption to an empty list and
 * showTotle to true. It takes the parent id remembered under "GP" and passes the edit's text as
 * filter only after a change. Selection and focus behaviour come from XWBaseSelector.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using CommonServer.Selector.Proxy;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Grasp.IndustryTrade.Controls.CMControls;


namespace CommonClient.Selector
{
    /// <summary>
    /// 商品+属性-商品求和帮助组件
    /// </summary>
    public class GPTypeSelector : XWBaseSelector
    {
        public GPTypeSelector()
        {
            DefaultSelectorPage = "{0}/Selector/GPSelector.gaml".FormatWith("Common");
        }

        protected override ClientCommonLibrary.Common.BasicType RequireBaseInfoType()
        {
            return ClientCommonLibrary.Common.BasicType.GP;
        }

        protected override Carpa.Collections.IHashObject SelectedDatas(Galbenia.Windows.Controls.SelectorSelectedEventArgs e)
        {
            return (IHashObject)(action as GPSelectorAction).Form.FindControl("retRecords");
        }

        protected override Carpa.Collections.HashObject RequirePageParams()
        {
            HashObject requirePageParams = new HashObject();
            // Writes go into the edit's table itself, so they remain for the next opening.
            requirePageParams = (HashObject)OwningEdit.SelectorPageParams;
            requirePageParams["SelectOption"] = OwningEdit.SelectorPageParams.GetValue<object>("SelectOption") == null ? new List<BaseSelectOption>() : OwningEdit.SelectorPageParams["SelectOption"];
            requirePageParams["modeType"] = "GP";
            // An existing showTotle is kept; null or missing becomes true.
            requirePageParams["showTotle"] = OwningEdit.SelectorPageParams.GetValue<object>("showTotle") == null ? true : requirePageParams["showTotle"];
            // Last parent id under "GP", or "00000" when none was stored.
            requirePageParams["ParID"] = BaseSelectorAction<GPSelectorForm, GPSelectorServiceProxy>.LastParentId.ContainsKey("GP") ? BaseSelectorAction<GPSelectorForm, GPSelectorServiceProxy>.LastParentId["GP"] : "00000";
            // Unchanged text leaves filterStr empty.
            requirePageParams["filterStr"] = (this.OwningEdit.IsTextChanged ? this.OwningEdit.Text : "");

            requirePageParams["AutoFocusNext"] = this.FEnterPress;
            
            return requirePageParams;
        }

    }

}
