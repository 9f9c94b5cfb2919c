/*
 * Looks up three layout containers, one block and two panels, by name into internal fields, then
 * casts the form's Action to CustomDeskTopAction. No event is bound in this method. The cast still
 * throws InvalidCastException if Action is of another type.
 */
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Primitives;
namespace IndustryTradeClient.WorkTable.BusinessManage
{
    public class CustomDeskTopForm : Form
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            this.mainPanel = this.GetControl<Galbenia.Windows.Controls.HBlock>("mainPanel");
            this.pagePanel = this.GetControl<Galbenia.Windows.Controls.HPanel>("pagePanel");
            this.panel = this.GetControl<Galbenia.Windows.Controls.HPanel>("panel");
            IndustryTradeClient.WorkTable.BusinessManage.CustomDeskTopAction actObj = (IndustryTradeClient.WorkTable.BusinessManage.CustomDeskTopAction)this.Action;
        }

        /// <summary>
        /// The containers are internal fields, so other code in the assembly can reach them after
        /// InitializeAction has filled them.
        /// </summary>
        internal Galbenia.Windows.Controls.HBlock mainPanel;

        internal Galbenia.Windows.Controls.HPanel pagePanel;

        internal Galbenia.Windows.Controls.HPanel panel;
    }
}
