namespace IndustryTradeClient.WorkTable.BusinessManage.OABaseInfo {
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    
    
    public partial class RequisitionTypeForm : Form {
        
        internal HiddenField retRecords;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        
        internal Galbenia.Windows.Controls.Button btnAddType;
        
        internal Galbenia.Windows.Controls.Button btnModifyType;
        
        internal Galbenia.Windows.Controls.Button btnDeleteType;
        
        internal Galbenia.Windows.Controls.Button btnCancel;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            this.retRecords = this.GetControl<Galbenia.Windows.Controls.HiddenField>("retRecords");
            this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            this.btnAddType = this.GetControl<Galbenia.Windows.Controls.Button>("btnAddType");
            this.btnModifyType = this.GetControl<Galbenia.Windows.Controls.Button>("btnModifyType");
            this.btnDeleteType = this.GetControl<Galbenia.Windows.Controls.Button>("btnDeleteType");
            this.btnCancel = this.GetControl<Galbenia.Windows.Controls.Button>("btnCancel");
            RequisitionTypeAction action = ((RequisitionTypeAction)(this.Action));
            this.grid.RowDoubleClick += new System.EventHandler(action.OnRowDblClick);
            this.btnAddType.Click += new System.EventHandler(action.DoAddType);
            this.btnModifyType.Click += new System.EventHandler(action.DoModifyType);
            this.btnDeleteType.Click += new System.EventHandler(action.DoDeleteType);
            this.btnCancel.Click += new System.EventHandler(action.DoCloseCheck);
        }
    }
}
