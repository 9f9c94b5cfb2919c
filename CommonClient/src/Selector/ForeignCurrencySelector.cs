/*
 * Lets an edit pick a currency from the UseForeignCurrency page. RequirePageParams builds a fresh
 * parameter table and reads only showStandard from the edit's SelectorPageParams.
 * DoSelectorSelected writes the first chosen BaseInfo into the edit and decides whether focus
 * moves on from the AutoFocusNext flag in the edit's own table.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonServer.Selector.Proxy;
using Galbenia.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Controls.Extensions;
using Grasp.IndustryTrade.Controls.CMControls;

namespace CommonClient.Selector
{
    public class ForeignCurrencySelector : XWBaseSelector
    {
        public ForeignCurrencySelector() 
        {
            // The page path resolves to "Common/Selector/UseForeignCurrency.gaml".
            DefaultSelectorPage = "{0}/Selector/UseForeignCurrency.gaml".FormatWith("Common");

        }

        protected override ClientCommonLibrary.Common.BasicType RequireBaseInfoType()
        {
            return ClientCommonLibrary.Common.BasicType.Currency;
        }

        protected override Carpa.Collections.IHashObject SelectedDatas(Galbenia.Windows.Controls.SelectorSelectedEventArgs e)
        {
            // Reads retRecords from the form of the current action without casting the action
            // first.
            return (IHashObject)this.action.Form.FindControl("retRecords");
        }

        protected override Carpa.Collections.HashObject RequirePageParams()
        {
            // A new table is returned, so nothing here is written into
            // OwningEdit.SelectorPageParams.
            HashObject requirePageParams = new HashObject();
            requirePageParams["FilterStr"] = "";//参数字段，根据这个字段名传入组件进行筛选
            requirePageParams["IsSelect"] = true;
            // showStandard is false unless the edit's parameters set it.
            requirePageParams["showStandard"] = OwningEdit.SelectorPageParams.GetValue<bool>("showStandard", false);

            requirePageParams["AutoFocusNext"] = this.FEnterPress;
            
            return requirePageParams;
        }

        protected override object DoSelectorSelected(Galbenia.Windows.Controls.SelectorSelectedEventArgs e)
        {
            HiddenField hiddenField = (HiddenField)e.Form.FindControl("retRecords");

            if (hiddenField != null)
            {
                // Value takes the first record's TypeId while Text takes its FullName; the list
                // must hold at least one item.
                this.OwningEdit.Value = ((List<BaseInfo>)hiddenField.Value)[0].TypeId;
                this.OwningEdit.Text = ((List<BaseInfo>)hiddenField.Value)[0].FullName;
            }

            var varOwningEditpageParams = (HashObject)this.OwningEdit.SelectorPageParams;
            // The flag is read from the edit's own parameters, not from the table built in
            // RequirePageParams. When true, a CMXWSelectorEdit uses FocusNextControl and other
            // edits use e.Tag through AppUtils.ToBoolean.
            if (AppUtils.ToBoolean(varOwningEditpageParams["AutoFocusNext"]))
            {
                if (this.OwningEdit is CMXWSelectorEdit) //客户、供应商帮助:true，业务单据内置表格的帮助:false
                    e.FocusNext = (OwningEdit as CMXWSelectorEdit).FocusNextControl;
                else
                    e.FocusNext = ClientCommonLibrary.Common.AppUtils.ToBoolean(e.Tag);
            }
            else
            {
                e.FocusNext = false;
            }

            return hiddenField;
        }
    }
}
