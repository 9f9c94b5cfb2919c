namespace IndustryTradeClient.StockManage.Report {
    using Galbenia.Windows.Controls;
    using Galbenia.Windows.Controls.Extensions;
    using Grasp.IndustryTrade.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    
    
    public partial class ProduceModelEditorForm : Galbenia.Windows.Controls.Form {
        
        internal Galbenia.Windows.Controls.HiddenField retRecords;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnSave;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        
        internal Galbenia.Windows.Controls.TextEdit edtUserCode;
        
        internal Galbenia.Windows.Controls.TextEdit edtFullName;
        
        internal Galbenia.Windows.Controls.XWSelectorEdit edtPtype;
        
        internal Galbenia.Windows.Controls.TextEdit edtSummary;
        
        internal Galbenia.Windows.Controls.CheckBox chkAssemble;
        
        internal Galbenia.Windows.Controls.CheckBox chkSplit;
        
        internal Galbenia.Windows.Controls.Label lblCondition;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            this.retRecords = this.GetControl<Galbenia.Windows.Controls.HiddenField>("retRecords");
            this.btnPrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnSave = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnSave");
            this.btnHelp = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.edtUserCode = this.GetControl<Galbenia.Windows.Controls.TextEdit>("edtUserCode");
            this.edtFullName = this.GetControl<Galbenia.Windows.Controls.TextEdit>("edtFullName");
            this.edtPtype = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtPtype");
            this.edtSummary = this.GetControl<Galbenia.Windows.Controls.TextEdit>("edtSummary");
            this.chkAssemble = this.GetControl<Galbenia.Windows.Controls.CheckBox>("chkAssemble");
            this.chkSplit = this.GetControl<Galbenia.Windows.Controls.CheckBox>("chkSplit");
            this.lblCondition = this.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            Galbenia.Windows.Controls.SelectorColumn __卍grid卍selectorColumn1 = this.GetControl<Galbenia.Windows.Controls.SelectorColumn>("__卍grid卍selectorColumn1");
            Galbenia.Windows.Controls.SelectorColumn __卍grid卍selectorColumn2 = this.GetControl<Galbenia.Windows.Controls.SelectorColumn>("__卍grid卍selectorColumn2");
            Galbenia.Windows.Controls.XWNumberColumn __卍grid卍xWNumberColumn1 = this.GetControl<Galbenia.Windows.Controls.XWNumberColumn>("__卍grid卍xWNumberColumn1");
            Galbenia.Windows.Controls.XWNumberColumn __卍grid卍xWNumberColumn2 = this.GetControl<Galbenia.Windows.Controls.XWNumberColumn>("__卍grid卍xWNumberColumn2");
            ProduceModelEditorAction action = ((ProduceModelEditorAction)(this.Action));
            this.Loaded += new System.EventHandler(action.DoFormLoaded);
            this.btnSave.Click += new System.EventHandler(action.BtnSaveClick);
            this.btnHelp.Click += new System.EventHandler(action.HClick);
            this.btnClose.Click += new System.EventHandler(action.BtnCloseClick);
            this.edtUserCode.Change += new System.EventHandler(action.DoTitleChange);
            this.edtFullName.Change += new System.EventHandler(action.DoTitleChange);
            this.edtPtype.Change += new System.EventHandler(action.DoTitleChange);
            this.edtSummary.Change += new System.EventHandler(action.DoTitleChange);
            this.chkAssemble.Change += new System.EventHandler(action.DoTitleChange);
            this.chkSplit.Change += new System.EventHandler(action.DoTitleChange);
            this.grid.CellBeginEdit += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellBeginEditEventArgs>(action.CellBeginEdit);
            this.grid.ContextMenu += new System.EventHandler<Galbenia.Windows.Controls.DataGridContextMenuEventArgs>(action.DoContextMenu);
            this.grid.AfterDataBind += new System.EventHandler(action.DoAfterDataBind);
            this.grid.LostFocus += new System.EventHandler(action.DoGridLostFocus);
            __卍grid卍selectorColumn1.ButtonClick += new System.EventHandler<Galbenia.Windows.Controls.SelectorButtonClickEventArgs>(action.DoPtypeSelect);
            __卍grid卍selectorColumn1.EnterPress += new System.EventHandler<Galbenia.Windows.Controls.SelectorEnterPressEventArgs>(action.DoPtypeEnter);
            __卍grid卍selectorColumn1.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(action.DoPtypeChange);
            __卍grid卍selectorColumn2.ButtonClick += new System.EventHandler<Galbenia.Windows.Controls.SelectorButtonClickEventArgs>(action.DoPtypeSelect);
            __卍grid卍selectorColumn2.EnterPress += new System.EventHandler<Galbenia.Windows.Controls.SelectorEnterPressEventArgs>(action.DoPtypeEnter);
            __卍grid卍selectorColumn2.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(action.DoPtypeChange);
            __卍grid卍xWNumberColumn1.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(action.DoChange);
            __卍grid卍xWNumberColumn2.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(action.DoChange);
        }
    }
}
