/*
 * Wires a selector edit for BasicType.Account records to the Common/Selector/ASelector.gaml page.
 * Before the page opens, RequirePageParams fills the edit's own parameter object; after a pick,
 * DoSelectorSelected copies the first returned record back into the edit. Because
 * RequirePageParams writes AutoFocusNext into the same object that DoSelectorSelected later reads,
 * the focus decision after a pick depends on the parameters having been prepared first.
 */
using System;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonServer.Selector.Proxy;

namespace CommonClient.Selector
{
    /// <summary>
    /// 核算项目选择器
    /// </summary>
    public class ATypeSelector : XWBaseSelector
    {
        public ATypeSelector()
        {
            DefaultSelectorPage = string.Format("{0}/Selector/ASelector.gaml", "Common");
        }

        protected override BasicType RequireBaseInfoType()
        {
            return BasicType.Account;
        }

        protected override IHashObject SelectedDatas(SelectorSelectedEventArgs e)
        {
            // Reads the result from the "retRecords" control on the form of the base class's
            // action field, which is expected to be an ASelectorAction here.
            return (IHashObject)(action as ASelectorAction).Form.FindControl("retRecords");
        }

        protected override HashObject RequirePageParams()
        {
            // pageParams ends up as the edit's own SelectorPageParams object, so every key written
            // below changes the edit's parameters and is still there when DoSelectorSelected reads
            // them.
            HashObject pageParams = new HashObject();

            // 选择器传入参数
            pageParams = (HashObject)this.OwningEdit.SelectorPageParams;
            //SelectOption 
            pageParams["SelectOption"] = this.OwningEdit.SelectorPageParams.GetValue<object>("SelectOption") == null ? new System.Collections.Generic.List<BaseSelectOption>() : this.OwningEdit.SelectorPageParams["SelectOption"];
            // ParentId
            pageParams["modeType"] = "A";
            // Filter
            if (!this.OwningEdit.IsSelectOnly)
                pageParams["filterStr"] = this.OwningEdit.IsTextChanged ? this.OwningEdit.Text : "";
            // EnterEffct counts as true when absent, and only an explicit false turns off both
            // isFilter and isEnter; otherwise the caller's values stay. Above, filterStr is left
            // alone for select-only edits and otherwise holds the text only if it changed, so
            // unchanged text gives an empty filter.
            if (!pageParams.GetValue<bool>("EnterEffct", true))
            {
                pageParams["isFilter"] = false;
                pageParams["isEnter"] = false;
            }
            // FEnterPress is stored here so DoSelectorSelected can decide whether focus moves on
            // after a pick.
            pageParams["AutoFocusNext"] = this.FEnterPress;
            return pageParams;
        }

        protected override object DoSelectorSelected(SelectorSelectedEventArgs e)
        {
            HiddenField retEdit = (HiddenField)e.Form.FindControl("retRecords");

            if (retEdit != null)
            {
                // OnlyShowUsercode is tested before ShowUsercode, so if both are true the text
                // shows the user code alone; in every branch Value is the TypeId of the first
                // returned record.
                if (this.OwningEdit.SelectorPageParams.GetValue<bool>("OnlyShowUsercode", false))
                {
                    this.OwningEdit.Value = (((System.Collections.Generic.List<BaseInfo>)retEdit.Value)[0]).TypeId;
                    this.OwningEdit.Text = ((System.Collections.Generic.List<BaseInfo>)retEdit.Value)[0].UserCode;
                }
                else if (this.OwningEdit.SelectorPageParams.GetValue<bool>("ShowUsercode", false))
                {
                    this.OwningEdit.Value = (((System.Collections.Generic.List<BaseInfo>)retEdit.Value)[0]).TypeId;
                    // For a record with UserCode "1001" and FullName "Cash", the text becomes
                    // "1001 Cash".
                    this.OwningEdit.Text = ((System.Collections.Generic.List<BaseInfo>)retEdit.Value)[0].UserCode + " " + ((System.Collections.Generic.List<BaseInfo>)retEdit.Value)[0].FullName;
                }
                else
                {
                    this.OwningEdit.Value = (((System.Collections.Generic.List<BaseInfo>)retEdit.Value)[0]).TypeId;
                    this.OwningEdit.Text = ((System.Collections.Generic.List<BaseInfo>)retEdit.Value)[0].FullName;//得到返回结果的全名后填充到文本框
                }

                // With no owning grid, the chosen text is also written into the form's data under
                // DisplayField when one is set.
                if (this.OwningGrid == null)
                {
                    XWSelectorEdit editDisplay = this.OwningEdit as XWSelectorEdit;
                    if (!String.IsNullOrEmpty(editDisplay.DisplayField))
                        this.OwningEdit.Form.DataController.SetValue(editDisplay.DisplayField, this.OwningEdit.Text);
                }
            }
            HashObject parm = (HashObject)this.OwningEdit.SelectorPageParams;

            // When AutoFocusNext is true, a CMXWSelectorEdit decides through its FocusNextControl
            // and any other edit through the event's Tag converted to a boolean; otherwise focus
            // does not move on.
            if (ClientCommonLibrary.Common.AppUtils.ToBoolean(parm["AutoFocusNext"]))
            {
                if (this.OwningEdit is Grasp.IndustryTrade.Controls.CMControls.CMXWSelectorEdit)
                    e.FocusNext = (this.OwningEdit as Grasp.IndustryTrade.Controls.CMControls.CMXWSelectorEdit).FocusNextControl;
                else
                    e.FocusNext = ClientCommonLibrary.Common.AppUtils.ToBoolean(e.Tag);
            }
            else
                e.FocusNext = false;

            // Returns the retRecords control itself, which is null when the form has no such
            // control.
            return retEdit;
        }
    }
}
