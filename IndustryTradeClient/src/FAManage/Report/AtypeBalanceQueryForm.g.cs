#pragma warning disable 1591

namespace IndustryTradeClient.FAManage.Report {
    
    
    public class AtypeBalanceQueryForm : Galbenia.Windows.Controls.Form {
        
        internal Galbenia.Windows.Controls.TreeView accountBook;
        
        internal Galbenia.Windows.Controls.Button btnAdd;
        
        internal Galbenia.Windows.Controls.Button btnSave;
        
        internal Galbenia.Windows.Controls.Button btnDelete;
        
        internal Galbenia.Windows.Controls.XWSelectorEdit atypeBegin;
        
        internal Galbenia.Windows.Controls.XWSelectorEdit atypeEnd;
        
        internal Galbenia.Windows.Controls.CheckBox chkAtype;
        
        internal Galbenia.Windows.Controls.DropDownEdit ddeStartLevel;
        
        internal Galbenia.Windows.Controls.DropDownEdit ddeEndLevel;
        
        internal Galbenia.Windows.Controls.DropDownEdit ddeAtype;
        
        internal Galbenia.Windows.Controls.DropDownEdit ddeAccountYear;
        
        internal Galbenia.Windows.Controls.DropDownEdit ddeStartPeriod;
        
        internal Galbenia.Windows.Controls.DropDownEdit ddeEndPeriod;
        
        internal Galbenia.Windows.Controls.TextEdit txtBanaceLarger;
        
        internal Galbenia.Windows.Controls.TextEdit txtBanaceLess;
        
        internal Galbenia.Windows.Controls.DropDownEdit ddpCurrency;
        
        internal Galbenia.Windows.Controls.CheckBox chkAccounte;
        
        internal Galbenia.Windows.Controls.CheckBox chkNoMoney;
        
        internal Galbenia.Windows.Controls.CheckBox chkNoData;
        
        internal Galbenia.Windows.Controls.CloseButton btnClose;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            this.accountBook = this.GetControl<Galbenia.Windows.Controls.TreeView>("accountBook");
            this.btnAdd = this.GetControl<Galbenia.Windows.Controls.Button>("btnAdd");
            this.btnSave = this.GetControl<Galbenia.Windows.Controls.Button>("btnSave");
            this.btnDelete = this.GetControl<Galbenia.Windows.Controls.Button>("btnDelete");
            this.atypeBegin = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("atypeBegin");
            this.atypeEnd = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("atypeEnd");
            this.chkAtype = this.GetControl<Galbenia.Windows.Controls.CheckBox>("chkAtype");
            this.ddeStartLevel = this.GetControl<Galbenia.Windows.Controls.DropDownEdit>("ddeStartLevel");
            this.ddeEndLevel = this.GetControl<Galbenia.Windows.Controls.DropDownEdit>("ddeEndLevel");
            this.ddeAtype = this.GetControl<Galbenia.Windows.Controls.DropDownEdit>("ddeAtype");
            this.ddeAccountYear = this.GetControl<Galbenia.Windows.Controls.DropDownEdit>("ddeAccountYear");
            this.ddeStartPeriod = this.GetControl<Galbenia.Windows.Controls.DropDownEdit>("ddeStartPeriod");
            this.ddeEndPeriod = this.GetControl<Galbenia.Windows.Controls.DropDownEdit>("ddeEndPeriod");
            this.txtBanaceLarger = this.GetControl<Galbenia.Windows.Controls.TextEdit>("txtBanaceLarger");
            this.txtBanaceLess = this.GetControl<Galbenia.Windows.Controls.TextEdit>("txtBanaceLess");
            this.ddpCurrency = this.GetControl<Galbenia.Windows.Controls.DropDownEdit>("ddpCurrency");
            this.chkAccounte = this.GetControl<Galbenia.Windows.Controls.CheckBox>("chkAccounte");
            this.chkNoMoney = this.GetControl<Galbenia.Windows.Controls.CheckBox>("chkNoMoney");
            this.chkNoData = this.GetControl<Galbenia.Windows.Controls.CheckBox>("chkNoData");
            Galbenia.Windows.Controls.Button __button1 = this.GetControl<Galbenia.Windows.Controls.Button>("__button1");
            this.btnClose = this.GetControl<Galbenia.Windows.Controls.CloseButton>("btnClose");
            IndustryTradeClient.FAManage.Report.AtypeBalanceQueryAction temp = ((IndustryTradeClient.FAManage.Report.AtypeBalanceQueryAction)(this.Action));

            this.btnAdd.Click += new System.EventHandler(temp.InsertAccountBook_Click);

            this.btnSave.Click += new System.EventHandler(temp.SaveAccountBook_Click);

            this.btnDelete.Click += new System.EventHandler(temp.DeleteAccountBook_Click);

            this.chkAtype.Click += new System.EventHandler(temp.chkAtype_Click);

            __button1.Click += new System.EventHandler(temp.OK_Click);

        }
    }
}

#pragma warning restore 1591
