/*
 * Binds the type-info form's controls, looked up by their string names, to fields and passes their
 * events to the page's action object. InitializeAction has to fill the fields before subscribing,
 * because each subscription reads a field. Closing, loss of focus on the full-name box, and the OK
 * and cancel clicks all go to MtypeInfoAction handlers.
 */
using System;
using Galbenia.Windows.Controls;
using System.ComponentModel;

namespace CommonClient.BaseTypeInfo
{
    public class MtypeInfoForm : Form
    {
        internal TextEdit txtUserCode;
        internal TextEdit txtFullName;
        internal TextEdit txtNamePY;
        internal MemoEdit txtComment;
        internal Button btnOk;
        internal CancelButton btnCancel;
        internal CloseButton btnColse;

        [System.Diagnostics.DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            this.txtUserCode = this.GetControl<Galbenia.Windows.Controls.TextEdit>("txtUserCode");
            this.txtFullName = this.GetControl<Galbenia.Windows.Controls.TextEdit>("txtFullName");
            this.txtNamePY = this.GetControl<Galbenia.Windows.Controls.TextEdit>("txtNamePY");
            this.txtComment = this.GetControl<Galbenia.Windows.Controls.MemoEdit>("txtComment");
            this.btnOk = this.GetControl<Galbenia.Windows.Controls.Button>("btnOk");
            this.btnCancel = this.GetControl<Galbenia.Windows.Controls.CancelButton>("btnCancel");
            this.btnColse = this.GetControl<Galbenia.Windows.Controls.CloseButton>("btnColse");
            // The explicit cast fails at run time unless the form's Action is an MtypeInfoAction,
            // so this form only works when paired with that action.
            MtypeInfoAction action = (MtypeInfoAction)this.Action;
            this.Closing += new System.EventHandler<CancelEventArgs>(action.DoClosing);
            this.txtFullName.LostFocus += new System.EventHandler(action.OnFullNameLostFocus);
            this.btnOk.Click += new System.EventHandler(action.btnOkClick);
            this.btnCancel.Click += new System.EventHandler(action.DoCancel);
        }
    }
}
