/*
 * Connects the employee entry form's named controls to typed fields and routes its events to an
 * EmployeeInfoAction. InitializeAction first resolves every control by name with GetControl. It
 * then casts the form's Action and subscribes handlers for closing, the full name losing focus,
 * the stop check box, and the OK and cancel buttons. The lookups must come before the
 * subscriptions, because each subscription dereferences a field that the lookups fill.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Primitives;

namespace CommonClient.BaseTypeInfo
{
    public class EmployeeInfoForm : Form
    {
        internal HiddenField hidParid;
        internal HiddenField hidTypeId;
        internal TextEdit edtUserCode;
        internal DropDownEdit ddeSex;
        internal TextEdit edtFullName;
        internal XWSelectorEdit edtDType;
        internal TextEdit edtnamepy;
        internal DateEdit edtBirthday;
        internal TextEdit edtTel;
        internal DateEdit edtDate;
        internal TextEdit edtID;
        internal TextEdit edtEducation;
        internal TextEdit edtBirthPlace;
        internal TextEdit edthome;
        internal TextEdit edtbank;
        internal MemoEdit edtComment;
        internal CheckBox ckbCopy;
        internal CheckBox ckbStop;
        internal Button btnOK;
        internal CancelButton btnCancel;
        internal CloseButton btnColse;

        /// <summary>
        /// Runs once to bind controls and events. The hidden fields, the remaining editors and
        /// btnColse are only looked up here and get no handlers.
        /// </summary>
        protected override void InitializeAction()
        {
            this.hidParid = this.GetControl<HiddenField>("hidParid");
            this.hidTypeId = this.GetControl<HiddenField>("hidTypeId");
            this.edtUserCode = this.GetControl<TextEdit>("edtUserCode");
            this.ddeSex = this.GetControl<DropDownEdit>("ddeSex");
            this.edtFullName = this.GetControl<TextEdit>("edtFullName");
            this.edtDType = this.GetControl<XWSelectorEdit>("edtDType");
            this.edtnamepy = this.GetControl<TextEdit>("edtnamepy");
            this.edtBirthday = this.GetControl<DateEdit>("edtBirthday");
            this.edtTel = this.GetControl<TextEdit>("edtTel");
            this.edtDate = this.GetControl<DateEdit>("edtDate");
            this.edtID = this.GetControl<TextEdit>("edtID");
            this.edtEducation = this.GetControl<TextEdit>("edtEducation");
            this.edtBirthPlace = this.GetControl<TextEdit>("edtBirthPlace");
            this.edthome = this.GetControl<TextEdit>("edthome");
            this.edtbank = this.GetControl<TextEdit>("edtbank");
            this.edtComment = this.GetControl<MemoEdit>("edtComment");
            this.ckbCopy = this.GetControl<CheckBox>("ckbCopy");
            this.ckbStop = this.GetControl<CheckBox>("ckbStop ");
            this.btnOK = this.GetControl<Button>("btnOK");
            this.btnCancel = this.GetControl<CancelButton>("btnCancel");
            this.btnColse = this.GetControl<CloseButton>("btnColse");

            // This is a hard cast, so if the form's Action is not an EmployeeInfoAction it throws
            // InvalidCastException before any handler is attached.
            EmployeeInfoAction action = (EmployeeInfoAction)this.Action;
            // Closing passes CancelEventArgs, whose Cancel flag lets DoClosing ask for the close
            // to be stopped.
            this.Closing += new EventHandler<System.ComponentModel.CancelEventArgs>(action.DoClosing);
            this.edtFullName.LostFocus += new EventHandler(action.DoFullNameLostFocus);
            this.ckbStop.Click += new EventHandler(action.DoStopClick);
            this.btnOK.Click += new EventHandler(action.BtnOKClick);
            this.btnCancel.Click += new EventHandler(action.DoCancel);
        }
    }
}
