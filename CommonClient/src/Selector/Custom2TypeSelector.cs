/*
 * Opens the Custom2 category selector page and prepares its parameters inside the edit's own
 * SelectorPageParams. It fills defaults for SelectOption and showTotle, a fixed modeType of "CT2",
 * the parent id last remembered under "CT2" and the typed filter text. Picking a record and moving
 * focus are not overridden here, so XWBaseSelector handles them.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonServer.Selector.Proxy;
using Carpa.Collections;
using Galbenia.Windows.Controls.Extensions;
using Grasp.IndustryTrade.Controls.CMControls;

namespace CommonClient.Selector
{
    /// <summary>
    /// 自定义类别2帮助组件
    /// </summary>
    public class Custom2TypeSelector : XWBaseSelector
    {
        public Custom2TypeSelector()
        {
            DefaultSelectorPage = "{0}/Selector/Custom2Selector.gaml".FormatWith("Common");
        }

        protected override ClientCommonLibrary.Common.BasicType RequireBaseInfoType()
        {
            return ClientCommonLibrary.Common.BasicType.Custom2;
        }

        protected override Carpa.Collections.IHashObject SelectedDatas(Galbenia.Windows.Controls.SelectorSelectedEventArgs e)
        {
            return (IHashObject)(action as CommonClient.Selector.Custom2SelectorAction).Form.FindControl("retRecords");
        }

        protected override Carpa.Collections.HashObject RequirePageParams()
        {
            HashObject requirePageParams = new HashObject();
            // The cast keeps the edit's table, so the writes below change
            // OwningEdit.SelectorPageParams in place and keys a caller already set, such as
            // SelectOption, are kept.
            requirePageParams = (HashObject)OwningEdit.SelectorPageParams;
            requirePageParams["SelectOption"] = OwningEdit.SelectorPageParams.GetValue<object>("SelectOption") == null ? new List<BaseSelectOption>() : OwningEdit.SelectorPageParams["SelectOption"];
            requirePageParams["modeType"] = "CT2";
            // showTotle becomes true only when missing or null; an existing false stays false.
            requirePageParams["showTotle"] = OwningEdit.SelectorPageParams.GetValue<object>("showTotle") == null ? true : requirePageParams["showTotle"];
            // Uses the parent id last stored under "CT2" in the static LastParentId, or "00000"
            // when there is none.
            requirePageParams["ParID"] = BaseSelectorAction<Custom2SelectorForm, Custom2SelectorServiceProxy>.LastParentId.ContainsKey("CT2") ? BaseSelectorAction<Custom2SelectorForm, Custom2SelectorServiceProxy>.LastParentId["CT2"] : "00000";
            // Typed text is passed as filter only after the user changed it; otherwise filterStr
            // is empty.
            requirePageParams["filterStr"] = (this.OwningEdit.IsTextChanged ? this.OwningEdit.Text : "");
            
            requirePageParams["AutoFocusNext"] = this.FEnterPress;

            return requirePageParams;
           
        }
 
    }
}
