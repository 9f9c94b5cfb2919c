#pragma warning disable 1591

namespace IndustryTradeClient.BasicInfo.Report {
    
    
    public class SummaryListForm : Galbenia.Windows.Controls.Form {
        
        internal Galbenia.Windows.Controls.HiddenField retRecords;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnPitchOn;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnAddType;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnModifyType;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDeleteType;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnAddSummary;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnModifySummary;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDeleteSummary;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnCancel;
        
        internal Galbenia.Windows.Controls.ListBox lbSummaryType;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            this.retRecords = this.GetControl<Galbenia.Windows.Controls.HiddenField>("retRecords");
            this.btnPitchOn = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnPitchOn");
            this.btnAddType = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnAddType");
            this.btnModifyType = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnModifyType");
            this.btnDeleteType = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDeleteType");
            this.btnAddSummary = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnAddSummary");
            this.btnModifySummary = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnModifySummary");
            this.btnDeleteSummary = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDeleteSummary");
            this.btnHelp = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            this.btnCancel = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnCancel");
            this.lbSummaryType = this.GetControl<Galbenia.Windows.Controls.ListBox>("lbSummaryType");
            this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            IndustryTradeClient.BasicInfo.Report.SummaryListAction temp = ((IndustryTradeClient.BasicInfo.Report.SummaryListAction)(this.Action));

            this.Loaded += new System.EventHandler(temp.DoLoaded);

            this.btnPitchOn.Click += new System.EventHandler(temp.PitchOn);

            this.btnAddType.Click += new System.EventHandler(temp.DoAddType);

            this.btnModifyType.Click += new System.EventHandler(temp.DoModifyType);

            this.btnDeleteType.Click += new System.EventHandler(temp.DoDeleteType);

            this.btnAddSummary.Click += new System.EventHandler(temp.DoAdd);

            this.btnModifySummary.Click += new System.EventHandler(temp.DoModify);

            this.btnDeleteSummary.Click += new System.EventHandler(temp.DoDelete);

            this.btnHelp.Click += new System.EventHandler(temp.HClick);

            this.btnCancel.Click += new System.EventHandler(temp.DoClose);

            this.lbSummaryType.Click += new System.EventHandler(temp.lstClick);

            this.lbSummaryType.Change += new System.EventHandler(temp.DoSummaryTypeOnChange);

            this.grid.RowDoubleClick += new System.EventHandler(temp.OnRowDblClick);

            this.grid.SelectionChanged += new System.EventHandler(temp.DoDataGridSelectionChanged);

        }
    }
}

#pragma warning restore 1591
