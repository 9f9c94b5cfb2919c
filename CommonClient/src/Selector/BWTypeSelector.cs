/*
 * Prepares the customer selector for the Common/Selector/BSelector.gaml page. RequireBaseInfoType
 * reports BasicType.Customer, SelectedDatas reads the "retRecords" control from the
 * BSelectorAction form, and RequirePageParams writes the page parameters straight into the edit's
 * own SelectorPageParams object.
 */
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonServer.Selector.Proxy;

namespace CommonClient.Selector
{
    /// <summary>
    /// 往来单位选择器
    /// </summary>
    public class BWTypeSelector : XWBaseSelector
    {
        public BWTypeSelector()
        {
            DefaultSelectorPage = string.Format("{0}/Selector/BSelector.gaml", "Common");
        }

        protected override BasicType RequireBaseInfoType()
        {
            return BasicType.Customer;
        }

        protected override IHashObject SelectedDatas(SelectorSelectedEventArgs e)
        {
            return (IHashObject)(action as BSelectorAction).Form.FindControl("retRecords");
        }

        protected override HashObject RequirePageParams()
        {
            HashObject pageParams = new HashObject();

            // 选择器传入参数
            pageParams = (HashObject)this.OwningEdit.SelectorPageParams;
            //SelectOption 
            pageParams["SelectOption"] = this.OwningEdit.SelectorPageParams.GetValue<object>("SelectOption") == null ? new System.Collections.Generic.List<BaseSelectOption>() : this.OwningEdit.SelectorPageParams["SelectOption"];
            // ParentId
            pageParams["modeType"] = "BW";
            // ClientType is set to 16 on every call, replacing any value the caller supplied.
            // ParID below reuses the parent id last stored under "BW", falling back to "00000"
            // when none is stored.
            pageParams["ClientType"] = 16;
            //默认
            pageParams["ParID"] = BaseSelectorAction<BSelectorForm, BSelectorServiceProxy>.LastParentId.ContainsKey("BW") ? BaseSelectorAction<BSelectorForm, BSelectorServiceProxy>.LastParentId["BW"] : "00000";
            // Filter
            pageParams["filterStr"] = this.OwningEdit.IsTextChanged ? this.OwningEdit.Text : "";

            // filterStr above holds the typed text only when it changed, otherwise an empty
            // string; AutoFocusNext keeps FEnterPress in the edit's parameters.
            pageParams["AutoFocusNext"] = this.FEnterPress;

            return pageParams;
        }

    }
}
