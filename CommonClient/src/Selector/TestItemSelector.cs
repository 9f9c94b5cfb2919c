/*
 * Opens the test-item selector page with parameters written into the owning edit's
 * SelectorPageParams table. It sends mode "TI" and reopens at the parent last remembered under
 * "TI", or at "00000" when none is stored. Selection handling comes from XWBaseSelector.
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
    public class TestItemSelector : XWBaseSelector
    {
        public TestItemSelector()
        {
            DefaultSelectorPage = string.Format("{0}/Selector/TISelector.gaml", "Common");
        }

        protected override BasicType RequireBaseInfoType()
        {
            return BasicType.TestItem;
        }

        protected override IHashObject SelectedDatas(SelectorSelectedEventArgs e)
        {
            // The action is a TISelectorAction, matching the TISelectorForm parent map used below.
            return ((TISelectorAction)action).Form.FindControl("retRecords") as IHashObject;
        }

        protected override HashObject RequirePageParams()
        {
            var _pageParmas = new HashObject();
            // The cast keeps the reference, so the writes below change the edit's own table.
            _pageParmas = (HashObject)OwningEdit.SelectorPageParams;
            _pageParmas["SelectOption"] = OwningEdit.SelectorPageParams.GetValue<object>("SelectOption") == null ? new List<BaseSelectOption>() : OwningEdit.SelectorPageParams["SelectOption"];
            _pageParmas["modeType"] = "TI";
            // LastParentId is read through a static member, so the remembered parent is shared by
            // every TestItemSelector rather than held per edit; the cast to Dictionary throws if
            // the map is another type.
            _pageParmas["ParID"] = ((Dictionary<string, object>)BaseSelectorAction<TISelectorForm, TISelectorServiceProxy>.LastParentId).ContainsKey("TI") ? BaseSelectorAction<TISelectorForm, TISelectorServiceProxy>.LastParentId["TI"] : "00000";
            // The filter is empty unless the user changed the edit's text.
            _pageParmas["filterStr"] = OwningEdit.IsTextChanged ? OwningEdit.Text : "";
            _pageParmas["AutoFocusNext"] = FEnterPress;

            return _pageParmas;
        }
    }
}
