/*
 * Prepares the custom-type selector for the Common/Selector/Custom1Selector.gaml page. It reports
 * BasicType.Custom1 and reads results from the "retRecords" control on the Custom1SelectorAction
 * form. RequirePageParams writes its keys into the edit's own SelectorPageParams object, so they
 * stay set on the edit after the call.
 */
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonServer.Selector.Proxy;

namespace CommonClient.Selector
{
    /// <summary>
    /// 自定义类型选择器
    /// </summary>
    public class Custom1TypeSelector : XWBaseSelector
    {
        public Custom1TypeSelector()
        {
            DefaultSelectorPage = string.Format("{0}/Selector/Custom1Selector.gaml", "Common");
        }

        protected override BasicType RequireBaseInfoType()
        {
            return BasicType.Custom1;
        }

        protected override IHashObject SelectedDatas(SelectorSelectedEventArgs e)
        {
            return (IHashObject)(action as Custom1SelectorAction).Form.FindControl("retRecords");
        }

        protected override HashObject RequirePageParams()
        {
            HashObject pageParams = new HashObject();

            // 选择器传入参数
            pageParams = (HashObject)this.OwningEdit.SelectorPageParams;
            //SelectOption 
            pageParams["SelectOption"] = this.OwningEdit.SelectorPageParams.GetValue<object>("SelectOption") == null ? new System.Collections.Generic.List<BaseSelectOption>() : this.OwningEdit.SelectorPageParams["SelectOption"];
            // ParentId
            pageParams["modeType"] = "CT1";
            // showTotle becomes true only when it is absent or null; a value the caller supplied,
            // including false, is kept.
            pageParams["showTotle"] = this.OwningEdit.SelectorPageParams.GetValue<object>("showTotle") == null ? true : pageParams["showTotle"];
            // The page reopens at the parent id last stored under "CT1", or at "00000" if nothing
            // is stored yet. The typed text becomes filterStr only when it changed.
            pageParams["ParID"] = BaseSelectorAction<Custom1SelectorForm, Custom1SelectorServiceProxy>.LastParentId.ContainsKey("CT1") ? BaseSelectorAction<Custom1SelectorForm, Custom1SelectorServiceProxy>.LastParentId["CT1"] : "00000";
            // Filter
            pageParams["filterStr"] = this.OwningEdit.IsTextChanged ? this.OwningEdit.Text : "";
            
            pageParams["AutoFocusNext"] = this.FEnterPress;
            return pageParams;
        }
    }
}
