using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;

namespace CommonClient.Selector
{
    // The form of WPSelectorAction, as WPSelectorAction.WtypeCopy.cs declares it (that file stays out of
    // the build: its WPSelectorAction repeats this one's class under the same name).
    [GamlFile("Selector/WPSelector.gaml")]
    public partial class WPSelectorForm : Form { }
}
