using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Grasp.IndustryTrade.Controls.CMControls;

namespace CommonClient.Selector
{
    /// <summary>
    /// The form of HistoryPriceAction (Selector/HistoryPrice.gaml), declared as in
    /// HistoryPriceAction.ReferPrice.cs (that file stays out of the build: its HistoryPriceAction repeats
    /// this one's class under the same name); the controls are those the action reads.
    /// </summary>
    [GamlFile("Selector/HistoryPrice.gaml")]
    public partial class HistoryPriceForm : Form
    {
        internal Label lblCondition;
        internal CheckBox chkChenckName;
        internal CMXWGrid grid;
        internal Button btnGetPrice;
        internal Button btnClose;

        [System.Diagnostics.DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            lblCondition = GetControl<Label>("lblCondition");
            chkChenckName = GetControl<CheckBox>("chkChenckName");
            grid = GetControl<CMXWGrid>("grid");
            btnGetPrice = GetControl<Button>("btnGetPrice");
            btnClose = GetControl<Button>("btnClose");
            HistoryPriceAction action = (HistoryPriceAction)Action;
            chkChenckName.Click += new EventHandler(action.BtnChenckBoxClick);
            btnGetPrice.Click += new EventHandler(action.BtnGetPriceClick);
            btnClose.Click += new EventHandler(action.BtnCloseClick);
            grid.RowDoubleClick += new EventHandler(action.DoRowDblClick);
        }
    }
}
