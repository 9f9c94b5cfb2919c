/*
 * Binds a user drop-down, a password edit and OK and cancel buttons to a ChangeOPAction, which
 * handles both clicks. The edits are kept as internal fields.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using ClientCommonLibrary;
namespace IndustryTradeClient.SystemInfo
{
    public class ChangeOPForm : Form
    {
        internal DropDownEdit edtUsers;
        internal PasswordEdit edtPassword;
        internal Button btnOK;
        internal Button btnCancel;

        protected override void InitializeAction()
        {
            this.edtUsers = this.GetControl<DropDownEdit>("edtUsers");
            this.edtPassword = this.GetControl<PasswordEdit>("edtPassword");
            this.btnOK = this.GetControl<Button>("btnOK");
            // btnCancel is a plain Button, so cancelling goes through BtnCancelClick.
            this.btnCancel = this.GetControl<Button>("btnCancel");
            ChangeOPAction act = (ChangeOPAction)this.Action;
            this.btnOK.Click += new EventHandler(act.BtnOKClick);
            this.btnCancel.Click += new EventHandler(act.BtnCancelClick);
        }
    }
}
