/*
 * Prepares the bill-type selector for BasicType.VchTypeBaseInfo through
 * Common/Selector/BillSelector.gaml, reading picks from the "retRecords" control on the
 * BillSelectorAction form. RequirePageParams writes mode "VCH", the stored parent id, the filter
 * text and fixed filter flags into the edit's own SelectorPageParams.
 */
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonServer.Selector.Proxy;

namespace CommonClient.Selector
{
    /// <summary>
    /// 单据类型选择器
    /// </summary>
    public class VchTypeSelector : XWBaseSelector
    {
        public VchTypeSelector()
        {
            DefaultSelectorPage = string.Format("{0}/Selector/BillSelector.gaml", "Common");
        }

        protected override BasicType RequireBaseInfoType()
        {
            return BasicType.VchTypeBaseInfo;
        }

        protected override IHashObject SelectedDatas(SelectorSelectedEventArgs e)
        {
            return (IHashObject)(action as BillSelectorAction).Form.FindControl("retRecords");
        }

        protected override HashObject RequirePageParams()
        {
            HashObject pageParams = new HashObject();

            // 选择器传入参数
            pageParams = (HashObject)this.OwningEdit.SelectorPageParams;
            //SelectOption 
            pageParams["SelectOption"] = this.OwningEdit.SelectorPageParams.GetValue<object>("SelectOption") == null ? new System.Collections.Generic.List<BaseSelectOption>() : this.OwningEdit.SelectorPageParams["SelectOption"];
            // ParentId
            pageParams["modeType"] = "VCH";
            // Reuses the parent id last stored under "VCH", or "00000" when none is stored.
            pageParams["ParID"] = BaseSelectorAction<BillSelectorForm, BillSelectorServiceProxy>.LastParentId.ContainsKey("VCH") ? BaseSelectorAction<BillSelectorForm, BillSelectorServiceProxy>.LastParentId["VCH"] : "00000";
            // Filter
            pageParams["filterStr"] = this.OwningEdit.IsTextChanged ? this.OwningEdit.Text : "";
            // isFilter and isEnter are set to false on every call, overriding anything the caller
            // set, even though filterStr above is still filled from changed text.
            pageParams["isFilter"] = false;
            pageParams["isEnter"] = false;
            pageParams["AutoFocusNext"] = this.FEnterPress;
            return pageParams;
        }
    }
}
