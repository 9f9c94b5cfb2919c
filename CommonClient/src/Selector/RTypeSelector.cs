/*
 * Prepares the selector for BasicType.Area1BaseInfo records through
 * Common/Selector/RSelector.gaml, reading picks from the "retRecords" control on the
 * RSelectorAction form. RequirePageParams writes its keys into the edit's own SelectorPageParams,
 * so they stay set on the edit afterward.
 */
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonServer.Selector.Proxy;

namespace CommonClient.Selector
{
    public class RTypeSelector : XWBaseSelector
    {
        public RTypeSelector()
        {
            DefaultSelectorPage = string.Format("{0}/Selector/RSelector.gaml", "Common");
        }

        protected override BasicType RequireBaseInfoType()
        {
            return BasicType.Area1BaseInfo;
        }

        protected override IHashObject SelectedDatas(SelectorSelectedEventArgs e)
        {
            return (IHashObject)(action as RSelectorAction).Form.FindControl("retRecords");
        }

        protected override HashObject RequirePageParams()
        {
            HashObject pageParams = new HashObject();

            // 选择器传入参数
            pageParams = (HashObject)this.OwningEdit.SelectorPageParams;
            //SelectOption 
            pageParams["SelectOption"] = this.OwningEdit.SelectorPageParams.GetValue<object>("SelectOption") == null ? new System.Collections.Generic.List<BaseSelectOption>() : this.OwningEdit.SelectorPageParams["SelectOption"];
            // ParentId
            pageParams["modeType"] = "Z";
            // An absent or null showTotle becomes true; a supplied value, even false, is kept.
            pageParams["showTotle"] = this.OwningEdit.SelectorPageParams.GetValue<object>("showTotle") == null ? true : pageParams["showTotle"];
            // The mode is "Z", and the parent id is looked up under the same "Z" key, defaulting
            // to "00000" when nothing has been stored.
            pageParams["ParID"] = BaseSelectorAction<RSelectorForm, RSelectorServiceProxy>.LastParentId.ContainsKey("Z") ? BaseSelectorAction<RSelectorForm, RSelectorServiceProxy>.LastParentId["Z"] : "00000";
            // Filter
            pageParams["filterStr"] = this.OwningEdit.IsTextChanged ? this.OwningEdit.Text : "";

            pageParams["AutoFocusNext"] = this.FEnterPress;

            return pageParams;
        }

    }
}
