namespace CommonClient.BaseTypeInfo
{
    using System;
    using Carpa.Collections;
    using Galbenia.Windows.Controls;
    
    public class GPTypeInfoForm : Form
    {
        internal HiddenField hidParid;
        internal HiddenField hidTypeId;
        internal TextEdit fullName;
        internal XWSelectorEdit aTypeId;
        internal TextEdit edtNamePY;
        internal XWSelectorEdit oaTypeId;
        internal XWSelectorEdit paTypeId;
        internal MemoEdit edtComment;
        internal Label tipLabel;
        internal CheckBox ckbCopy;
        internal Button btnOK;
        internal CancelButton btnCancel;
        internal CloseButton btnColse;
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            hidParid = this.GetControl<HiddenField>("hidParid");
            hidTypeId = this.GetControl<HiddenField>("hidTypeId");
            fullName = this.GetControl<TextEdit>("fullName");
            aTypeId = this.GetControl<XWSelectorEdit>("aTypeId");
            edtNamePY = this.GetControl<TextEdit>("edtNamePY");
            oaTypeId = this.GetControl<XWSelectorEdit>("oaTypeId");
            paTypeId = this.GetControl<XWSelectorEdit>("paTypeId");
            edtComment = this.GetControl<MemoEdit>("edtComment");
            tipLabel = this.GetControl<Label>("tipLabel");
            ckbCopy = this.GetControl<CheckBox>("ckbCopy");
            btnOK = this.GetControl<Button>("btnOK");
            btnCancel = this.GetControl<CancelButton>("btnCancel");
            btnColse = this.GetControl<CloseButton>("btnColse");
            this.Closing += new System.EventHandler<System.ComponentModel.CancelEventArgs>(((GPTypeInfoAction)(this.Action)).DoClosing);
            this.fullName.LostFocus += new System.EventHandler(((GPTypeInfoAction)(this.Action)).DoFullNameLostFocus);
            this.fullName.GotFocus += new System.EventHandler(((GPTypeInfoAction)(this.Action)).DoFullNameGetFocus);
            this.aTypeId.GotFocus += new System.EventHandler(((GPTypeInfoAction)(this.Action)).DoIATypeGetFocus);
            this.edtNamePY.GotFocus += new System.EventHandler(((GPTypeInfoAction)(this.Action)).DoPYGetFocus);
            this.oaTypeId.GotFocus += new System.EventHandler(((GPTypeInfoAction)(this.Action)).DoOATypeGetFocus);
            this.paTypeId.GotFocus += new System.EventHandler(((GPTypeInfoAction)(this.Action)).DoPATypeGetFocus);
            this.edtComment.GotFocus += new System.EventHandler(((GPTypeInfoAction)(this.Action)).DoMemoGetFocus);
            this.btnOK.Click += new System.EventHandler(((GPTypeInfoAction)(this.Action)).DoOkClick);
            this.btnCancel.Click += new System.EventHandler(((GPTypeInfoAction)(this.Action)).DoCancel);
        }
    }
}
