/*
 * Binds an editing form's controls to CustomerInfoAction. InitializeAction first fills each field
 * by looking up its control by name, then casts the form's Action and routes the closing, the
 * full-name box losing focus, and the OK and Cancel clicks to that action's methods. The form
 * keeps no state beyond the control references.
 */
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Grasp.IndustryTrade.Controls.CMControls;

namespace CommonClient.BaseTypeInfo
{
    public class CustomerInfoForm : Form
    {
        internal HiddenField hidParid;
        internal HiddenField hidTypeId;
        internal CMTitleLable lblTitle;
        internal TextEdit edtUserCode;
        internal TextEdit edtFullName;
        internal TextEdit edtNamePY;
        internal MemoEdit edtComment;
        internal CheckBox ckbCopy;
        internal CheckBox ckbStop;
        internal Galbenia.Windows.Controls.Button btnOK;
        internal CancelButton btnCancel;
        internal CloseButton bClose;

        public CustomerInfoForm()
        {
        }
        /// <summary>
        /// The lookups come before the handler lines, which read these fields.
        /// </summary>
        protected override void InitializeAction()
        {
                hidParid = GetControl<HiddenField>("hidParid");
                hidTypeId = GetControl<HiddenField>("hidTypeId");
                lblTitle = GetControl<CMTitleLable>("lblTitle");
                edtUserCode = GetControl<TextEdit>("edtUserCode");
                edtFullName = GetControl<TextEdit>("edtFullName");
                edtNamePY = GetControl<TextEdit>("edtNamePY");
                edtComment = GetControl<MemoEdit>("edtComment");
                ckbCopy = GetControl<CheckBox>("ckbCopy");
                ckbStop = GetControl<CheckBox>("ckbStop ");
                btnOK = GetControl<Galbenia.Windows.Controls.Button>("btnOK");
                btnCancel = GetControl<CancelButton>("btnCancel");
                bClose = GetControl<CloseButton>("bClose");

                // Any Action type other than CustomerInfoAction throws InvalidCastException here,
                // before a handler is attached.
                CustomerInfoAction Action_ = (CustomerInfoAction)Action;
                this.Closing += new EventHandler<System.ComponentModel.CancelEventArgs>(Action_.DoClosing);
                this.edtFullName.LostFocus += new EventHandler(Action_.DoFullNameLostFocus);
                this.btnOK.Click += new EventHandler(Action_.btnOKClick);
                this.btnCancel.Click += new EventHandler(Action_.DoCancel);
        }
    }
}
