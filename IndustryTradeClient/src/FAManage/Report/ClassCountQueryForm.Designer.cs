namespace IndustryTradeClient.FAManage.Report
{
    using Galbenia.Windows.Controls;
    
    public partial class ClassCountQueryForm : Galbenia.Windows.Controls.Form 
    {

        internal TreeView accountBook;
        Button btnAdd;
        internal Button btnSave;
        internal Button btnDelete;
        internal XWSelectorEdit atypeBegin;
        internal XWSelectorEdit atypeEnd;
        internal CheckBox chkShowAtype;
        internal DropDownEdit cmbBeginLevel;
        internal DropDownEdit cmbEndLevel;
        internal DropDownEdit cmbBeginPeriod;
        internal DropDownEdit cmbEndPeriod;
        internal DropDownEdit CheckWaiBiName;
        internal RadioButtonList rblShowGroup;
        internal CheckBox chkAccount;
        internal CheckBox chkShowControl;
        internal CheckBox chkNoData;
        Button btnOk;

        protected override void InitializeAction()
        {
            this.accountBook = this.GetControl<TreeView>("accountBook");
            this.btnAdd = this.GetControl<Button>("btnAdd");
            this.btnSave = this.GetControl<Button>("btnSave");
            this.btnDelete = this.GetControl<Button>("btnDelete");
            this.atypeBegin = this.GetControl<XWSelectorEdit>("atypeBegin");
            this.atypeEnd = this.GetControl<XWSelectorEdit>("atypeEnd");
            this.chkShowAtype = this.GetControl<CheckBox>("chkShowAtype");
            this.cmbBeginLevel = this.GetControl<DropDownEdit>("cmbBeginLevel");
            this.cmbEndLevel = this.GetControl<DropDownEdit>("cmbEndLevel");
            this.cmbBeginPeriod = this.GetControl<DropDownEdit>("cmbBeginPeriod");
            this.cmbEndPeriod = this.GetControl<DropDownEdit>("cmbEndPeriod");
            this.CheckWaiBiName = this.GetControl<DropDownEdit>("CheckWaiBiName");
            this.rblShowGroup = this.GetControl<RadioButtonList>("rblShowGroup");
            this.chkAccount = this.GetControl<CheckBox>("chkAccount");
            this.chkShowControl = this.GetControl<CheckBox>("chkShowControl");
            this.chkNoData = this.GetControl<CheckBox>("chkNoData");
            this.btnOk = this.GetControl<Button>("btnOk");
            ClassCountQueryAction a = (ClassCountQueryAction) this.Action;
            this.btnAdd.Click += new System.EventHandler(a.InsertAccountBook_Click);
            this.btnSave.Click += new System.EventHandler(a.SaveAccountBook_Click);
            this.btnDelete.Click += new System.EventHandler(a.DeleteAccountBook_Click);
            this.chkShowAtype.Change += new System.EventHandler(a.chkShowAtype_Change);
            this.btnOk.Click += new System.EventHandler(a.OK_Click);
        }
    }
}
