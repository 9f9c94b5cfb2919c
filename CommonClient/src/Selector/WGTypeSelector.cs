/*
 * Holds two selectors that open different pages and report different base types but build nearly
 * the same parameters. Each one writes into the owning edit's own SelectorPageParams, sends mode
 * "GZ" and reopens at the parent remembered under "GZ" in the map reached through the
 * WGSelectorForm action, or at "00000". Selection handling for both comes from XWBaseSelector. So
 * a parent remembered by either selector's page may become the starting point of the other, if
 * both pages store into that map.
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
    public class WGTypeSelector : XWBaseSelector
    {
        public WGTypeSelector()
        {
            DefaultSelectorPage = string.Format("{0}/Selector/WGSelector.gaml", "Common");
        }

        protected override BasicType RequireBaseInfoType()
        {
            return BasicType.WG;
        }

        protected override IHashObject SelectedDatas(SelectorSelectedEventArgs e)
        {
            // The cast assumes the base class created a WGSelectorAction for this page.
            return ((WGSelectorAction)action).Form.FindControl("retRecords") as IHashObject;
        }

        protected override HashObject RequirePageParams()
        {
            var _pageParmas = new HashObject();
            // The cast keeps the reference, so the writes below change the edit's own table.
            _pageParmas = (HashObject)OwningEdit.SelectorPageParams;
            _pageParmas["SelectOption"] = OwningEdit.SelectorPageParams.GetValue<object>("SelectOption") == null ? new List<BaseSelectOption>() : OwningEdit.SelectorPageParams["SelectOption"];
            _pageParmas["modeType"] = "GZ";
            // A missing "GZ" key falls back to "00000"; the cast to Dictionary throws if the map
            // is another type.
            _pageParmas["ParID"] = ((Dictionary<string, object>)BaseSelectorAction<WGSelectorForm, WGSelectorServiceProxy>.LastParentId).ContainsKey("GZ") ? BaseSelectorAction<WGSelectorForm, WGSelectorServiceProxy>.LastParentId["GZ"] : "00000";
            _pageParmas["filterStr"] = OwningEdit.IsTextChanged ? OwningEdit.Text : "";
            _pageParmas["AutoFocusNext"] = FEnterPress;

            return _pageParmas;
        }
    }

    /// <summary>
    /// Differs from WGTypeSelector only in its page, its base type F and the action it casts to.
    /// </summary>
    public class FTypeSelector : XWBaseSelector
    {
        public FTypeSelector()
        {
            DefaultSelectorPage = string.Format("{0}/Selector/FSelector.gaml", "Common");
        }

        protected override BasicType RequireBaseInfoType()
        {
            return BasicType.F;
        }

        protected override IHashObject SelectedDatas(SelectorSelectedEventArgs e)
        {
            // The action is cast to FSelectorAction, although the parent is looked up through the
            // WG form's map below.
            return ((FSelectorAction)action).Form.FindControl("retRecords") as IHashObject;
        }
        protected override HashObject RequirePageParams()
        {
            var _pageParmas = new HashObject();
            _pageParmas = (HashObject)OwningEdit.SelectorPageParams;
            _pageParmas["SelectOption"] = OwningEdit.SelectorPageParams.GetValue<object>("SelectOption") == null ? new List<BaseSelectOption>() : OwningEdit.SelectorPageParams["SelectOption"];
            // The same mode string as WGTypeSelector, so the page receives "GZ" here too.
            _pageParmas["modeType"] = "GZ";
            // The key check and the value both use the WGSelectorForm parent map for "GZ".
            _pageParmas["ParID"] = ((Dictionary<string, object>)BaseSelectorAction<WGSelectorForm, WGSelectorServiceProxy>.LastParentId).ContainsKey("GZ") ? BaseSelectorAction<WGSelectorForm, WGSelectorServiceProxy>.LastParentId["GZ"] : "00000";
            // The filter is empty unless the user changed the edit's text.
            _pageParmas["filterStr"] = OwningEdit.IsTextChanged ? OwningEdit.Text : "";
            _pageParmas["AutoFocusNext"] = FEnterPress;

            return _pageParmas;
        }
    }
}
