/*
 * Opens the Custom4 category selector page, with parameters written straight into the edit's
 * SelectorPageParams. It sets modeType "CT4", an empty SelectOption list and a true showTotle when
 * those are absent. It sets the parent id remembered under "CT4" and the filter text taken from
 * the edit only after a change. Choosing a record and moving focus fall to XWBaseSelector.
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
    /// 自定义类别4帮助组件
    /// </summary>
    public class Custom4TypeSelector : XWBaseSelector
    {
        public Custom4TypeSelector()
        {
            DefaultSelectorPage = "{0}/Selector/Custom4Selector.gaml".FormatWith("Common");
        }

        protected override ClientCommonLibrary.Common.BasicType RequireBaseInfoType()
        {
            return ClientCommonLibrary.Common.BasicType.Custom4;
        }

        protected override Carpa.Collections.IHashObject SelectedDatas(Galbenia.Windows.Controls.SelectorSelectedEventArgs e)
        {
            return (IHashObject)(action as CommonClient.Selector.Custom4SelectorAction).Form.FindControl("retRecords");
        }

        protected override Carpa.Collections.HashObject RequirePageParams()
        {
            HashObject requirePageParams = new HashObject();
            // The cast reuses the edit's own table, so earlier keys survive and new ones stay
            // after this call.
            requirePageParams = (HashObject)OwningEdit.SelectorPageParams;
            // A null or missing SelectOption becomes a new empty List<BaseSelectOption>; any
            // existing value is kept.
            requirePageParams["SelectOption"] = OwningEdit.SelectorPageParams.GetValue<object>("SelectOption") == null ? new List<BaseSelectOption>() : OwningEdit.SelectorPageParams["SelectOption"];
            requirePageParams["modeType"] = "CT4";
            requirePageParams["showTotle"] = OwningEdit.SelectorPageParams.GetValue<object>("showTotle") == null ? true : requirePageParams["showTotle"];
            // The parent id comes from the "CT4" entry of LastParentId when present, otherwise
            // "00000".
            requirePageParams["ParID"] = BaseSelectorAction<Custom4SelectorForm, Custom4SelectorServiceProxy>.LastParentId.ContainsKey("CT4") ? BaseSelectorAction<Custom4SelectorForm, Custom4SelectorServiceProxy>.LastParentId["CT4"] : "00000";
            requirePageParams["filterStr"] = (this.OwningEdit.IsTextChanged ? this.OwningEdit.Text : "");
            
            // AutoFocusNext is copied from FEnterPress into the shared table.
            requirePageParams["AutoFocusNext"] = this.FEnterPress;

            return requirePageParams;

        }

    }
}
