/*
 * Wires a form with a start and end date, a voucher-type drop-down, a start and end number, a
 * continue check box and a record button to its action. InitializeAction looks up each control by
 * its layout name, casts Action to RecordationNewAction and attaches three handlers. The date
 * editors, cbVoucherType and cbxContinue are stored in fields but get no handler here.
 */
namespace IndustryTradeClient.FAManage.BusinessManage
{
    public class RecordationNewForm : Galbenia.Windows.Controls.Form
    {
#pragma warning disable 1591
        internal Galbenia.Windows.Controls.DateEdit startDate;
        internal Galbenia.Windows.Controls.DateEdit endDate;
        internal Galbenia.Windows.Controls.DropDownEdit cbVoucherType;
        internal Galbenia.Windows.Controls.NumberEdit StartNumber;
        internal Galbenia.Windows.Controls.NumberEdit EndNumber;
        internal Galbenia.Windows.Controls.CheckBox cbxContinue;
        internal Galbenia.Windows.Controls.Button btnRecord;
#pragma warning restore 1591
        [System.Diagnostics.DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            startDate = base.GetControl<Galbenia.Windows.Controls.DateEdit>("startDate");
            endDate = base.GetControl<Galbenia.Windows.Controls.DateEdit>("endDate");
            cbVoucherType = base.GetControl<Galbenia.Windows.Controls.DropDownEdit>("cbVoucherType");
            StartNumber = base.GetControl<Galbenia.Windows.Controls.NumberEdit>("StartNumber");
            EndNumber = base.GetControl<Galbenia.Windows.Controls.NumberEdit>("EndNumber");
            cbxContinue = base.GetControl<Galbenia.Windows.Controls.CheckBox>("cbxContinue");
            btnRecord = base.GetControl<Galbenia.Windows.Controls.Button>("btnRecord");
            // The cast throws InvalidCastException unless Action is a RecordationNewAction.
            IndustryTradeClient.FAManage.BusinessManage.RecordationNewAction action = ((IndustryTradeClient.FAManage.BusinessManage.RecordationNewAction)(this.Action));
            // Each end of the number range has its own Change handler, so an edit to StartNumber
            // can be handled apart from one to EndNumber.
            this.StartNumber.Change += new System.EventHandler(action.StartNumber_Change);
            this.EndNumber.Change += new System.EventHandler(action.EndNumber_Change);
            this.btnRecord.Click += new System.EventHandler(action.BtnRecordClick);
        }
    }
}
