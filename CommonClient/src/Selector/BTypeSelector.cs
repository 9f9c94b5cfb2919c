/*
 * Selector for BasicType.Btype records, run on the shared BSelector page in mode B with ClientType
 * 3. RequirePageParams updates the owning edit's own SelectorPageParams, and its parent id comes
 * from the last B-mode parent in the shared LastParentId, or 00000 if there is none.
 * DoSelectorSelected fills the edit from the first chosen record and sets FocusNext from
 * AutoFocusNext. The code matches BCTypeSelector and BSTypeSelector except for mode key,
 * ClientType and BasicType.
 */
using System.Collections.Generic;
using ClientCommonLibrary.Common;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using System.Windows.Controls;

namespace CommonClient.Selector
{
    public class BTypeSelector : XWBaseSelector
    {
        public BTypeSelector()
            : base()
        {
            // The format call yields Common/Selector/BSelector.gaml.
            this.DefaultSelectorPage = string.Format("{0}/Selector/BSelector.gaml", "Common");
        }

        protected override BasicType RequireBaseInfoType()
        {
            return BasicType.Btype;
        }

        protected override IHashObject SelectedDatas(SelectorSelectedEventArgs e)
        {
            // The inherited action field is cast to BSelectorAction, whose form holds the
            // retRecords control.
            return (IHashObject)(this.action as BSelectorAction).Form.FindControl("retRecords");
        }

        protected override HashObject RequirePageParams()
        {
            var returnValue = new HashObject();
            // The parameters returned are the edit's own object, not a copy, so the changes below
            // persist on the edit.
            returnValue = (HashObject)OwningEdit.SelectorPageParams;
            // An absent or null SelectOption is replaced by an empty option list.
            returnValue["SelectOption"] = OwningEdit.SelectorPageParams.GetValue<object>("SelectOption") == null ? new List<BaseSelectOption>() : OwningEdit.SelectorPageParams["SelectOption"];
            returnValue["modeType"] = "B";
            returnValue["ClientType"] = 3;
            // The B key of the static LastParentId picks the parent id, with 00000 used when the
            // key is absent.
            returnValue["ParID"] = BaseSelectorAction<BSelectorForm, CommonServer.Selector.Proxy.BSelectorServiceProxy>.LastParentId.ContainsKey("B") ? BaseSelectorAction<BSelectorForm, CommonServer.Selector.Proxy.BSelectorServiceProxy>.LastParentId["B"] : "00000";
            // Unchanged edit text is not sent as a filter; an empty string is sent instead.
            returnValue["filterStr"] = OwningEdit.IsTextChanged ? OwningEdit.Text : "";
            // Captured before XWBaseSelector.DoButtonClick resets FEnterPress, so it records
            // whether Enter led here.
            returnValue["AutoFocusNext"] = FEnterPress;
            return returnValue;
        }
        protected override object DoSelectorSelected(SelectorSelectedEventArgs e)
        {
            var retRecords = (HiddenField)e.Form.FindControl("retRecords");
            if (retRecords != null)
            {
                // Only the first record in the list is copied. It must be a Btype to supply
                // IsClient.
                var item = ((List<BaseInfo>)retRecords.Value)[0];
                OwningEdit.Value = item.TypeId;
                OwningEdit.Text = item.FullName;
                OwningEdit.Tag = (item as Btype).IsClient;
                OwningEdit.Records = item;
            }

            // In a grid this step is skipped. Otherwise a named DisplayField receives the chosen
            // full name.
            if (OwningGrid == null && !string.IsNullOrEmpty(OwningEdit.DisplayField))
                OwningEdit.Form.DataController.SetValue(OwningEdit.DisplayField, OwningEdit.Text);


            var SelectorPageParams = (HashObject)OwningEdit.SelectorPageParams;
            // Focus advances only when AutoFocusNext is true, using FocusNextControl for a
            // CMXWSelectorEdit or the event's Tag for other edits.
            if (AppUtils.ToBoolean(SelectorPageParams["AutoFocusNext"]))
            {
                if (this.OwningEdit is Grasp.IndustryTrade.Controls.CMControls.CMXWSelectorEdit)
                    e.FocusNext = (this.OwningEdit as Grasp.IndustryTrade.Controls.CMControls.CMXWSelectorEdit).FocusNextControl;
                else
                    e.FocusNext = AppUtils.ToBoolean(e.Tag);
            }
            else
                e.FocusNext = false;
            // Returns the hidden field, or null, rather than the chosen record.
            return retRecords;
        }
    }
}
