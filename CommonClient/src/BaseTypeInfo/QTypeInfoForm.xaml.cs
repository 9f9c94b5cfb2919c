/*
 * Binds the named controls of the QTypeInfo gaml layout to fields, then routes the form's events
 * to QTypeInfoAction. Closing, losing focus on the full name, OK and Cancel go to the action's
 * handlers, while the hidden fields and the close button are only bound here.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Controls;

namespace CommonClient.BaseTypeInfo
{
    public class QTypeInfoForm : Galbenia.Windows.Controls.Form
    {
        internal Galbenia.Windows.Controls.HiddenField hidParid;
        internal Galbenia.Windows.Controls.HiddenField hidTypeId;
        internal Galbenia.Windows.Controls.TextEdit edtUserCode;
        internal Galbenia.Windows.Controls.TextEdit edtFullName;
        internal Galbenia.Windows.Controls.TextEdit edtNamePY;
        internal Galbenia.Windows.Controls.MemoEdit edtComment;
        internal Galbenia.Windows.Controls.CheckBox ckbCopy;
        internal Galbenia.Windows.Controls.CheckBox ckbStop;
        internal Galbenia.Windows.Controls.Button btnOK;
        internal Galbenia.Windows.Controls.CancelButton btnCancel;
        internal Galbenia.Windows.Controls.CloseButton btnColse;

        protected override void InitializeAction()
        {
            // Each string must match a control name in the gaml layout, because the lookup is by
            // name.
            hidParid = GetControl<Galbenia.Windows.Controls.HiddenField>("hidParid");
            hidTypeId = GetControl<Galbenia.Windows.Controls.HiddenField>("hidTypeId");
            edtUserCode = GetControl<Galbenia.Windows.Controls.TextEdit>("edtUserCode");
            edtFullName = GetControl<Galbenia.Windows.Controls.TextEdit>("edtFullName");
            edtNamePY = GetControl<Galbenia.Windows.Controls.TextEdit>("edtNamePY");
            edtComment = GetControl<Galbenia.Windows.Controls.MemoEdit>("edtComment");
            ckbCopy = GetControl<Galbenia.Windows.Controls.CheckBox>("ckbCopy");
            ckbStop = GetControl<Galbenia.Windows.Controls.CheckBox>("ckbStop ");
            btnOK = GetControl<Galbenia.Windows.Controls.Button>("btnOK");
            btnCancel = GetControl<Galbenia.Windows.Controls.CancelButton>("btnCancel");
            btnColse = GetControl<Galbenia.Windows.Controls.CloseButton>("btnColse");
            // The cast assumes the form's Action is a QTypeInfoAction; any other type throws
            // InvalidCastException here, before any handler is attached.
            var action =(QTypeInfoAction) Action;

            Closing += action.DoClosing;
            // Leaving the full-name field regenerates the pinyin code field from the name.
            edtFullName.LostFocus += action.DoFullNameLostFocus;
            // The OK click starts the save through the action, which validates the input and calls
            // the service.
            btnOK.Click += action.btnOKClick;
            btnCancel.Click += action.DoCancel;
        }

        public QTypeInfoForm()
        {
        }
    }
}
