/*
 * Wires the serial-number import dialog: a button edit, two image buttons, an OK button and a
 * close button. InitializeAction stores each named control and subscribes ImportSerialNumberAction
 * handlers, so the import work is done by the action.
 */
namespace CommonClient.Bills.SerialNumber {
    
    
    public class ImportSerialNumberForm : Galbenia.Windows.Controls.Form {
        
        internal Galbenia.Windows.Controls.ButtonEdit edit;
        
        internal Galbenia.Windows.Controls.ImageButton imgIn;

        internal Galbenia.Windows.Controls.ImageButton imgOut;
        
        internal Galbenia.Windows.Controls.Button btnOK;

        internal Galbenia.Windows.Controls.CloseButton btnCancel;
        
        protected override void InitializeAction() {
            this.edit = this.GetControl<Galbenia.Windows.Controls.ButtonEdit>("edit");
            this.imgIn = this.GetControl<Galbenia.Windows.Controls.ImageButton>("imgIn");
            this.imgOut = this.GetControl<Galbenia.Windows.Controls.ImageButton>("imgOut");
            this.btnOK = this.GetControl<Galbenia.Windows.Controls.Button>("btnOK");
            this.btnCancel = this.GetControl<Galbenia.Windows.Controls.CloseButton>("btnCancel");
            ImportSerialNumberAction act = ((ImportSerialNumberAction)(this.Action));
            // ButtonClick fires from the edit's own embedded button, not from typing in the field.
            this.edit.ButtonClick += new System.EventHandler(act.DoEditOnClick);
            // OK goes to DoBtnOkClick, which receives control when the user confirms the import.
            this.btnOK.Click += new System.EventHandler(act.DoBtnOkClick);
        }
    }
}
