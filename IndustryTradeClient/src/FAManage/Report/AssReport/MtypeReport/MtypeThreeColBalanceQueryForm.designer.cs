namespace IndustryTradeClient.FAManage.Report.AssReport.MtypeReport {
    using System;
    using System.Diagnostics;
    using Galbenia.Windows.Controls;
    
    
    public class MtypeThreeColBalanceQueryForm : Form {
        
        internal HiddenField queryParams;
        
        internal TreeView mySummary;
        
        internal Button btnAdd;
        
        internal Button btnSave;
        
        internal Button btnDelete;
        
        internal RadioButtonList Period;
        
        internal VPanel PeriodPanel;
        
        internal DropDownEdit beginPeriodEdit;
        
        internal DropDownEdit endPeriodEdit;
        
        internal VPanel DayPanel;
        
        internal DateEdit beginDayEdit;
        
        internal DateEdit endDayEdit;
        
        internal XWSelectorEdit edtAtype;
        
        internal XWSelectorEdit edtMtype;
        
        internal CheckBox chkAccount;
        
        internal Button btnOk;
        
        internal CloseButton btnClose;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            this.queryParams = this.GetControl<HiddenField>("queryParams");
            this.mySummary = this.GetControl<TreeView>("mySummary");
            this.btnAdd = this.GetControl<Button>("btnAdd");
            this.btnSave = this.GetControl<Button>("btnSave");
            this.btnDelete = this.GetControl<Button>("btnDelete");
            this.Period = this.GetControl<RadioButtonList>("Period");
            this.PeriodPanel = this.GetControl<VPanel>("PeriodPanel");
            this.beginPeriodEdit = this.GetControl<DropDownEdit>("beginPeriodEdit");
            this.endPeriodEdit = this.GetControl<DropDownEdit>("endPeriodEdit");
            this.DayPanel = this.GetControl<VPanel>("DayPanel");
            this.beginDayEdit = this.GetControl<DateEdit>("beginDayEdit");
            this.endDayEdit = this.GetControl<DateEdit>("endDayEdit");
            this.edtAtype = this.GetControl<XWSelectorEdit>("edtAtype");
            this.edtMtype = this.GetControl<XWSelectorEdit>("edtMtype");
            this.chkAccount = this.GetControl<CheckBox>("chkAccount");
            this.btnOk = this.GetControl<Button>("btnOk");
            this.btnClose = this.GetControl<CloseButton>("btnClose");
            MtypeThreeColBalanceQueryAction action = ((MtypeThreeColBalanceQueryAction)(this.Action));
            this.Loaded += new System.EventHandler(action.DoFormLoaded);
            this.mySummary.TreeNodeRendering += new System.EventHandler<Galbenia.Windows.Controls.TreeNodeRenderingEventArgs>(action.DoTreeNodeRendering);
            this.btnAdd.Click += new System.EventHandler(action.DoAddSummary);
            this.btnSave.Click += new System.EventHandler(action.DoSaveSummary);
            this.btnDelete.Click += new System.EventHandler(action.DoDeleSummary);
            this.Period.Change += new System.EventHandler(action.DoDateQuery);
            this.edtAtype.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.edtAtype_Selected);
            this.edtMtype.ButtonClick += new System.EventHandler(action.edtMtype_Click);
            this.btnOk.Click += new System.EventHandler(action.DoBtnOk);
        }
    }
}
