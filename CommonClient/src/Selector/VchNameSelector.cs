/*
 * Opens the bill-type selector page and writes the chosen entry's name back into the owning edit.
 * RequirePageParams sets mode "VCH", resets the isFilter and isEnter flags, and reopens at the
 * parent remembered under "VCH", or at "00000". It writes into the edit's own SelectorPageParams,
 * which DoSelectorSelected reads back for "AutoFocusNext", so the two must run in that order.
 */
#region Using Directives
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using CommonServer.Selector.Proxy;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using System.Collections.Generic;

#endregion
namespace CommonClient.Selector
{
    public class VchNameSelector : XWBaseSelector
    {
        public VchNameSelector()
        {
            DefaultSelectorPage = string.Format("{0}/Selector/BillSelector.gaml", "Common");
        }

        protected override BasicType RequireBaseInfoType()
        {
            return BasicType.Vch;
        }

        protected override IHashObject SelectedDatas(SelectorSelectedEventArgs e)
        {
            return ((BillSelectorAction)action).Form.FindControl("retRecords") as IHashObject;
        }

        protected override HashObject RequirePageParams()
        {
            var _pageParmas = new HashObject();
            // The cast keeps the reference, so the writes below change the edit's own table.
            _pageParmas = (HashObject)OwningEdit.SelectorPageParams;
            _pageParmas["SelectOption"] = OwningEdit.SelectorPageParams.GetValue<object>("SelectOption") == null ? new List<BaseSelectOption>() : OwningEdit.SelectorPageParams["SelectOption"];
            _pageParmas["modeType"] = "VCH";
            // The remembered parent comes from a static map shared by all selectors of this form
            // type, falling back to "00000".
            _pageParmas["ParID"] = ((Dictionary<string, object>)BaseSelectorAction<BillSelectorForm, BillSelectorServiceProxy>.LastParentId).ContainsKey("VCH") ? BaseSelectorAction<BillSelectorForm, BillSelectorServiceProxy>.LastParentId["VCH"] : "00000";
            _pageParmas["filterStr"] = OwningEdit.IsTextChanged ? OwningEdit.Text : "";
            // Both flags are forced to false on every open, overriding any value the edit held.
            _pageParmas["isFilter"] = false;
            _pageParmas["isEnter"] = false;
            _pageParmas["AutoFocusNext"] = FEnterPress;

            return _pageParmas;
        }

        protected override object DoSelectorSelected(SelectorSelectedEventArgs e)
        {
            HiddenField _selecteList = e.Form.FindControl("retRecords") as HiddenField;

            if (_selecteList != null)
            {
                // Value and Text both get the first record's FullName, so this edit stores a name,
                // not an id, and Tag is left untouched.
                OwningEdit.Value = ((List<BaseInfo>)_selecteList.Value)[0].FullName;
                OwningEdit.Text = ((List<BaseInfo>)_selecteList.Value)[0].FullName;
            }
            IHashObject _pageParams = OwningEdit.SelectorPageParams;
            // With AutoFocusNext on, a CMXWSelectorEdit uses its FocusNextControl and any other
            // edit follows e.Tag; otherwise focus does not move.
            if (AppUtils.ToBoolean(_pageParams["AutoFocusNext"]))
            {
                if (OwningEdit is Grasp.IndustryTrade.Controls.CMControls.CMXWSelectorEdit)
                    e.FocusNext = (OwningEdit as Grasp.IndustryTrade.Controls.CMControls.CMXWSelectorEdit).FocusNextControl;
                else
                    e.FocusNext = AppUtils.ToBoolean(e.Tag);
            }
            else
                e.FocusNext = false;
            return _selecteList;
        }
    }
}
