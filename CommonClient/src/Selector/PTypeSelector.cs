/*
 * Connects an item selector edit to Common/Selector/PSelector.gaml for BasicType.Item.
 * RequirePageParams writes mode "P", the last parent id and the filter text into the edit's own
 * SelectorPageParams. After the page closes, DoSelectorSelected copies the first returned record
 * into the edit's Value, Text and Tag and mirrors the text into the form data. It then chooses
 * whether focus moves on using the AutoFocusNext value saved earlier.
 */
using System;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonServer.Selector.Proxy;
using Grasp.IndustryTrade.Controls.CMControls;

namespace CommonClient.Selector
{
    /// <summary>
    /// 物品选择器
    /// </summary>
    public class PTypeSelector : XWBaseSelector
    {
        public PTypeSelector()
        {
            DefaultSelectorPage = string.Format("{0}/Selector/PSelector.gaml", "Common");
        }

        protected override BasicType RequireBaseInfoType()
        {
            return BasicType.Item;
        }

        protected override IHashObject SelectedDatas(SelectorSelectedEventArgs e)
        {
            return (IHashObject)(action as PSelectorAction).Form.FindControl("retRecords");
        }

        protected override HashObject RequirePageParams()
        {
            HashObject pageParams = new HashObject();

            // 选择器传入参数
            pageParams = (HashObject)this.OwningEdit.SelectorPageParams;
            //SelectOption 
            pageParams["SelectOption"] = this.OwningEdit.SelectorPageParams.GetValue<object>("SelectOption") == null ? new System.Collections.Generic.List<BaseSelectOption>() : this.OwningEdit.SelectorPageParams["SelectOption"];
            // ParentId
            pageParams["modeType"] = "P";
            //默认
            pageParams["ParID"] = BaseSelectorAction<PSelectorForm, PSelectorServiceProxy>.LastParentId.ContainsKey("P") ? BaseSelectorAction<PSelectorForm, PSelectorServiceProxy>.LastParentId["P"] : "00000";
            // Filter
            pageParams["filterStr"] = this.OwningEdit.IsTextChanged ? this.OwningEdit.Text : "";

            // Saved in the edit's parameters so that DoSelectorSelected can read it back after the
            // pick.
            pageParams["AutoFocusNext"] = this.FEnterPress;
            return pageParams;
        }

        protected override object DoSelectorSelected(SelectorSelectedEventArgs e)
        {
            HiddenField retEdit = (HiddenField)e.Form.FindControl("retRecords");

            // The edit is updated only when the control exists and holds at least one record; an
            // empty list leaves Value, Text and Tag as they were.
            if (retEdit != null && ((System.Collections.Generic.List<BaseInfo>)retEdit.Value).Count > 0)
            {
                this.OwningEdit.Value = (((System.Collections.Generic.List<BaseInfo>)retEdit.Value)[0]).TypeId;
                this.OwningEdit.Text = ((System.Collections.Generic.List<BaseInfo>)retEdit.Value)[0].FullName;//得到返回结果的全名后填充到文本框
                // Tag keeps the whole first record, cast to Ptype, alongside the id in Value and
                // the full name in Text.
                this.OwningEdit.Tag = (Ptype)((System.Collections.Generic.List<BaseInfo>)retEdit.Value)[0];
            }

            // This runs even when nothing was picked. With no owning grid and a DisplayField set,
            // the edit's current text is written to the form data either way.
            if (this.OwningGrid == null)
            {
                XWSelectorEdit editDisplay = this.OwningEdit as XWSelectorEdit;
                if (!String.IsNullOrEmpty(editDisplay.DisplayField))
                    this.OwningEdit.Form.DataController.SetValue(editDisplay.DisplayField, this.OwningEdit.Text);
            }

            HashObject parm = (HashObject)this.OwningEdit.SelectorPageParams;

            // Focus moves on only when AutoFocusNext is true: a CMXWSelectorEdit then uses its
            // FocusNextControl, and other edits use e.Tag converted to a boolean.
            if (ClientCommonLibrary.Common.AppUtils.ToBoolean(parm["AutoFocusNext"]))
            {
                if (this.OwningEdit is Grasp.IndustryTrade.Controls.CMControls.CMXWSelectorEdit)
                    e.FocusNext = (this.OwningEdit as Grasp.IndustryTrade.Controls.CMControls.CMXWSelectorEdit).FocusNextControl;
                else
                    e.FocusNext = ClientCommonLibrary.Common.AppUtils.ToBoolean(e.Tag);
            }
            else
                e.FocusNext = false;

            return retEdit;
        }
    }
}
