namespace IndustryTradeClient.StockManage.Report
{
    public partial class SetStocksWarnForm : global::Galbenia.Windows.Controls.Form
    {
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnSave;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        [System.Diagnostics.DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            this.btnPrint = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnSave = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnSave");
            this.btnHelp = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            this.btnClose = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.grid = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            global::Galbenia.Windows.Controls.SelectorColumn __卍grid卍selectorColumn1 = base.GetControl<global::Galbenia.Windows.Controls.SelectorColumn>("__卍grid卍selectorColumn1");
            global::Galbenia.Windows.Controls.SelectorColumn __卍grid卍selectorColumn2 = base.GetControl<global::Galbenia.Windows.Controls.SelectorColumn>("__卍grid卍selectorColumn2");
            global::Galbenia.Windows.Controls.XWNumberColumn __卍grid卍xWNumberColumn1 = base.GetControl<global::Galbenia.Windows.Controls.XWNumberColumn>("__卍grid卍xWNumberColumn1");
            global::Galbenia.Windows.Controls.XWNumberColumn __卍grid卍xWNumberColumn2 = base.GetControl<global::Galbenia.Windows.Controls.XWNumberColumn>("__卍grid卍xWNumberColumn2");
            var thisAction = (SetStocksWarnAction)this.Action;

            this.Closing += new System.EventHandler<System.ComponentModel.CancelEventArgs>(thisAction.DoClosing);
            this.btnSave.Click += new System.EventHandler(thisAction.DoSave);
            this.btnHelp.Click += new System.EventHandler(thisAction.HClick);
            this.btnClose.Click += new System.EventHandler(thisAction.BtnCloseClick);
            this.grid.CellBeginEdit += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellBeginEditEventArgs>(thisAction.CellBeginEdit);
            this.grid.AfterDataBind += new System.EventHandler(thisAction.AfterDataBind);
            __卍grid卍selectorColumn1.ButtonClick += new System.EventHandler<Galbenia.Windows.Controls.SelectorButtonClickEventArgs>(thisAction.DoPtypeSelect);
            __卍grid卍selectorColumn1.EnterPress += new System.EventHandler<Galbenia.Windows.Controls.SelectorEnterPressEventArgs>(thisAction.DoPtypeEnter);
            __卍grid卍selectorColumn1.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(thisAction.DoPtypeChange);
            __卍grid卍selectorColumn2.ButtonClick += new System.EventHandler<Galbenia.Windows.Controls.SelectorButtonClickEventArgs>(thisAction.DoPtypeSelect);
            __卍grid卍selectorColumn2.EnterPress += new System.EventHandler<Galbenia.Windows.Controls.SelectorEnterPressEventArgs>(thisAction.DoPtypeEnter);
            __卍grid卍selectorColumn2.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(thisAction.DoPtypeChange);
            __卍grid卍xWNumberColumn1.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(thisAction.DoWarnChange);
            __卍grid卍xWNumberColumn2.GetDisplayText += new System.EventHandler<Galbenia.Windows.Controls.ColumnGetDisplayTextEventArgs>(thisAction.GetDisplayText);
            __卍grid卍xWNumberColumn2.Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(thisAction.DoWarnChange);
        }
    }
}
