/*
 * Opens the Custom3 category selector page, writing its parameters into the edit's own
 * SelectorPageParams. It sets modeType "CT3" and defaults SelectOption to an empty list and
 * showTotle to true. It takes the parent id remembered under "CT3" and uses the edit's text as
 * filter only if it changed. Record selection and focus handling are inherited from
 * XWBaseSelector.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonServer.Selector.Proxy;
using Carpa.Collections;
using Galbenia.Windows.Controls.Extensions;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;


namespace CommonClient.Selector
{
    /// <summary>
    /// 自定义类别3帮助组件
    /// </summary>
    public class Custom3TypeSelector : XWBaseSelector
    {
        public Custom3TypeSelector()
        {
            DefaultSelectorPage = "{0}/Selector/Custom3Selector.gaml".FormatWith("Common");
        }

        protected override ClientCommonLibrary.Common.BasicType RequireBaseInfoType()
        {
            return ClientCommonLibrary.Common.BasicType.Custom3;
        }

        protected override Carpa.Collections.IHashObject SelectedDatas(Galbenia.Windows.Controls.SelectorSelectedEventArgs e)
        {
            return (IHashObject)(action as CommonClient.Selector.Custom3SelectorAction).Form.FindControl("retRecords");
        }

        protected override Carpa.Collections.HashObject RequirePageParams()
        {
            HashObject requirePageParams = new HashObject();
            // Working on the edit's own table means values set here persist for the next opening
            // of the same edit.
            requirePageParams = (HashObject)OwningEdit.SelectorPageParams;
            requirePageParams["SelectOption"] = OwningEdit.SelectorPageParams.GetValue<object>("SelectOption") == null ? new List<BaseSelectOption>() : OwningEdit.SelectorPageParams["SelectOption"];
            requirePageParams["modeType"] = "CT3";
            // Keeps a caller's showTotle; only a missing or null entry becomes true.
            requirePageParams["showTotle"] = OwningEdit.SelectorPageParams.GetValue<object>("showTotle") == null ? true : requirePageParams["showTotle"];
            // Reads the last parent id under key "CT3", falling back to "00000".
            requirePageParams["ParID"] = BaseSelectorAction<Custom3SelectorForm, Custom3SelectorServiceProxy>.LastParentId.ContainsKey("CT3") ? BaseSelectorAction<Custom3SelectorForm, Custom3SelectorServiceProxy>.LastParentId["CT3"] : "00000";
            // Unchanged text gives an empty filter, so the page opens unfiltered unless the user
            // typed.
            requirePageParams["filterStr"] = (this.OwningEdit.IsTextChanged ? this.OwningEdit.Text : "");
            
            requirePageParams["AutoFocusNext"] = this.FEnterPress;

            return requirePageParams;
        }

    }
}
