namespace IndustryTradeClient.WorkTable.BusinessManage.Announcement {
    
    
    public class AnnouncementTypeForm : Galbenia.Windows.Controls.Form {
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnAdd;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnModify;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDelete;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnTop;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        
        internal Galbenia.Windows.Controls.VPanel OrderPanel;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            this.btnAdd = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnAdd");
            this.btnModify = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnModify");
            this.btnDelete = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDelete");
            this.btnTop = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnTop");
            Grasp.IndustryTrade.Controls.CMControls.CMToolButton _cMToolButton1;
            _cMToolButton1 = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("__cMToolButton1");
            this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            this.OrderPanel = this.GetControl<Galbenia.Windows.Controls.VPanel>("OrderPanel");
            Galbenia.Windows.Controls.Button _button1;
            _button1 = this.GetControl<Galbenia.Windows.Controls.Button>("__button1");
            Galbenia.Windows.Controls.Button _button2;
            _button2 = this.GetControl<Galbenia.Windows.Controls.Button>("__button2");
            AnnouncementTypeAction action = (AnnouncementTypeAction)this.Action;
            this.btnAdd.Click += new System.EventHandler(action.AddTypeClick);
            this.btnModify.Click += new System.EventHandler(action.EditTypeClick);
            this.btnDelete.Click += new System.EventHandler(action.DeleteTypeClick);
            this.btnTop.Click += new System.EventHandler(action.OrderTypeClick);
            _cMToolButton1.Click += new System.EventHandler(action.BtnCLose);
            this.grid.CellRendering += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellRenderingEventArgs>(action.DoCellRendering);
            this.grid.RowDoubleClick += new System.EventHandler(action.EditTypeClick);
            this.grid.BeforeDataBind += new System.EventHandler(action.DoBeforeDataBind);
            _button1.Click += new System.EventHandler(action.BtnUpClick);
            _button2.Click += new System.EventHandler(action.BtnDownClick);
        }
    }
}
