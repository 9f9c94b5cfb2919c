/*
 * Wires an OA password setting dialog: the account drop-down, the user id and password text
 * editors, and two buttons are kept in fields. OK goes to BtnSetOaClick and close goes to
 * btnCloseClick on SetOAAction. The form only gathers references and does this wiring; no values
 * are read here.
 */
namespace IndustryTradeClient.SystemInfo
{
    using System.Diagnostics;
    using Galbenia.Windows.Controls;


    /// OA口令设置
    public class SetOAForm : Form
    {

        internal DropDownEdit selAccount;
        internal TextEdit txtUserId;
        internal TextEdit txtPassword;
        internal Button btnOK;
        internal Button btnClose;
        ///   控件初始化方法
        [DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            this.selAccount = this.GetControl<Galbenia.Windows.Controls.DropDownEdit>("selAccount");
            this.txtUserId = this.GetControl<Galbenia.Windows.Controls.TextEdit>("txtUserId");
            this.txtPassword = this.GetControl<Galbenia.Windows.Controls.TextEdit>("txtPassword");
            this.btnOK = this.GetControl<Galbenia.Windows.Controls.Button>("btnOK");
            this.btnClose = this.GetControl<Galbenia.Windows.Controls.Button>("btnClose");
            // The cast requires the Action to be a SetOAAction; otherwise it throws before any
            // handler is attached.
            SetOAAction action = ((SetOAAction)(this.Action));
            this.btnOK.Click += new System.EventHandler(action.BtnSetOaClick);
            this.btnClose.Click += new System.EventHandler(action.btnCloseClick);
        }
    }
}
