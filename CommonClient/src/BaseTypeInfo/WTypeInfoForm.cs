/*
 * Binds the controls of a type-info editing form to fields by their markup names, then hands the
 * form's closing, the full-name box losing focus, and the OK and Cancel clicks to the form's
 * WTypeInfoAction, which holds the handling logic. The binding must run before any handler is
 * attached, since handlers are attached to the bound controls.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using Carpa.Collections;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;

namespace CommonClient.BaseTypeInfo
{
    public class WTypeInfoForm : Form
    {
        internal TextEdit edtUserCode;
        internal TextEdit edtNamePY;
        internal TextEdit edtFullName;
        internal MemoEdit edtComment;
        internal CheckBox ckbCopy;
        internal CheckBox ckbStop;
        internal HiddenField hidParid;
        internal HiddenField hidTypeId;
        internal Button btnOK;
        internal CancelButton btnCancel;
        internal CloseButton btnColse;
        /// <summary>
        /// Runs when the form sets up its action; each field is looked up by its markup name, so
        /// renaming a control in the markup means changing the string here as well.
        /// </summary>
        [DebuggerNonUserCode]
		protected override void InitializeAction()
		{
            edtUserCode = GetControl<TextEdit>("edtUserCode");
            edtNamePY = GetControl<TextEdit>("edtNamePY");
            edtFullName = GetControl<TextEdit>("edtFullName");
            edtComment = GetControl<MemoEdit>("edtComment");
            ckbCopy = GetControl<CheckBox>("ckbCopy");
            ckbStop = GetControl<CheckBox>("ckbStop ");
            hidParid = GetControl<HiddenField>("hidParid");
            hidTypeId = GetControl<HiddenField>("hidTypeId");
            btnOK = GetControl<Button>("btnOK");
            btnCancel = GetControl<CancelButton>("btnCancel");
            btnColse = GetControl<CloseButton>("btnColse");
			// The form's Action must be a WTypeInfoAction, or this cast throws and no handlers are
			// attached.
			WTypeInfoAction WTypeInfoAction = (WTypeInfoAction) Action;
            this.Closing += new EventHandler<CancelEventArgs>(WTypeInfoAction.DoClosing);
            edtFullName.LostFocus += new EventHandler(WTypeInfoAction.DoFullNameLostFocus);
            btnOK.Click += new EventHandler(WTypeInfoAction.btnOKClick);
            btnCancel.Click += new EventHandler(WTypeInfoAction.DoCancel);
		}
    }
}
