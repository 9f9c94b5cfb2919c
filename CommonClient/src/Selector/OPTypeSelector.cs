/*
 * Sets up the organization selector. The constructor names the selection page, and
 * RequirePageParams prepares the edit's own parameter table before the page opens. Afterwards,
 * SelectedDatas reads the page's retRecords control through the action. The starting folder is
 * looked up under key "OP" in the static LastParentId table, falling back to "00000".
 */
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonServer.Selector.Proxy;

namespace CommonClient.Selector
{
    /// <summary>
    /// 机构选择器
    /// </summary>
    public class OPTypeSelector : XWBaseSelector
    {
        /// <summary>
        /// Organization page; the action must be an OSelectorAction for SelectedDatas to work.
        /// </summary>
        public OPTypeSelector()
        {
            DefaultSelectorPage = string.Format("{0}/Selector/OSelector.gaml", "Common");
        }

        protected override BasicType RequireBaseInfoType()
        {
            return BasicType.Organization;
        }

        protected override IHashObject SelectedDatas(SelectorSelectedEventArgs e)
        {
            return (IHashObject)(action as OSelectorAction).Form.FindControl("retRecords");
        }

        protected override HashObject RequirePageParams()
        {
            // Immediately replaced by the edit's own table, so each key set below stays on the
            // edit for the next open.
            HashObject pageParams = new HashObject();

            // 选择器传入参数
            pageParams = (HashObject)this.OwningEdit.SelectorPageParams;
            //SelectOption 
            pageParams["SelectOption"] = this.OwningEdit.SelectorPageParams.GetValue<object>("SelectOption") == null ? new System.Collections.Generic.List<BaseSelectOption>() : this.OwningEdit.SelectorPageParams["SelectOption"];
            // ParentId
            pageParams["modeType"] = "E";
            //默认
            pageParams["ParID"] = BaseSelectorAction<OSelectorForm, OSelectorServiceProxy>.LastParentId.ContainsKey("OP") ? BaseSelectorAction<OSelectorForm, OSelectorServiceProxy>.LastParentId["OP"] : "00000";
            // Filter
            pageParams["filterStr"] = this.OwningEdit.IsTextChanged ? this.OwningEdit.Text : "";

            // Saves the Enter-press state at open time with the other parameters.
            pageParams["AutoFocusNext"] = this.FEnterPress;

            return pageParams;
        }
    }
}
