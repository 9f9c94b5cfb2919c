using Galbenia.Windows.Controls;

namespace CommonClient.BaseTypeInfo
{
    public class TItypeInfoForm : Form
    {
        internal HiddenField hidParid;
        internal HiddenField hidTypeId;
        internal TextEdit edtUserCode;
        internal TextEdit edtFullName;
        internal TextEdit edtNamePY;
        internal TextEdit edtName;
        internal XWSelectorEdit edtEtype;
        internal CheckBox chkBuy;
        internal CheckBox chkProduce;
        internal CheckBox chkConsign;
        internal MemoEdit edtStandard;
        internal MemoEdit edtComment;
        internal CheckBox ckbCopy;
        internal CheckBox ckbStop;
        internal Button btnOK;
        internal CancelButton btnCancel;
        internal CloseButton btnColse;

        protected override void InitializeAction()
        {
            this.hidParid = this.GetControl<HiddenField>("hidParid");
            this.hidTypeId = this.GetControl<HiddenField>("hidTypeId");
            this.edtUserCode = this.GetControl<TextEdit>("edtUserCode");
            this.edtFullName = this.GetControl<TextEdit>("edtFullName");
            this.edtNamePY = this.GetControl<TextEdit>("edtNamePY");
            this.edtName = this.GetControl<TextEdit>("edtName");
            this.edtEtype = this.GetControl<XWSelectorEdit>("edtEtype");
            this.chkBuy = this.GetControl<CheckBox>("chkBuy");
            this.chkProduce = this.GetControl<CheckBox>("chkProduce");
            this.chkConsign = this.GetControl<CheckBox>("chkConsign");
            this.edtStandard = this.GetControl<MemoEdit>("edtStandard");
            this.edtComment = this.GetControl<MemoEdit>("edtComment");
            this.ckbCopy = this.GetControl<CheckBox>("ckbCopy");
            this.ckbStop = this.GetControl<CheckBox>("ckbStop ");
            this.btnOK = this.GetControl<Button>("btnOK");
            this.btnCancel = this.GetControl<CancelButton>("btnCancel");
            this.btnColse = this.GetControl<CloseButton>("btnColse");
            TItypeInfoAction
            action = (TItypeInfoAction)this.Action;
            this.Closing += new System.EventHandler<System.ComponentModel.CancelEventArgs>(action.DoClosing);
            edtFullName.LostFocus += new System.EventHandler(action.FullNameLostFocus);
            chkBuy.Click += new System.EventHandler(action.chkBuyClick);
            chkProduce.Click += new System.EventHandler(action.chkProduceClick);
            chkConsign.Click += new System.EventHandler(action.chkConsignClick);
            edtStandard.EnterPress += new System.EventHandler<Galbenia.Windows.Controls.EnterPressEventArgs>(action.DoStandardEnterPress);
            ckbStop.Click += new System.EventHandler(action.DoStopClick);
            this.btnOK.Click += new System.EventHandler(action.BtnOKClick);
            this.btnCancel.Click += new System.EventHandler(action.DoCancel);
        }
    }
}
