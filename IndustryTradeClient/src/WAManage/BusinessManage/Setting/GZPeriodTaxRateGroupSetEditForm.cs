/*
 * Binds a one-button edit dialog: it stores the hidden txtRec field, the year and period labels
 * and the ddeGroup drop-down for GZPeriodTaxRateGroupSetEditAction, and routes btnOK's Click to
 * btnOKClick.
 */
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.WAManage.BusinessManage.Setting
{
    public class GZPeriodTaxRateGroupSetEditForm : Form
    {
        internal HiddenField txtRec;
        internal Label lblYear;
        internal Label lblPeriod;
        internal DropDownEdit ddeGroup;
        internal Button btnOK;
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            this.txtRec = this.GetControl<HiddenField>("txtRec");
            this.lblYear = this.GetControl<Label>("lblYear");
            this.lblPeriod = this.GetControl<Label>("lblPeriod");
            // ddeGroup has no Change handler, so its value reaches the action only when btnOKClick
            // reads it.
            this.ddeGroup = this.GetControl<DropDownEdit>("ddeGroup");
            this.btnOK = this.GetControl<Button>("btnOK");
            GZPeriodTaxRateGroupSetEditAction action = ((GZPeriodTaxRateGroupSetEditAction)(this.Action));
            this.btnOK.Click += new System.EventHandler(action.btnOKClick);
        }
    }
}
