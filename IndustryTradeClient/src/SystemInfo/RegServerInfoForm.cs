/*
 * Binds a details form and its two buttons to a RegServerInfoAction. The form has text edits for
 * name, address, phone, email and contact, plus a multi-line remark. InitializeAction resolves
 * eight controls, casts the form's Action and subscribes only the two button clicks. The text
 * edits have no handlers, so their values reach the action only through the fields.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.SystemInfo
{
    public class RegServerInfoForm : global::Galbenia.Windows.Controls.Form
    {
        internal Galbenia.Windows.Controls.TextEdit txtName;
        internal Galbenia.Windows.Controls.TextEdit txtAddress;
        internal Galbenia.Windows.Controls.TextEdit txtPhone;
        internal Galbenia.Windows.Controls.TextEdit txtEmail;
        internal Galbenia.Windows.Controls.TextEdit txtContact;
        /// <summary>
        /// The remark is a MemoEdit, unlike the other inputs, which are TextEdit.
        /// </summary>
        internal Galbenia.Windows.Controls.MemoEdit txtRemark;
        internal Galbenia.Windows.Controls.Button btnOk;
        internal Galbenia.Windows.Controls.Button btnCancel;

        /// <summary>
        /// Marked as non-user code for the debugger. All lookups precede the subscriptions, so both
        /// buttons are assigned before their Click events are used.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            this.txtName = this.GetControl<Galbenia.Windows.Controls.TextEdit>("txtName");
            this.txtAddress = this.GetControl<Galbenia.Windows.Controls.TextEdit>("txtAddress");
            this.txtPhone = this.GetControl<Galbenia.Windows.Controls.TextEdit>("txtPhone");
            this.txtEmail = this.GetControl<Galbenia.Windows.Controls.TextEdit>("txtEmail");
            this.txtContact = this.GetControl<Galbenia.Windows.Controls.TextEdit>("txtContact");
            this.txtRemark = this.GetControl<Galbenia.Windows.Controls.MemoEdit>("txtRemark");
            this.btnOk = this.GetControl<Galbenia.Windows.Controls.Button>("btnOk");
            this.btnCancel = this.GetControl<Galbenia.Windows.Controls.Button>("btnCancel");
            // Direct cast; a different Action type throws InvalidCastException before either
            // button is wired.
            RegServerInfoAction action = ((RegServerInfoAction)(this.Action));
            this.btnOk.Click += new System.EventHandler(action.btnOkClick);
            this.btnCancel.Click += new System.EventHandler(action.btnCancelClick);
        }

        /// <summary>
        /// Empty; all wiring happens in InitializeAction.
        /// </summary>
        public RegServerInfoForm()
        {
        }
    }
}
