#pragma warning disable 1591

namespace IndustryTradeClient.BasicInfo.BusinessManage {
    
    
    public class BarcodePrintForm : Galbenia.Windows.Controls.Form {
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton SelectPtype;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton PrintSet;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton BarcodePrint;
        
        internal Galbenia.Windows.Controls.BarcodePrint barCodePrint;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        
        internal Galbenia.Windows.Controls.DropDownEdit dpFilter;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction() {
            this.SelectPtype = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("SelectPtype");
            this.PrintSet = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("PrintSet");
            this.BarcodePrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("BarcodePrint");
            this.barCodePrint = this.GetControl<Galbenia.Windows.Controls.BarcodePrint>("barCodePrint");
            this.btnHelp = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.dpFilter = this.GetControl<Galbenia.Windows.Controls.DropDownEdit>("dpFilter");
            this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            Galbenia.Windows.Controls.MultiSelectColumn __卍grid卍multiSelectColumn1 = this.GetControl<Galbenia.Windows.Controls.MultiSelectColumn>("__卍grid卍multiSelectColumn1");
            IndustryTradeClient.BasicInfo.BusinessManage.BarcodePrintAction temp = ((IndustryTradeClient.BasicInfo.BusinessManage.BarcodePrintAction)(this.Action));

            this.Loading += new System.EventHandler(temp.DoLoading);

            this.SelectPtype.Click += new System.EventHandler(temp.DoSelectPtype);

            this.PrintSet.Click += new System.EventHandler(temp.DoPrintSet);

            this.BarcodePrint.Click += new System.EventHandler(temp.DoBarcodePrint);

            this.btnHelp.Click += new System.EventHandler(temp.HClick);

            this.btnClose.Click += new System.EventHandler(temp.DoClose);

            this.dpFilter.Change += new System.EventHandler(temp.DoDropDownChange);

            __卍grid卍multiSelectColumn1.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(temp.DoSelectedColChanged);

        }
    }
}

#pragma warning restore 1591
