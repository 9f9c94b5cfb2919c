/*
 * Opens the position selector page with parameters written straight into the owning edit's
 * SelectorPageParams table. It sends mode "PS" and always starts from the fixed parent "00000".
 * Selection handling comes from XWBaseSelector.
 */
#region Using Directives
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using System.Collections.Generic;

#endregion
namespace CommonClient.Selector
{
    public class PositionSelector : XWBaseSelector
    {
        public PositionSelector()
        {
            DefaultSelectorPage = string.Format("{0}/Selector/PositionSelector.gaml", "Common");
        }

        protected override BasicType RequireBaseInfoType()
        {
            return BasicType.Position;
        }

        protected override IHashObject SelectedDatas(SelectorSelectedEventArgs e)
        {
            // The cast assumes the base class created a WPSelectorAction for this page.
            return ((WPSelectorAction)action).Form.FindControl("retRecords") as IHashObject;
        }

        protected override HashObject RequirePageParams()
        {
            var _pageParmas = new HashObject();
            // The cast keeps the reference, so the writes below change the edit's own table.
            _pageParmas = (HashObject)OwningEdit.SelectorPageParams;
            _pageParmas["SelectOption"] = OwningEdit.SelectorPageParams.GetValue<object>("SelectOption") == null ? new List<BaseSelectOption>() : OwningEdit.SelectorPageParams["SelectOption"];
            _pageParmas["modeType"] = "PS";
            // Unlike the other selectors here, no remembered parent is looked up.
            _pageParmas["ParID"] = "00000";
            _pageParmas["filterStr"] = OwningEdit.IsTextChanged ? OwningEdit.Text : "";
            _pageParmas["AutoFocusNext"] = FEnterPress;

            return _pageParmas;
        }
    }
}
