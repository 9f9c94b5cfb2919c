/*
 * Sets up the warehouse selector and applies what it returns. RequirePageParams fills the edit's
 * own SelectorPageParams, including the folder stored under key "K" in the static LastParentId
 * table ("00000" when absent) and the current FEnterPress as AutoFocusNext. When the page returns,
 * DoSelectorSelected copies the first record's TypeId and FullName into the edit and sets Tag.
 * Outside a grid it also mirrors the text into the form's DisplayField. It then decides focus
 * movement from the AutoFocusNext value stored earlier.
 */
using System;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonServer.Selector.Proxy;

namespace CommonClient.Selector
{
    /// <summary>
    /// 仓库选择器
    /// </summary>
    public class KTypeSelector : XWBaseSelector
    {
        public KTypeSelector()
        {
            DefaultSelectorPage = string.Format("{0}/Selector/KSelector.gaml", "Common");
        }

        protected override BasicType RequireBaseInfoType()
        {
            return BasicType.Stock;
        }

        protected override IHashObject SelectedDatas(SelectorSelectedEventArgs e)
        {
            return (IHashObject)(action as KSelectorAction).Form.FindControl("retRecords");
        }

        protected override HashObject RequirePageParams()
        {
            // The new table is replaced at once by the edit's own, so the keys written below
            // persist on the edit across opens.
            HashObject pageParams = new HashObject();

            // 选择器传入参数
            pageParams = (HashObject)this.OwningEdit.SelectorPageParams;
            //SelectOption 
            pageParams["SelectOption"] = this.OwningEdit.SelectorPageParams.GetValue<object>("SelectOption") == null ? new System.Collections.Generic.List<BaseSelectOption>() : this.OwningEdit.SelectorPageParams["SelectOption"];
            // ParentId
            pageParams["modeType"] = "K";
            //默认
            pageParams["ParID"] = BaseSelectorAction<KSelectorForm, KSelectorServiceProxy>.LastParentId.ContainsKey("K") ? BaseSelectorAction<KSelectorForm, KSelectorServiceProxy>.LastParentId["K"] : "00000";

            // Only text the user actually changed becomes the filter; a value set without typing
            // sends an empty string.
            pageParams["filterStr"] = this.OwningEdit.IsTextChanged ? this.OwningEdit.Text : "";

            pageParams["AutoFocusNext"] = this.FEnterPress;

            return pageParams;
        }

        /// <summary>
        /// Unlike PTypeSelector, this indexes element 0 without checking the count, so an empty
        /// list throws.
        /// </summary>
        protected override object DoSelectorSelected(SelectorSelectedEventArgs e)
        {
            HiddenField retEdit = (HiddenField)e.Form.FindControl("retRecords");
            // Stays null when the page has no retRecords control, and is then not used.
            BaseInfo selInfo=null;

            if (retEdit != null)
            {
                selInfo = ((System.Collections.Generic.List<BaseInfo>)retEdit.Value)[0];
                this.OwningEdit.Value = (selInfo).TypeId;
                this.OwningEdit.Text = selInfo.FullName;
                // For a real stock record (not root "00000" and not empty) the Tag gets its
                // ManagePosition level; otherwise Tag is 0.
                if (selInfo.TypeId != "00000" && !string.IsNullOrEmpty(selInfo.TypeId))
                    //Tag用于记录下层级的
                    this.OwningEdit.Tag = (selInfo as Ktype).ManagePosition;
                else
                    this.OwningEdit.Tag = 0;
            }

            // Outside a grid, mirror the chosen text into the form's DisplayField.
            if (this.OwningGrid == null)
            {
                // This branch also runs when no record came back, so the edit's existing text is
                // what gets written.
                XWSelectorEdit editDisplay = this.OwningEdit as XWSelectorEdit;
                if (!String.IsNullOrEmpty(editDisplay.DisplayField))
                    this.OwningEdit.Form.DataController.SetValue(editDisplay.DisplayField, this.OwningEdit.Text);
            }
            // This is the same table RequirePageParams wrote into, so AutoFocusNext holds the
            // FEnterPress value from when the page opened.
            HashObject parm = (HashObject)this.OwningEdit.SelectorPageParams;

            // Same focus rule as the other selectors: CMXWSelectorEdit uses its own setting,
            // others use e.Tag.
            if (ClientCommonLibrary.Common.AppUtils.ToBoolean(parm["AutoFocusNext"]))
            {
                if (this.OwningEdit is Grasp.IndustryTrade.Controls.CMControls.CMXWSelectorEdit)
                    e.FocusNext = (this.OwningEdit as Grasp.IndustryTrade.Controls.CMControls.CMXWSelectorEdit).FocusNextControl;
                else
                    e.FocusNext = ClientCommonLibrary.Common.AppUtils.ToBoolean(e.Tag);
            }
            else
                e.FocusNext = false;

            // Returns the hidden field itself, which is null when the page had no retRecords
            // control.
            return retEdit;
        }
    }
}
