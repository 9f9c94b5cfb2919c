/*
 * Wires the edit window for a user-defined set entry: class drop-down, code, full name, name
 * abbreviation, two hidden ids, and OK and Cancel buttons. InitializeAction resolves each control
 * by name into an internal field the action can read. It then subscribes UserDefinedSetEditAction
 * handlers, so editing logic, validation and closing all live in the action, not in this form.
 */
namespace CommonClient.BaseTypeInfo {
    
    
    public class UserDefinedSetEditForm : Galbenia.Windows.Controls.Form {
        
        internal Galbenia.Windows.Controls.DropDownEdit ddpUserClass;
        
        internal Galbenia.Windows.Controls.TextEdit edtUserCode;
        
        internal Galbenia.Windows.Controls.TextEdit edtFullName;
        
        internal Galbenia.Windows.Controls.TextEdit edtNamePY;
        
        internal Galbenia.Windows.Controls.HiddenField hidTypeId;
        
        internal Galbenia.Windows.Controls.HiddenField hidParid;
        
        internal Galbenia.Windows.Controls.Button btnOK;

        internal Galbenia.Windows.Controls.Button btnCancel;
        
        protected override void InitializeAction() {
            this.ddpUserClass = this.GetControl<Galbenia.Windows.Controls.DropDownEdit>("ddpUserClass");
            this.edtUserCode = this.GetControl<Galbenia.Windows.Controls.TextEdit>("edtUserCode");
            this.edtFullName = this.GetControl<Galbenia.Windows.Controls.TextEdit>("edtFullName");
            this.edtNamePY = this.GetControl<Galbenia.Windows.Controls.TextEdit>("edtNamePY");
            this.hidTypeId = this.GetControl<Galbenia.Windows.Controls.HiddenField>("hidTypeId");
            this.hidParid = this.GetControl<Galbenia.Windows.Controls.HiddenField>("hidParid");
            this.btnOK = this.GetControl<Galbenia.Windows.Controls.Button>("btnOK");
            this.btnCancel = this.GetControl<Galbenia.Windows.Controls.Button>("btnCancel");
            // The cast requires the form's Action to be a UserDefinedSetEditAction; any other type
            // throws InvalidCastException before any handler is attached.
            UserDefinedSetEditAction act = ((UserDefinedSetEditAction)(this.Action));
            // The full name is processed on LostFocus, when the user leaves the field, not on
            // every keystroke.
            this.edtFullName.LostFocus += new System.EventHandler(act.DoFullNameLostFocus);
            this.btnOK.Click += new System.EventHandler(act.btnOKClick);
            // Cancel goes to DoCloseCheck rather than closing the window directly, so the action
            // decides whether the form closes.
            this.btnCancel.Click += new System.EventHandler(act.DoCloseCheck);
        }
    }
}
