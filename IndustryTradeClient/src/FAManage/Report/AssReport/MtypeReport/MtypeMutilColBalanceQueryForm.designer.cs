namespace IndustryTradeClient.FAManage.Report.AssReport.MtypeReport {
    using System;
    using System.Diagnostics;
    using Galbenia.Windows.Controls;
    
    
    public class MtypeMutilColBalanceQueryForm : Form {
        
        internal HiddenField queryParams;
        
        internal TreeView mySummary;
        
        internal Button btnAdd;
        
        internal Button btnSave;
        
        internal Button btnDelete;
        
        internal TreeView myAtype;
        
        internal RadioButtonList Period;
        
        internal VPanel PeriodPanel;
        
        internal DropDownEdit beginPeriodEdit;
        
        internal DropDownEdit endPeriodEdit;
        
        internal VPanel DayPanel;
        
        internal DateEdit beginDayEdit;
        
        internal DateEdit endDayEdit;
        
        internal XWSelectorEdit edtMtype;
        
        internal CheckBox chkAccount;
        
        internal Button btnAddAType;
        
        internal Button btnEditAType;
        
        internal Button btnDeleteAType;
        
        internal Button btnOk;
        
        internal CancelButton btnClose;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            this.queryParams = this.GetControl<HiddenField>("queryParams");
            this.mySummary = this.GetControl<TreeView>("mySummary");
            this.btnAdd = this.GetControl<Button>("btnAdd");
            this.btnSave = this.GetControl<Button>("btnSave");
            this.btnDelete = this.GetControl<Button>("btnDelete");
            this.myAtype = this.GetControl<TreeView>("myAtype");
            this.Period = this.GetControl<RadioButtonList>("Period");
            this.PeriodPanel = this.GetControl<VPanel>("PeriodPanel");
            this.beginPeriodEdit = this.GetControl<DropDownEdit>("beginPeriodEdit");
            this.endPeriodEdit = this.GetControl<DropDownEdit>("endPeriodEdit");
            this.DayPanel = this.GetControl<VPanel>("DayPanel");
            this.beginDayEdit = this.GetControl<DateEdit>("beginDayEdit");
            this.endDayEdit = this.GetControl<DateEdit>("endDayEdit");
            this.edtMtype = this.GetControl<XWSelectorEdit>("edtMtype");
            this.chkAccount = this.GetControl<CheckBox>("chkAccount");
            this.btnAddAType = this.GetControl<Button>("btnAddAType");
            this.btnEditAType = this.GetControl<Button>("btnEditAType");
            this.btnDeleteAType = this.GetControl<Button>("btnDeleteAType");
            this.btnOk = this.GetControl<Button>("btnOk");
            this.btnClose = this.GetControl<CancelButton>("btnClose");
            MtypeMutilColBalanceQueryAction action = ((MtypeMutilColBalanceQueryAction)(this.Action));
            this.Loaded += new System.EventHandler(action.DoFormLoaded);
            this.mySummary.TreeNodeRendering += new System.EventHandler<Galbenia.Windows.Controls.TreeNodeRenderingEventArgs>(action.DoTreeNodeRendering);
            this.btnAdd.Click += new System.EventHandler(action.DoAddSummary);
            this.btnSave.Click += new System.EventHandler(action.DoSaveSummary);
            this.btnDelete.Click += new System.EventHandler(action.DoDeleSummary);
            this.myAtype.TreeNodeRendering += new System.EventHandler<Galbenia.Windows.Controls.TreeNodeRenderingEventArgs>(action.DoTreeNodeRendering2);
            this.myAtype.SelectionChanged += new System.EventHandler(action.DoSelectionChanged2);
            this.Period.Change += new System.EventHandler(action.DoDateQuery);
            this.btnAddAType.Click += new System.EventHandler(action.DoBtnAddClick);
            this.btnEditAType.Click += new System.EventHandler(action.DoBtnEditClick);
            this.btnDeleteAType.Click += new System.EventHandler(action.DoBtnDeleteClick);
            this.btnOk.Click += new System.EventHandler(action.DoBtnOk);
        }
    }
}
