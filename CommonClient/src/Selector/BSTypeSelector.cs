/*
 * Selector for BasicType.BalanceType records that uses the shared BSelector page in mode BS with
 * ClientType 1. RequirePageParams writes its keys into the owning edit's parameter object, taking
 * the parent id last used in BS mode or 00000. DoSelectorSelected writes the first chosen record's
 * id, name, IsClient flag and the record itself into the edit, then sets FocusNext. Apart from the
 * mode key, ClientType and BasicType, its code matches BCTypeSelector and BTypeSelector.
 */
using System.Collections.Generic;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using System.Windows.Controls;

namespace CommonClient.Selector
{
    public class BSTypeSelector : XWBaseSelector
    {
        public BSTypeSelector()
            : base()
        {
            // The format call yields Common/Selector/BSelector.gaml.
            this.DefaultSelectorPage = string.Format("{0}/Selector/BSelector.gaml", "Common");
        }

        protected override BasicType RequireBaseInfoType()
        {
            return BasicType.BalanceType;
        }

        protected override IHashObject SelectedDatas(SelectorSelectedEventArgs e)
        {
            // This reads retRecords from the form of the inherited action, which has to be a
            // BSelectorAction here.
            return (IHashObject)(this.action as BSelectorAction).Form.FindControl("retRecords");
        }

        protected override HashObject RequirePageParams()
        {
            var returnValue = new HashObject();
            // The fresh HashObject is replaced by the edit's own parameters, so every key set
            // below lands on the edit.
            returnValue = (HashObject)OwningEdit.SelectorPageParams;
            // A null SelectOption is replaced by an empty list of options, and an existing value
            // is passed through as it is.
            returnValue["SelectOption"] = OwningEdit.SelectorPageParams.GetValue<object>("SelectOption") == null ? new List<BaseSelectOption>() : OwningEdit.SelectorPageParams["SelectOption"];
            returnValue["modeType"] = "BS";
            returnValue["ClientType"] = 1;
            // The BS entry of the shared static LastParentId is used when present, and otherwise
            // 00000.
            returnValue["ParID"] = BaseSelectorAction<BSelectorForm, CommonServer.Selector.Proxy.BSelectorServiceProxy>.LastParentId.ContainsKey("BS") ? BaseSelectorAction<BSelectorForm, CommonServer.Selector.Proxy.BSelectorServiceProxy>.LastParentId["BS"] : "00000";
            // filterStr carries the edit's text only when that text was changed, and is empty
            // otherwise.
            returnValue["filterStr"] = OwningEdit.IsTextChanged ? OwningEdit.Text : "";
            // true here means Enter started the selection. DoSelectorSelected reads this value
            // back to decide focus.
            returnValue["AutoFocusNext"] = FEnterPress;
            return returnValue;
        }

        protected override object DoSelectorSelected(SelectorSelectedEventArgs e)
        {
            var retRecords = (HiddenField)e.Form.FindControl("retRecords");
            if (retRecords != null)
            {
                // Takes element 0 of the returned list. The as-cast to Btype supplies IsClient for
                // Tag.
                var item = ((List<BaseInfo>)retRecords.Value)[0];
                OwningEdit.Value = item.TypeId;
                OwningEdit.Text = item.FullName;
                OwningEdit.Tag = (item as Btype).IsClient;
                OwningEdit.Records = item;
            }

            // Outside a grid, and only when a DisplayField is named, the chosen name is also
            // stored in the form's data.
            if (OwningGrid == null && !string.IsNullOrEmpty(OwningEdit.DisplayField))
                OwningEdit.Form.DataController.SetValue(OwningEdit.DisplayField, OwningEdit.Text);
 
            var SelectorPageParams = (HashObject)OwningEdit.SelectorPageParams;
            // With AutoFocusNext false, focus never moves. Otherwise a CMXWSelectorEdit's
            // FocusNextControl or the event's Tag decides.
            if (AppUtils.ToBoolean(SelectorPageParams["AutoFocusNext"]))
            {
                if (this.OwningEdit is Grasp.IndustryTrade.Controls.CMControls.CMXWSelectorEdit)
                    e.FocusNext = (this.OwningEdit as Grasp.IndustryTrade.Controls.CMControls.CMXWSelectorEdit).FocusNextControl;
                else
                    e.FocusNext = AppUtils.ToBoolean(e.Tag);
            }
            else
                e.FocusNext = false;
            // Returns the retRecords hidden field, which is null if the page lacks it.
            return retRecords;
        }
    }
}
