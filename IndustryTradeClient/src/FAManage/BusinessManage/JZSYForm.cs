/*
 * Wires a dialog with an image, a period label, three check boxes, a config button and an OK
 * button to its action. InitializeAction looks up each control by layout name and casts Action to
 * JZSYAction. It then attaches click handlers to cbxEndPeriod, chkApart, btnConfig and the OK
 * button. imgLeft, lblPeriod and cbxMakeVoucher are stored in fields but get no handler here.
 */
namespace IndustryTradeClient.FAManage.BusinessManage
{
    public class JZSYForm : Galbenia.Windows.Controls.Form
    {
#pragma warning disable 1591
        internal Galbenia.Windows.Controls.Image imgLeft;
        internal Galbenia.Windows.Controls.Label lblPeriod;
        internal Galbenia.Windows.Controls.CheckBox cbxMakeVoucher;
        internal Galbenia.Windows.Controls.CheckBox cbxEndPeriod;
        internal Galbenia.Windows.Controls.CheckBox chkApart;
        internal Galbenia.Windows.Controls.Button btnConfig;
#pragma warning restore 1591
        [System.Diagnostics.DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            imgLeft = base.GetControl<Galbenia.Windows.Controls.Image>("imgLeft");
            lblPeriod = base.GetControl<Galbenia.Windows.Controls.Label>("lblPeriod");
            cbxMakeVoucher = base.GetControl<Galbenia.Windows.Controls.CheckBox>("cbxMakeVoucher");
            cbxEndPeriod = base.GetControl<Galbenia.Windows.Controls.CheckBox>("cbxEndPeriod");
            chkApart = base.GetControl<Galbenia.Windows.Controls.CheckBox>("chkApart");
            btnConfig = base.GetControl<Galbenia.Windows.Controls.Button>("btnConfig");
            // The OK button has no field: it is fetched under its layout name "__button1" into
            // this local. That is enough, because the subscription below keeps the action
            // reachable from the button.
            Galbenia.Windows.Controls.Button okButton = base.GetControl<Galbenia.Windows.Controls.Button>("__button1");
            // The cast throws InvalidCastException unless Action is a JZSYAction.
            IndustryTradeClient.FAManage.BusinessManage.JZSYAction action = ((IndustryTradeClient.FAManage.BusinessManage.JZSYAction)(this.Action));
            this.cbxEndPeriod.Click += new System.EventHandler(action.cbxEndPeriodClick);
            this.chkApart.Click += new System.EventHandler(action.chkApartClick);
            this.btnConfig.Click += new System.EventHandler(action.btnConfigClick);
            okButton.Click += new System.EventHandler(action.DoOk);
        }
    }
}
