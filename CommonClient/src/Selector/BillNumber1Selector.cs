/*
 * Plugs a bill-number lookup page into an edit by overriding XWBaseSelector hooks.
 * RequirePageParams fills the edit's own SelectorPageParams before the page opens.
 * DoSelectorSelected then copies the chosen record's "number" back into the edit and decides
 * whether focus moves on. The AutoFocusNext flag written in the first step is read back in the
 * second, so both must work on the same parameter table.
 */
using System.Windows.Controls;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using CommonServer.Selector.Proxy;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Grasp.IndustryTrade.Controls.CMControls;

namespace CommonClient.Selector
{
    public  class BillNumber1Selector : XWBaseSelector
    {
        public BillNumber1Selector()
        {
            // FormatWith fills {0}, so the page path becomes
            // "Common/Selector/BillNumberSelector.gaml".
            DefaultSelectorPage = "{0}/Selector/BillNumberSelector.gaml".FormatWith("Common");
        }

        protected override ClientCommonLibrary.Common.BasicType RequireBaseInfoType()
        {
            return ClientCommonLibrary.Common.BasicType.T;
        }

        protected override Carpa.Collections.HashObject RequirePageParams()
        {
            // The cast keeps the edit's own table, so every key below is written into
            // OwningEdit.SelectorPageParams and stays there for later openings.
            HashObject returnValue = (HashObject)OwningEdit.SelectorPageParams;
            returnValue["FilterStr"] = "";//参数字段，根据这个字段名传入组件进行筛选

            returnValue["IsSelect"] = true;
            
            returnValue["AutoFocusNext"] = this.FEnterPress; 

            return returnValue;
        }

        protected override Carpa.Collections.IHashObject SelectedDatas(Galbenia.Windows.Controls.SelectorSelectedEventArgs e)
        {
            HiddenField hiddenField = (HiddenField)(action as CommonClient.Selector.BSelectorAction).Form.FindControl("retRecords");
            // Requires action to be a BSelectorAction; yields the hidden field's value, or null
            // when the form has no retRecords control.
            return hiddenField != null ? (IHashObject)hiddenField.Value : null;
        }

        protected override object DoSelectorSelected(Galbenia.Windows.Controls.SelectorSelectedEventArgs e)
        {
            HiddenField hiddenField = (HiddenField)e.Form.FindControl("retRecords");
            if (hiddenField != null)
            {               
                // The same "number" string goes into both Value and Text.
                this.OwningEdit.Value = ((IHashObject)hiddenField.Value).GetValue<string>("number");
                this.OwningEdit.Text = ((IHashObject)hiddenField.Value).GetValue<string>("number");
            }
            var varOwningEditpageParams = (HashObject)this.OwningEdit.SelectorPageParams;
            // AutoFocusNext was stored from FEnterPress in RequirePageParams. When it is true, a
            // CMXWSelectorEdit decides through FocusNextControl and any other edit through e.Tag
            // passed to AppUtils.ToBoolean.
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

            // Returns the hidden field itself, or null, in which case the edit's value and text
            // are left as they were.
            return hiddenField;
        }
    }
}
