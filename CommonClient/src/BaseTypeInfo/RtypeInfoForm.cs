/*
 * Binds the Rtype edit form's markup controls to typed fields and connects them to
 * RtypeInfoAction. InitializeAction fetches each control by name, then casts Action and subscribes
 * the handlers for closing, leaving the full-name field, OK and Cancel. RtypeInfoAction.Initialize
 * copies the editor fields set here, so these fields must be filled before it runs.
 */
using System.ComponentModel;
using System.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary;
using ClientCommonLibrary.Common;
using Grasp.IndustryTrade.Controls.CMControls;


namespace CommonClient.BaseTypeInfo
{
    public class RtypeInfoForm : Galbenia.Windows.Controls.Form
    {
        /// <summary>
        /// Hidden fields hold values that the user does not see. Here they are only looked up.
        /// </summary>
        internal HiddenField hidParid;
        internal HiddenField hidTypeId;
        internal TextEdit edtUserCode;
        internal TextEdit edtFullName;
        internal TextEdit edtNamePY;
        internal MemoEdit edtComment;
        internal CheckBox ckbCopy;
        internal CheckBox ckbStop;
        internal Button btnOK;
        internal CancelButton btnCancel;
        internal CloseButton btnColse;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            this.hidParid = base.GetControl<Galbenia.Windows.Controls.HiddenField>("hidParid");
            this.hidTypeId = base.GetControl<Galbenia.Windows.Controls.HiddenField>("hidTypeId");
            this.edtUserCode = base.GetControl<Galbenia.Windows.Controls.TextEdit>("edtUserCode");
            this.edtFullName = base.GetControl<Galbenia.Windows.Controls.TextEdit>("edtFullName");
            this.edtNamePY = base.GetControl<Galbenia.Windows.Controls.TextEdit>("edtNamePY");
            this.edtComment = base.GetControl<Galbenia.Windows.Controls.MemoEdit>("edtComment");
            this.ckbCopy = base.GetControl<Galbenia.Windows.Controls.CheckBox>("ckbCopy");
            this.ckbStop = base.GetControl<Galbenia.Windows.Controls.CheckBox>("ckbStop ");
            this.btnOK = base.GetControl<Galbenia.Windows.Controls.Button>("btnOK");
            this.btnCancel = base.GetControl<Galbenia.Windows.Controls.CancelButton>("btnCancel");
            this.btnColse = base.GetControl<Galbenia.Windows.Controls.CloseButton>("btnColse");
            // The cast throws if the form's action is not an RtypeInfoAction.
            RtypeInfoAction Action = ((RtypeInfoAction)(this.Action));
            this.Closing += new System.EventHandler<System.ComponentModel.CancelEventArgs>(Action.DoClosing);
            // Leaving the full-name editor calls DoFullNameLostFocus, which rewrites the pinyin
            // field from the full name.
            this.edtFullName.LostFocus += new System.EventHandler(Action.DoFullNameLostFocus);
            this.btnOK.Click += new System.EventHandler(Action.btnOKClick);
            this.btnCancel.Click += new System.EventHandler(Action.DoCancel);
        }
    }
}
