namespace CommonClient.BaseTypeInfo
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
#if SILVERLIGHT
    using System.Windows.Controls;
#endif
    
    public class JtypeInfoForm : Galbenia.Windows.Controls.Form
    {
        
        internal Galbenia.Windows.Controls.TextEdit txtUserCode;
        
        internal Galbenia.Windows.Controls.TextEdit txtFullName;
        
        internal Galbenia.Windows.Controls.TextEdit txtNamePY;
        
        internal Galbenia.Windows.Controls.MemoEdit txtComment;
        
        internal Galbenia.Windows.Controls.Button btnOk;
        
        internal Galbenia.Windows.Controls.CancelButton btnCancel;
        
        internal Galbenia.Windows.Controls.CloseButton btnColse;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            this.txtUserCode = base.GetControl<Galbenia.Windows.Controls.TextEdit>("txtUserCode");
            this.txtFullName = base.GetControl<Galbenia.Windows.Controls.TextEdit>("txtFullName");
            this.txtNamePY = base.GetControl<Galbenia.Windows.Controls.TextEdit>("txtNamePY");
            this.txtComment = base.GetControl<Galbenia.Windows.Controls.MemoEdit>("txtComment");
            this.btnOk = base.GetControl<Galbenia.Windows.Controls.Button>("btnOk");
            this.btnCancel = base.GetControl<Galbenia.Windows.Controls.CancelButton>("btnCancel");
            this.btnColse = base.GetControl<Galbenia.Windows.Controls.CloseButton>("btnColse");
            JtypeInfoAction a = ((JtypeInfoAction)(this.Action));
            this.Closing += new System.EventHandler<System.ComponentModel.CancelEventArgs>(a.DoClosing);
            this.Loaded += new System.EventHandler(a.DoLoaded);
            this.txtFullName.LostFocus += new System.EventHandler(a.OnFullNameLostFocus);
            this.btnOk.Click += new System.EventHandler(a.btnOkClick);
            this.btnCancel.Click += new System.EventHandler(a.DoCancel);
            this.btnColse.Click += new System.EventHandler(a.DoCloseClick);
        }
    }
}
