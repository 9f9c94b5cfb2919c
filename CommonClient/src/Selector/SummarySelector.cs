/*
 * Lets an edit pick a summary text from the SummaryList page, storing the chosen record's FullName
 * as both value and text. RequirePageParams writes fixed mode keys into the edit's own
 * SelectorPageParams. DoSelectorSelected copies the result back and decides focus from the
 * AutoFocusNext flag set there. DoEnterPress lets an edit that already has text, such as one
 * filled by a scanner, move on without opening the page.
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
    /// <summary>
    /// 摘要帮助组件
    /// </summary>
    public class SummarySelector : XWBaseSelector
    {       

        public SummarySelector() 
        {
            // The page path resolves to "Common/Selector/SummaryList.gaml".
            DefaultSelectorPage = "{0}/Selector/SummaryList.gaml".FormatWith("Common");
        }

        protected override ClientCommonLibrary.Common.BasicType RequireBaseInfoType()
        {
            return ClientCommonLibrary.Common.BasicType.B;
        }

        protected override Carpa.Collections.IHashObject SelectedDatas(Galbenia.Windows.Controls.SelectorSelectedEventArgs e)
        {
            // Requires action to be a BSelectorAction; looks up retRecords on its form.
            return (IHashObject)(action as CommonClient.Selector.BSelectorAction).Form.FindControl("retRecords");
        }

        #region 扫码枪扫码,摘要帮助，不需要查数据
        protected override void DoEnterPress(EnterPressEventArgs e)
        {
            // Base handling runs first. Only a non-empty text then clears the three flags, cancels
            // the default Enter action and moves focus to the next editor; with empty text the
            // base behaviour is all that happens.
            base.DoEnterPress(e);
            if (!string.IsNullOrEmpty(this.OwningEdit.Text))
            {
                this.OwningEdit.SelectorPageParams["isFilter"] = false;//时空的否重新请求数据
                this.OwningEdit.SelectorPageParams["isEnter"] = false;//显示时空的否显示帮助组件，如果摘要被自动赋上值会自动跳转到下一个，这样如果true的时候会将帮助组件调出.
                this.OwningEdit.SelectorPageParams["Enterflag"] = false;
                e.Cancel = true;
                e.FocusNext = true;//focus后移动到下一个編輯器


            }
        }
        #endregion
        protected override Carpa.Collections.HashObject RequirePageParams()
        {
            HashObject requirePageParams = new HashObject();
            // Writes into the edit's own table, so the mode keys stay on
            // OwningEdit.SelectorPageParams.
            requirePageParams = (HashObject)OwningEdit.SelectorPageParams;
            requirePageParams["BaseMode"] = "JTC";
            requirePageParams["cMode"] = "B";
            // filterStr is always emptied, so typed text never filters this page.
            requirePageParams["filterStr"] = "";
            requirePageParams["AutoFocusNext"] = this.FEnterPress;

            return requirePageParams;
 
        }

        protected override object DoSelectorSelected(Galbenia.Windows.Controls.SelectorSelectedEventArgs e)
        {
            HiddenField hiddenField = (HiddenField)e.Form.FindControl("retRecords");
            if (hiddenField != null)
            {
                // FullName of the first record goes into both Value and Text; the list must hold
                // at least one item.
                this.OwningEdit.Value = ((List<BaseInfo>)hiddenField.Value)[0].FullName;
                this.OwningEdit.Text = ((List<BaseInfo>)hiddenField.Value)[0].FullName;
            }

            var varOwningEditpageParams = (HashObject)this.OwningEdit.SelectorPageParams;
            // AutoFocusNext comes from FEnterPress stored in RequirePageParams. When true, a
            // CMXWSelectorEdit uses FocusNextControl and other edits use e.Tag; when false, focus
            // stays.
            if (ClientCommonLibrary.Common.AppUtils.ToBoolean(varOwningEditpageParams["AutoFocusNext"]))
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
            
            // Returns the hidden field, or null, which leaves the edit unchanged.
            return hiddenField;

        }

    }
}
