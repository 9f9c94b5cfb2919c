/*
 * Fills the logon window's fields with the controls found by name in its layout and sends their
 * events to handlers on the form's LogOnAction. InitializeAction resolves every control before
 * casting Action and subscribing, since the subscriptions dereference those fields. The user,
 * password and account editors, the QR code label, both login controls and the close button are
 * routed to that single action object.
 */
using System;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace MainFaceClient.SystemInfo
{
    public class LogOnForm : Form
    {
        /// <summary>
        /// Each field is assigned in InitializeAction from the layout control of the same name and
        /// is null before then.
        /// </summary>
        internal VBlock gridBlock;
        internal Image backImage;
        internal GridBlock logonBlock;
        internal TextEdit edtUser;
        internal PasswordEdit edtPassword;
        internal DropDownEdit edtAccount;
        internal CMDateEdit edtLoginDate;
        internal CMQRCodeImageButton btnQRcode;
        internal Label lblQRCode;
        internal HSpacer bHSpacer;
        internal CMImageButton btnLoginImage;
        internal Button btnLogin;
        internal Button btnClose;
        internal GridBlock QrCodeBlock;
        internal Image imgQrCode;

        public LogOnForm()
        {
        }

        protected override void InitializeAction()
        {
            gridBlock = GetControl<VBlock>("gridBlock");
            backImage = GetControl<Image>("backImage");
            logonBlock = GetControl<GridBlock>("logonBlock");
            edtUser = GetControl<TextEdit>("edtUser");
            edtPassword = GetControl<PasswordEdit>("edtPassword");
            edtAccount = GetControl<DropDownEdit>("edtAccount");
            edtLoginDate = GetControl<CMDateEdit>("edtLoginDate");
            btnQRcode = GetControl<CMQRCodeImageButton>("btnQRcode");
            lblQRCode = GetControl<Label>("lblQRCode");
            bHSpacer = GetControl<HSpacer>("bHSpacer");
            btnLoginImage = GetControl<CMImageButton>("btnLoginImage");
            btnLogin = GetControl<Button>("btnLogin");
            btnClose = GetControl<Button>("btnClose");
            QrCodeBlock = GetControl<GridBlock>("QrCodeBlock");
            imgQrCode = GetControl<Image>("imgQrCode");

            // The cast through object fails at runtime with InvalidCastException if the form's
            // action is not a LogOnAction.
            LogOnAction action = (LogOnAction)(object)Action;
            Closed += action.DoClosed;
            edtUser.Change += action.DoedtUserChange;
            edtUser.KeyPress += action.DoedtUserKeyPress;
            // The password editor reports only losing focus, while the user and account editors
            // report both Change and KeyPress.
            edtPassword.LostFocus += action.DoedtPasswordLostFocus;
            edtAccount.Change += action.DoedtAccountChange;
            edtAccount.KeyPress += action.DoedtAccountKeyPress;
            lblQRCode.Click += action.DoQRCodeClick;
            // The image button and the plain login button share DoLoginClick, so either one runs
            // the same login handler.
            btnLoginImage.Click += action.DoLoginClick;
            btnLogin.Click += action.DoLoginClick;
            btnClose.Click += action.DoCloseClick;
        }
    }
}
