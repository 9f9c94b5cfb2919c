/*
 * Sets up the process picker: it names its selector page and base type, reads the picked records
 * from the action form's retRecords control, and builds the page parameters by writing them onto
 * the owning edit's own SelectorPageParams.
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
    /// <summary>
    /// Picker for processes; the remembered parent is kept under the "GX" key while the mode sent
    /// is "GZ".
    /// </summary>
    public class WPTypeSelector : XWBaseSelector
    {
        public WPTypeSelector()
        {
            DefaultSelectorPage = string.Format("{0}/Selector/WPSelector.gaml", "Common");
        }

        protected override BasicType RequireBaseInfoType()
        {
            return BasicType.WP;
        }

        protected override IHashObject SelectedDatas(SelectorSelectedEventArgs e)
        {
            // The cast needs the running action to be a WPSelectorAction, or it throws.
            return ((WPSelectorAction)action).Form.FindControl("retRecords") as IHashObject;
        }

        protected override HashObject RequirePageParams()
        {
            var _pageParmas = new HashObject();
            // The new HashObject is replaced at once by the edit's own params object, so every key
            // set below stays on the edit for the next open.
            _pageParmas = (HashObject)OwningEdit.SelectorPageParams;
            // A missing SelectOption becomes an empty list, so the page never gets null.
            _pageParmas["SelectOption"] = OwningEdit.SelectorPageParams.GetValue<object>("SelectOption") == null ? new List<BaseSelectOption>() : OwningEdit.SelectorPageParams["SelectOption"];
            _pageParmas["modeType"] = "GZ";
            // With no remembered "GX" parent, the root id "00000" is sent.
            _pageParmas["ParID"] = ((Dictionary<string, object>)BaseSelectorAction<WPSelectorForm, WPSelectorServiceProxy>.LastParentId).ContainsKey("GX") ? BaseSelectorAction<WPSelectorForm, WPSelectorServiceProxy>.LastParentId["GX"] : "00000";
            // The typed text filters the page only if the user changed it.
            _pageParmas["filterStr"] = OwningEdit.IsTextChanged ? OwningEdit.Text : "";
            _pageParmas["AutoFocusNext"] = FEnterPress;

            return _pageParmas;
        }
    }
}
