/*
 * Looks up the analysis-condition controls by name and sends their Change and Click events to
 * handlers on the form's AnalysebyCondAction. Three drop-downs, a label and three radio buttons
 * are kept in internal fields, and each field is null until InitializeAction assigns it. The two
 * buttons are held only in locals, so after this method they can be reached only as the sender of
 * their handlers.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.FAManage.Analysis
{
    public class AnalysebyCondForm : Form
    {
        internal Galbenia.Windows.Controls.DropDownEdit cbbAnalyseItem;
        internal Galbenia.Windows.Controls.DropDownEdit cbbAnalyseValue;
        internal Galbenia.Windows.Controls.Label lblHint;
        internal Galbenia.Windows.Controls.RadioButton rbYearInit;
        internal Galbenia.Windows.Controls.RadioButton rbLastPeriod;
        internal Galbenia.Windows.Controls.RadioButton rbEitherPeriod;
        internal Galbenia.Windows.Controls.DropDownEdit cbbContrast;

        protected override void InitializeAction()
        {
            this.cbbAnalyseItem = this.GetControl<DropDownEdit>("cbbAnalyseItem");
            this.cbbAnalyseValue = this.GetControl<DropDownEdit>("cbbAnalyseValue");
            this.lblHint = this.GetControl<Label>("lblHint");
            this.rbYearInit = this.GetControl<RadioButton>("rbYearInit");
            this.rbLastPeriod = this.GetControl<RadioButton>("rbLastPeriod");
            this.rbEitherPeriod = this.GetControl<RadioButton>("rbEitherPeriod");
            this.cbbContrast = this.GetControl<DropDownEdit>("cbbContrast");
            // The buttons are found by generated ids rather than by field names, so these lookups
            // depend on those ids in the layout.
            Button btnSet = this.GetControl<Button>("__button1");
            OkButton btnFormOk = this.GetControl<OkButton>("__okButton1");

            // The cast throws InvalidCastException if Action is some other type, and this happens
            // before any handler is attached.
            AnalysebyCondAction action = (AnalysebyCondAction)this.Action;

            cbbAnalyseItem.Change += new EventHandler(action.cbbAnalyseItem_Change);
            cbbAnalyseValue.Change += new EventHandler(action.cbbAnalyseValue_Change);
            // Each radio button has its own handler, so the action learns which period option
            // changed without examining sender.
            rbYearInit.Change += new EventHandler(action.rbYearInit_Change);
            rbLastPeriod.Change += new EventHandler(action.rbLastPeriod_Change);
            rbEitherPeriod.Change += new EventHandler(action.rbEitherPeriod_Change);
            btnSet.Click += new EventHandler(action.Set_Click);
            btnFormOk.Click += new EventHandler(action.FormOk_Click);
        }
    }
}
