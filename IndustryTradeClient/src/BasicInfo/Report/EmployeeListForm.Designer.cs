namespace IndustryTradeClient.BasicInfo.Report {
    using Galbenia.Windows.Controls;
    using Galbenia.Windows.Controls.Extensions;
    using Grasp.IndustryTrade.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    
    
    public partial class EmployeeListForm : Galbenia.Windows.Controls.Form {
        
        internal Galbenia.Windows.Controls.HiddenField parID;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnPrior;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClassed;
        
        internal Galbenia.Windows.Controls.PopupMenu meSaveBase;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnModify;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDelete;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnSubClass;
        
        internal Galbenia.Windows.Controls.PopupMenu meSaveSubBase;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnList;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        
        internal Galbenia.Windows.Controls.Label lblClassPath;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        
        internal Galbenia.Windows.Controls.TreeView BaseInfoTree;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMCheckBox chkExpandAll;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            this.parID = this.GetControl<Galbenia.Windows.Controls.HiddenField>("parID");
            this.btnPrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnRefresh = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
            this.btnPrior = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnPrior");
            this.btnClassed = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClassed");
            this.meSaveBase = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("meSaveBase");
            Galbenia.Windows.Controls.MenuItem __menuItem1 = this.GetControl<Galbenia.Windows.Controls.MenuItem>("__menuItem1");
            this.btnModify = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnModify");
            this.btnDelete = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDelete");
            this.btnSubClass = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnSubClass");
            this.meSaveSubBase = this.GetControl<Galbenia.Windows.Controls.PopupMenu>("meSaveSubBase");
            Galbenia.Windows.Controls.MenuItem __menuItem2 = this.GetControl<Galbenia.Windows.Controls.MenuItem>("__menuItem2");
            this.btnList = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnList");
            this.btnHelp = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.lblClassPath = this.GetControl<Galbenia.Windows.Controls.Label>("lblClassPath");
            this.GridOperation = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools>("GridOperation");
            this.BaseInfoTree = this.GetControl<Galbenia.Windows.Controls.TreeView>("BaseInfoTree");
            this.chkExpandAll = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMCheckBox>("chkExpandAll");
            this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            EmployeeListAction action = ((EmployeeListAction)(this.Action));
            this.Loaded += new System.EventHandler(action.OnFormLoaded);
            this.btnRefresh.Click += new System.EventHandler(action.BtnRefreshData);
            this.btnPrior.Click += new System.EventHandler(action.DoPrior);
            this.btnClassed.Click += new System.EventHandler(action.DoAdd);
            __menuItem1.Click += new System.EventHandler(action.DoCopyAdd);
            this.btnModify.Click += new System.EventHandler(action.DoModify);
            this.btnDelete.Click += new System.EventHandler(action.DoDelete);
            this.btnSubClass.Click += new System.EventHandler(action.DoCategory);
            __menuItem2.Click += new System.EventHandler(action.DoCopyCategory);
            this.btnList.Click += new System.EventHandler(action.DoListBase);
            this.btnHelp.Click += new System.EventHandler(action.HClick);
            this.btnClose.Click += new System.EventHandler(action.DoClose);
            this.GridOperation.GridFilterClick += new System.EventHandler(action.DoFilterClick);
            this.GridOperation.GridLocateClick += new System.EventHandler(action.DoLocateClick);
            this.GridOperation.GridRefreshClick += new System.EventHandler(action.DoGridRefresh);
            this.BaseInfoTree.TreeNodeClick += new System.EventHandler(action.OnTreeNodeClick);
            this.chkExpandAll.Click += new System.EventHandler(action.OnExpandAllClick);
            this.grid.RefreshMenuClick += new System.EventHandler(action.BtnRefreshData);
            this.grid.RowDoubleClick += new System.EventHandler(action.OnRowDblClick);
            this.grid.SelectionChanged += new System.EventHandler(action.OnGridSelectionChanged);
            this.grid.GetRowNo += new System.EventHandler<Galbenia.Windows.Controls.DataGridGetRowNoEventArgs>(action.DoGetRowNo);
            this.grid.LayerChange += new System.EventHandler<Galbenia.Windows.Controls.XWGridLayerChangeEventArgs>(action.DoOnLayerChange);
        }
    }
}
