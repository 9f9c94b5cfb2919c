/*
 * Selector for BasicType.BankType records that points at the shared BSelector page in mode BC with
 * ClientType 2. RequirePageParams fills the owning edit's own parameter object with defaults and
 * with the last parent id remembered for BC, or 00000 if none is stored. After a pick,
 * DoSelectorSelected copies the first returned record into the edit and decides whether focus
 * moves on. It differs from BSTypeSelector and BTypeSelector only in mode key, ClientType and
 * BasicType.
 */
using System.Collections.Generic;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using System.Windows.Controls;

namespace CommonClient.Selector
{
    public class BCTypeSelector : XWBaseSelector
    {
        public BCTypeSelector()
            : base()
        {
            // The format call yields Common/Selector/BSelector.gaml.
            this.DefaultSelectorPage = string.Format("{0}/Selector/BSelector.gaml", "Common");
        }

        protected override BasicType RequireBaseInfoType()
        {
            return BasicType.BankType;
        }

        protected override IHashObject SelectedDatas(SelectorSelectedEventArgs e)
        {
            // This requires the inherited action field to hold a BSelectorAction, because the
            // retRecords control is read from that action's form.
            return (IHashObject)(this.action as BSelectorAction).Form.FindControl("retRecords");
        }

        protected override HashObject RequirePageParams()
        {
            var returnValue = new HashObject();
            // The edit's own SelectorPageParams object is modified in place and returned, so the
            // keys set below stay on the edit.
            returnValue = (HashObject)OwningEdit.SelectorPageParams;
            // A missing or null SelectOption becomes an empty list, so the page never receives
            // null for it.
            returnValue["SelectOption"] = OwningEdit.SelectorPageParams.GetValue<object>("SelectOption") == null ? new List<BaseSelectOption>() : OwningEdit.SelectorPageParams["SelectOption"];
            returnValue["modeType"] = "BC";
            returnValue["ClientType"] = 2;
            // LastParentId is a static lookup on the generic BaseSelectorAction, so the last
            // parent opened in BC mode is shared by every such selector. With no entry, 00000 is
            // sent.
            returnValue["ParID"] = BaseSelectorAction<BSelectorForm, CommonServer.Selector.Proxy.BSelectorServiceProxy>.LastParentId.ContainsKey("BC") ? BaseSelectorAction<BSelectorForm, CommonServer.Selector.Proxy.BSelectorServiceProxy>.LastParentId["BC"] : "00000";
            // Only text the user typed into the edit is sent as filterStr; otherwise an empty
            // string is sent.
            returnValue["filterStr"] = OwningEdit.IsTextChanged ? OwningEdit.Text : "";
            // This copies FEnterPress while it still says whether Enter started the selection.
            // XWBaseSelector clears the flag right after this method returns.
            returnValue["AutoFocusNext"] = FEnterPress;
            return returnValue;
        }

        protected override object DoSelectorSelected(SelectorSelectedEventArgs e)
        {
            var retRecords = (HiddenField)e.Form.FindControl("retRecords");
            if (retRecords != null)
            {
                // Only the first returned record is used. The record must be a Btype, because its
                // IsClient flag is stored in Tag.
                var item = ((List<BaseInfo>)retRecords.Value)[0];
                OwningEdit.Value = item.TypeId;
                OwningEdit.Text = item.FullName;
                OwningEdit.Tag = (item as Btype).IsClient;
                OwningEdit.Records = item;
            }

            // The text is also written to the form's data, but only outside a grid and only when a
            // DisplayField is named.
            if (OwningGrid == null && !string.IsNullOrEmpty(OwningEdit.DisplayField))
                OwningEdit.Form.DataController.SetValue(OwningEdit.DisplayField, OwningEdit.Text);

            var SelectorPageParams = (HashObject)OwningEdit.SelectorPageParams;
            // Focus moves on only after an Enter-started selection. A CMXWSelectorEdit decides by
            // its FocusNextControl, and any other edit decides by the event's Tag.
            if (AppUtils.ToBoolean(SelectorPageParams["AutoFocusNext"]))
            {
                if (this.OwningEdit is Grasp.IndustryTrade.Controls.CMControls.CMXWSelectorEdit)
                    e.FocusNext = (this.OwningEdit as Grasp.IndustryTrade.Controls.CMControls.CMXWSelectorEdit).FocusNextControl;
                else
                    e.FocusNext = AppUtils.ToBoolean(e.Tag);
            }
            else
                e.FocusNext = false;
            // Returns the hidden field itself, or null when the page has none, and not the record
            // list.
            return retRecords;
        }
    }
}
