/*
 * Wires an edit dialog, which has a name text box and a show checkbox, to
 * AnnouncementTypeEditAction. InitializeAction resolves the four controls by name, casts the
 * form's Action to that action type, and routes the OK button to btnSubmitClick and the Cancel
 * button to btnCancelClick.
 */
namespace IndustryTradeClient.WorkTable.BusinessManage.Announcement {
    
    
    public class AnnouncementTypeEditForm : Galbenia.Windows.Controls.Form {

        internal Galbenia.Windows.Controls.TextEdit txtName;
        internal Galbenia.Windows.Controls.CheckBox chkIsShow;
        internal Galbenia.Windows.Controls.Button btnOK;
        internal Galbenia.Windows.Controls.Button btnCancel;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            this.txtName = ((Galbenia.Windows.Controls.TextEdit)(this.GetControl("txtName")));
            this.chkIsShow = ((Galbenia.Windows.Controls.CheckBox)(this.GetControl("chkIsShow")));
            this.btnOK = ((Galbenia.Windows.Controls.Button)(this.GetControl("btnOK")));
            this.btnCancel = ((Galbenia.Windows.Controls.Button)(this.GetControl("btnCancel")));
            // Casting Action throws InvalidCastException if the form carries any other action
            // type; by that point the four control fields are already assigned.
            global::IndustryTradeClient.WorkTable.BusinessManage.Announcement.AnnouncementTypeEditAction action = ((global::IndustryTradeClient.WorkTable.BusinessManage.Announcement.AnnouncementTypeEditAction)(this.Action));
            this.btnOK.Click += new System.EventHandler(action.btnSubmitClick);
            this.btnCancel.Click += new System.EventHandler(action.btnCancelClick);
        }
    }
}
