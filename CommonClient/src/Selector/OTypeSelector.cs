/*
 * Opens the OType selector page and copies the chosen record back into the owning edit.
 * RequirePageParams writes its settings into the edit's own SelectorPageParams table, not a copy,
 * and DoSelectorSelected later reads "AutoFocusNext" from that same table. So a selection relies
 * on RequirePageParams having run first for that edit.
 */
#region Using Directives
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using CommonServer.Selector.Proxy;
using System.Collections.Generic;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonClient.CommonBox;
using System.Windows.Browser;

#endregion
namespace CommonClient.Selector
{
    public class OTypeSelector : XWBaseSelector
    {
        public OTypeSelector()
        {
            DefaultSelectorPage = string.Format("{0}/Selector/OTypeSelector.gaml", "Common");
        }

        protected override BasicType RequireBaseInfoType()
        {
            return BasicType.OType;
        }


        protected override IHashObject SelectedDatas(SelectorSelectedEventArgs e)
        {
            // The cast assumes the base class created an OTypeSelectorAction for this page.
            return ((OTypeSelectorAction)action).Form.FindControl("retRecords") as IHashObject;
        }

        protected override HashObject RequirePageParams()
        {
            var _pageParmas = new HashObject();
            // The cast keeps the reference, so every write below changes the edit's table
            // directly.
            _pageParmas = (HashObject)OwningEdit.SelectorPageParams;
            // A missing SelectOption becomes an empty list, so the page always receives a list.
            _pageParmas["SelectOption"] = OwningEdit.SelectorPageParams.GetValue<object>("SelectOption") == null ? new List<BaseSelectOption>() : OwningEdit.SelectorPageParams["SelectOption"];
            _pageParmas["modeType"] = "O";
            _pageParmas["vchtype"] = OwningEdit.SelectorPageParams.GetValue<string>("vchtype");
            // The typed text is sent as a filter only if the user changed it; otherwise the filter
            // is empty.
            _pageParmas["filterStr"] = OwningEdit.IsTextChanged ? OwningEdit.Text : "";
            _pageParmas["AutoFocusNext"] = FEnterPress;

            return _pageParmas;
        }

        protected override object DoSelectorSelected(SelectorSelectedEventArgs e)
        {
            HiddenField _selecteList = e.Form.FindControl("retRecords") as HiddenField;
            if (_selecteList != null)
            {
                // Only the first selected record is used; a null Value or an empty list throws
                // here.
                Otype _otype = (Otype)((List<BaseInfo>)_selecteList.Value)[0];
                OwningEdit.Tag = _otype.Rec;
                OwningEdit.Value = _otype.ATypeId;
                OwningEdit.Text = _otype.FullName;
            }
            IHashObject _pageParams = OwningEdit.SelectorPageParams;
            // With AutoFocusNext on, a CMXWSelectorEdit decides focus through its own
            // FocusNextControl, and any other edit follows e.Tag; with it off, focus stays put.
            if (AppUtils.ToBoolean(_pageParams["AutoFocusNext"]))
            {
                if (OwningEdit is Grasp.IndustryTrade.Controls.CMControls.CMXWSelectorEdit)
                    e.FocusNext = (OwningEdit as Grasp.IndustryTrade.Controls.CMControls.CMXWSelectorEdit).FocusNextControl;
                else
                    e.FocusNext = AppUtils.ToBoolean(e.Tag);
            }
            else
                e.FocusNext = false;
            // Null when the page has no "retRecords" hidden field; the edit is then left
            // unchanged.
            return _selecteList;
        }
    }
}
