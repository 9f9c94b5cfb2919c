/*
 * Connects the plug-in online registration window, a panel of company, address, contact, email,
 * telephone and cellphone fields, to PlugInOnlineRegInfoAction. InitializeAction stores each named
 * control for the action to read and write. It then routes the Loaded event and the modify, apply
 * and close buttons to the action, which fills the fields on load and handles registration.
 */
namespace CommonClient.PlugIn {
    
    
    public class PlugInOnlineRegInfoForm : Galbenia.Windows.Controls.Form {
        
        internal Galbenia.Windows.Controls.VPanel pnlInfo;
        
        internal Galbenia.Windows.Controls.TextEdit edtCompany;
        
        internal Galbenia.Windows.Controls.TextEdit edtAddress;
        
        internal Galbenia.Windows.Controls.TextEdit edtContact;
        
        internal Galbenia.Windows.Controls.TextEdit edtEMail;
        
        internal Galbenia.Windows.Controls.TextEdit edtTelephone;
        
        /// <summary>
        /// The cellphone field is a NumberEdit, unlike the other contact fields, so it accepts
        /// numeric input only.
        /// </summary>
        internal Galbenia.Windows.Controls.NumberEdit edtCellphone;
        
        internal Galbenia.Windows.Controls.Button btnModify;
        
        internal Galbenia.Windows.Controls.Button btnApply;

        internal Galbenia.Windows.Controls.Button btnClose;
        
        protected override void InitializeAction() {
            // The whole info panel is kept as a field, so the action can work on the fields as a
            // group.
            this.pnlInfo = this.GetControl<Galbenia.Windows.Controls.VPanel>("pnlInfo");
            this.edtCompany = this.GetControl<Galbenia.Windows.Controls.TextEdit>("edtCompany");
            this.edtAddress = this.GetControl<Galbenia.Windows.Controls.TextEdit>("edtAddress");
            this.edtContact = this.GetControl<Galbenia.Windows.Controls.TextEdit>("edtContact");
            this.edtEMail = this.GetControl<Galbenia.Windows.Controls.TextEdit>("edtEMail");
            this.edtTelephone = this.GetControl<Galbenia.Windows.Controls.TextEdit>("edtTelephone");
            this.edtCellphone = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("edtCellphone");
            this.btnModify = this.GetControl<Galbenia.Windows.Controls.Button>("btnModify");
            this.btnApply = this.GetControl<Galbenia.Windows.Controls.Button>("btnApply");
            this.btnClose = this.GetControl<Galbenia.Windows.Controls.Button>("btnClose");
            PlugInOnlineRegInfoAction act = ((PlugInOnlineRegInfoAction)(this.Action));
            // Loaded lets the action populate the fields once the form is shown.
            this.Loaded += new System.EventHandler(act.DoFormLoaded);
            // Modify and Apply have separate handlers: one changes the entered details, the other
            // submits the registration.
            this.btnModify.Click += new System.EventHandler(act.DobtnModifyClick);
            this.btnApply.Click += new System.EventHandler(act.DoApplyRegisterClick);
            this.btnClose.Click += new System.EventHandler(act.DobtnCloseClick);
        }
    }
}
