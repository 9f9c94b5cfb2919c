namespace CommonClient.OAMessage
{
    public class MessageDetailsForm : Galbenia.Windows.Controls.Form
    {

        #region Control Declariation

        internal Galbenia.Windows.Controls.Label content;
        internal Galbenia.Windows.Controls.Button loadBill;

        #endregion

        public MessageDetailsForm()
        {
        }

        [System.Diagnostics.DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            content = this.GetControl<Galbenia.Windows.Controls.Label>("content");
            loadBill = this.GetControl<Galbenia.Windows.Controls.Button>("loadBill");
            var action = ((MessageDetailsAction)(this.Action));
            this.loadBill.Click += new System.EventHandler(action.DoLoadBill);
        }
    }
}
