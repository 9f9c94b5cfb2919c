namespace IndustryTradeClient.FAManage.Report {
    
    
    /// <summary>
    /// EveryDayQueryForm
    /// </summary>
    public class EveryDayQueryForm : Galbenia.Windows.Controls.Form {
        internal Galbenia.Windows.Controls.TreeView accountBook;
        internal Galbenia.Windows.Controls.Button btnAdd;
        internal Galbenia.Windows.Controls.Button btnSave;
        internal Galbenia.Windows.Controls.Button btnDelete;
        internal Galbenia.Windows.Controls.XWSelectorEdit atype;
        internal Galbenia.Windows.Controls.RadioButtonList Period;
        internal Galbenia.Windows.Controls.DropDownEdit beginPeriodEdit;
        internal Galbenia.Windows.Controls.DropDownEdit endPeriodEdit;
        internal Galbenia.Windows.Controls.DateEdit beginDayEdit;
        internal Galbenia.Windows.Controls.DateEdit endDayEdit;
        internal Galbenia.Windows.Controls.DropDownEdit CheckWaiBiName;
        internal Galbenia.Windows.Controls.CheckBox chkAccounte;
        internal Galbenia.Windows.Controls.RadioButtonList btnExpanded;
        internal Galbenia.Windows.Controls.RadioButtonList btnShowAType;
        internal Galbenia.Windows.Controls.Button btnOk;
        internal Galbenia.Windows.Controls.CloseButton btnClose;
        /// <summary>
        /// This method is called after the instance of the form is created.
        /// </summary>
        /// <remarks>
        /// Here, you can initialize controls and establish data bindings. You can also read values from the context and populate controls manually.
        /// </remarks>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            this.accountBook = this.GetControl<Galbenia.Windows.Controls.TreeView>("accountBook");
            this.btnAdd = this.GetControl<Galbenia.Windows.Controls.Button>("btnAdd");
            this.btnSave = this.GetControl<Galbenia.Windows.Controls.Button>("btnSave");
            this.btnDelete = this.GetControl<Galbenia.Windows.Controls.Button>("btnDelete");
            this.atype = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("atype");
            this.Period = this.GetControl<Galbenia.Windows.Controls.RadioButtonList>("Period");
            this.beginPeriodEdit = this.GetControl<Galbenia.Windows.Controls.DropDownEdit>("beginPeriodEdit");
            this.endPeriodEdit = this.GetControl<Galbenia.Windows.Controls.DropDownEdit>("endPeriodEdit");
            this.beginDayEdit = this.GetControl<Galbenia.Windows.Controls.DateEdit>("beginDayEdit");
            this.endDayEdit = this.GetControl<Galbenia.Windows.Controls.DateEdit>("endDayEdit");
            this.CheckWaiBiName = this.GetControl<Galbenia.Windows.Controls.DropDownEdit>("CheckWaiBiName");
            this.chkAccounte = this.GetControl<Galbenia.Windows.Controls.CheckBox>("chkAccounte");
            this.btnExpanded = this.GetControl<Galbenia.Windows.Controls.RadioButtonList>("btnExpanded");
            this.btnShowAType = this.GetControl<Galbenia.Windows.Controls.RadioButtonList>("btnShowAType");
            this.btnOk = this.GetControl<Galbenia.Windows.Controls.Button>("btnOk");
            this.btnClose = this.GetControl<Galbenia.Windows.Controls.CloseButton>("btnClose");
            EveryDayQueryAction action = ((EveryDayQueryAction)(this.Action));
            this.btnAdd.Click += new System.EventHandler(action.InsertAccountBook_Click);
            this.btnSave.Click += new System.EventHandler(action.SaveAccountBook_Click);
            this.btnDelete.Click += new System.EventHandler(action.DeleteAccountBook_Click);
            this.Period.Change += new System.EventHandler(action.DoDateQuery);
            this.btnOk.Click += new System.EventHandler(action.OK_Click);
        }
    }
}
