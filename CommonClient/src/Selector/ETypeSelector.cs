/*
 * Sets up the employee selector. The constructor names the selection page, and RequirePageParams
 * fills the edit's own parameter table before the page opens. SelectedDatas then reads the page's
 * retRecords control back through the action. The starting folder is the one stored under key "E"
 * in the static LastParentId table, or "00000" when none is stored.
 */
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonServer.Selector.Proxy;

namespace CommonClient.Selector
{
    /// <summary>
    /// 员工选择器
    /// </summary>
    public class ETypeSelector : XWBaseSelector
    {
        /// <summary>
        /// Employee page; the action must be an ESelectorAction for SelectedDatas to work.
        /// </summary>
        public ETypeSelector()
        {
            DefaultSelectorPage = string.Format("{0}/Selector/ESelector.gaml", "Common");
        }

        protected override BasicType RequireBaseInfoType()
        {
            return BasicType.Employee;
        }

        protected override IHashObject SelectedDatas(SelectorSelectedEventArgs e)
        {
            return (IHashObject)(action as ESelectorAction).Form.FindControl("retRecords");
        }

        /// <summary>
        /// Mutates the edit's SelectorPageParams in place; the fresh HashObject above is discarded.
        /// </summary>
        protected override HashObject RequirePageParams()
        {
            // The fresh table is replaced at once by the edit's, so every key set below stays on
            // the edit for later opens.
            HashObject pageParams = new HashObject();

            // 选择器传入参数
            pageParams = (HashObject)this.OwningEdit.SelectorPageParams;
            //SelectOption 
            pageParams["SelectOption"] = this.OwningEdit.SelectorPageParams.GetValue<object>("SelectOption") == null ? new System.Collections.Generic.List<BaseSelectOption>() : this.OwningEdit.SelectorPageParams["SelectOption"];
            // ParentId
            pageParams["modeType"] = "E";
            //默认
            pageParams["ParID"] = BaseSelectorAction<ESelectorForm, ESelectorServiceProxy>.LastParentId.ContainsKey("E") ? BaseSelectorAction<ESelectorForm, ESelectorServiceProxy>.LastParentId["E"] : "00000";
            // Filter
            pageParams["filterStr"] = this.OwningEdit.IsTextChanged ? this.OwningEdit.Text : "";

            // Records the FEnterPress state at open time alongside the other page parameters.
            pageParams["AutoFocusNext"] = this.FEnterPress;

            return pageParams;
        }
    }
}
