/*
 * Prepares the selector for BasicType.MoneyBaseInfo records by opening
 * Common/Selector/MSelector.gaml and reading picks from the "retRecords" control on the
 * MSelectorAction form. RequirePageParams fills the edit's own SelectorPageParams in place with
 * mode "M", defaults and the filter text.
 */
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonServer.Selector.Proxy;

namespace CommonClient.Selector
{
    public class MTypeSelector : XWBaseSelector
    {
        public MTypeSelector()
        {
            DefaultSelectorPage = string.Format("{0}/Selector/MSelector.gaml", "Common");
        }

        protected override BasicType RequireBaseInfoType()
        {
            return BasicType.MoneyBaseInfo;
        }

        protected override IHashObject SelectedDatas(SelectorSelectedEventArgs e)
        {
            return (IHashObject)(action as MSelectorAction).Form.FindControl("retRecords");
        }

        protected override HashObject RequirePageParams()
        {
            HashObject pageParams = new HashObject();

            // 选择器传入参数
            pageParams = (HashObject)this.OwningEdit.SelectorPageParams;
            //SelectOption 
            pageParams["SelectOption"] = this.OwningEdit.SelectorPageParams.GetValue<object>("SelectOption") == null ? new System.Collections.Generic.List<BaseSelectOption>() : this.OwningEdit.SelectorPageParams["SelectOption"];
            // ParentId
            pageParams["modeType"] = "M";
            // A missing or null showTotle becomes true; an existing value, even false, is kept.
            pageParams["showTotle"] = this.OwningEdit.SelectorPageParams.GetValue<object>("showTotle") == null ? true : pageParams["showTotle"];
            // The start parent is the id last stored under "M", defaulting to "00000". filterStr
            // is the edit text only if IsTextChanged, otherwise empty.
            pageParams["ParID"] = BaseSelectorAction<MSelectorForm, MSelectorServiceProxy>.LastParentId.ContainsKey("M") ? BaseSelectorAction<MSelectorForm, MSelectorServiceProxy>.LastParentId["M"] : "00000";
            // Filter
            pageParams["filterStr"] = this.OwningEdit.IsTextChanged ? this.OwningEdit.Text : "";

            pageParams["AutoFocusNext"] = this.FEnterPress;

            return pageParams;
        }
    }
}
