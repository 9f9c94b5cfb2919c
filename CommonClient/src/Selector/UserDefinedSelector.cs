/*
 * Lets an edit pick a user-defined field value from the UserDefinedSet page. RequirePageParams
 * passes the edit's current text as filter through the edit's own SelectorPageParams.
 * DoSelectorSelected copies the "userdefined" entry of the chosen record into the edit and sets
 * focus from the AutoFocusNext flag stored there.
 */
using System.Windows.Controls;
using CommonServer.Selector.Proxy;
using ClientCommonLibrary.Common;
using System.ServiceModel;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Grasp.IndustryTrade.Controls.CMControls;

namespace CommonClient.Selector
{
    /// <summary>
    /// 用户自定义字段帮助
    /// </summary>
    public class UserDefinedSelector : XWBaseSelector
    {

        public UserDefinedSelector()
        {
            DefaultSelectorPage = "{0}/Selector/UserDefinedSet.gaml".FormatWith("Common");
        }

        protected override ClientCommonLibrary.Common.BasicType RequireBaseInfoType()
        {
            // Reports Custom2 as its base-info type, the same value Custom2TypeSelector returns.
            return ClientCommonLibrary.Common.BasicType.Custom2;
        }
        protected override Carpa.Collections.IHashObject SelectedDatas(Galbenia.Windows.Controls.SelectorSelectedEventArgs e)
        {
            HiddenField hiddenField = (HiddenField)(action as CommonClient.Selector.BSelectorAction).Form.FindControl("retRecords");
            // Returns the hidden field's value, or null when retRecords is missing; action must be
            // a BSelectorAction.
            return hiddenField != null ? (IHashObject)hiddenField.Value : null;

        }

        protected override Carpa.Collections.HashObject RequirePageParams()
        {
            HashObject requirePageParams = new HashObject();
            // The cast keeps the edit's own table, so these keys persist and are read back in
            // DoSelectorSelected.
            requirePageParams = (HashObject)OwningEdit.SelectorPageParams;

            // Unlike the category selectors, the text is sent whether or not the user changed it.
            requirePageParams["filterStr"] = this.OwningEdit.Text;
            requirePageParams["IsSelect"] = true;

            requirePageParams["AutoFocusNext"] = this.FEnterPress;

            return requirePageParams;
        }

        protected override object DoSelectorSelected(Galbenia.Windows.Controls.SelectorSelectedEventArgs e)
        {
            HiddenField hiddenField = (HiddenField)e.Form.FindControl("retRecords");
            if (hiddenField != null)
            {
                // The same "userdefined" string goes into Value and Text.
                this.OwningEdit.Value = ((IHashObject)hiddenField.Value).GetValue<string>("userdefined");
                this.OwningEdit.Text = ((IHashObject)hiddenField.Value).GetValue<string>("userdefined");
            }

            var varOwningEditpageParams = (HashObject)this.OwningEdit.SelectorPageParams;
            // When AutoFocusNext is true, a CMXWSelectorEdit decides through FocusNextControl and
            // other edits through e.Tag; otherwise focus stays.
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

            // Returns the hidden field, or null when none was found.
            return hiddenField;
        }
    }
}
