/*
 * Connects a type-information editing window, with code, name, three selector fields, unit salary,
 * comment, QR code and print controls, to its WPtypeInfoAction. InitializeAction stores every
 * named control in an internal field, then subscribes the action to the form's Loaded and Closing
 * events and to the OK and Cancel buttons. The form holds no logic of its own; loading data,
 * saving and close handling are all in the action, which reads these fields.
 */
namespace CommonClient.BaseTypeInfo {
    
    
    public class WPtypeInfoForm : Galbenia.Windows.Controls.Form {
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMQRCodeImageButton btnQRCode;
        
        internal Galbenia.Windows.Controls.TextEdit txtUserCode;
        
        internal Galbenia.Windows.Controls.TextEdit txtFullName;
        
        internal Galbenia.Windows.Controls.XWSelectorEdit edtWGType;
        
        internal Galbenia.Windows.Controls.NumberEdit edtUnitSalary;
        
        internal Galbenia.Windows.Controls.XWSelectorEdit edtWType;
        
        internal Galbenia.Windows.Controls.XWSelectorEdit edtFType;
        
        internal Galbenia.Windows.Controls.MemoEdit txtComment;
        
        internal Galbenia.Windows.Controls.XWPrintButton btnPrint;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        
        internal Galbenia.Windows.Controls.Button btnOk;
        
        internal Galbenia.Windows.Controls.CancelButton btnCancel;

        internal Galbenia.Windows.Controls.CloseButton btnColse;
        
        protected override void InitializeAction() {
            this.btnQRCode = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMQRCodeImageButton>("btnQRCode");
            this.txtUserCode = this.GetControl<Galbenia.Windows.Controls.TextEdit>("txtUserCode");
            this.txtFullName = this.GetControl<Galbenia.Windows.Controls.TextEdit>("txtFullName");
            this.edtWGType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtWGType");
            this.edtUnitSalary = this.GetControl<Galbenia.Windows.Controls.NumberEdit>("edtUnitSalary");
            this.edtWType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtWType");
            this.edtFType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtFType");
            this.txtComment = this.GetControl<Galbenia.Windows.Controls.MemoEdit>("txtComment");
            this.btnPrint = this.GetControl<Galbenia.Windows.Controls.XWPrintButton>("btnPrint");
            // The report action is fetched through GetControl like the visual controls, so the
            // layout registers it under the name "printAction".
            this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnOk = this.GetControl<Galbenia.Windows.Controls.Button>("btnOk");
            this.btnCancel = this.GetControl<Galbenia.Windows.Controls.CancelButton>("btnCancel");
            this.btnColse = this.GetControl<Galbenia.Windows.Controls.CloseButton>("btnColse");
            // The cast fixes the action type; a form given any other Action throws
            // InvalidCastException here.
            WPtypeInfoAction act = ((WPtypeInfoAction)(this.Action));
            // Closing carries CancelEventArgs, which lets DoClosing keep the window open by
            // setting Cancel.
            this.Closing += new System.EventHandler<System.ComponentModel.CancelEventArgs>(act.DoClosing);
            // Loaded hands control to the action once the form is shown, where initial field
            // values can be filled.
            this.Loaded += new System.EventHandler(act.DoFormLoaded);
            this.btnOk.Click += new System.EventHandler(act.btnOkClick);
            // btnCancel is a CancelButton, yet its click is still routed to the action's DoCancel
            // handler.
            this.btnCancel.Click += new System.EventHandler(act.DoCancel);
        }
    }
}
