namespace IndustryTradeClient.BasicInfo.BusinessManage
{
    using System;

    public class SetSalePriceForm : Galbenia.Windows.Controls.Form
    {

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnAuto;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnModify;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnImport;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnExport;
        internal Galbenia.Windows.Controls.DropDownEdit dpFilter;
        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid mainGrid;

        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {

            this.btnPrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnRefresh = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
            Grasp.IndustryTrade.Controls.CMControls.CMToolButton __cMToolButton1 = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("__cMToolButton1");
            this.btnAuto = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnAuto");
            this.btnModify = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnModify");
            this.btnImport = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnImport");
            this.btnExport = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnExport");
            Grasp.IndustryTrade.Controls.CMControls.CMToolButton __cMToolButton2 = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("__cMToolButton2");
            Grasp.IndustryTrade.Controls.CMControls.CMToolButton __cMToolButton3 = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("__cMToolButton3");
            this.dpFilter = this.GetControl<Galbenia.Windows.Controls.DropDownEdit>("dpFilter");
            this.GridOperation = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools>("GridOperation");
            this.mainGrid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("mainGrid");
            Galbenia.Windows.Controls.MultiSelectColumn __卍mainGrid卍multiSelectColumn1 = this.GetControl<Galbenia.Windows.Controls.MultiSelectColumn>("__卍mainGrid卍multiSelectColumn1");

            SetSalePriceAction action = ((SetSalePriceAction)(this.Action));
            this.Loading += new System.EventHandler(action.DoLoading);
            ((Galbenia.Windows.Controls.Primitives.ButtonBase)(this.btnRefresh)).Click += new System.EventHandler(action.DoGridRefresh);
            ((Galbenia.Windows.Controls.Primitives.ButtonBase)(__cMToolButton1)).Click += new System.EventHandler(action.DoQuryClick);
            ((Galbenia.Windows.Controls.Primitives.ButtonBase)(this.btnAuto)).Click += new System.EventHandler(action.DoAutoPriceClick);
            ((Galbenia.Windows.Controls.Primitives.ButtonBase)(this.btnModify)).Click += new System.EventHandler(action.DoSetSalePrice);
            ((Galbenia.Windows.Controls.Primitives.ButtonBase)(this.btnImport)).Click += new System.EventHandler(action.DoImport);
            ((Galbenia.Windows.Controls.Primitives.ButtonBase)(this.btnExport)).Click += new System.EventHandler(action.DoExport);
            ((Galbenia.Windows.Controls.Primitives.ButtonBase)(__cMToolButton2)).Click += new System.EventHandler(action.HClick);
            ((Galbenia.Windows.Controls.Primitives.ButtonBase)(__cMToolButton3)).Click += new System.EventHandler(action.DoCloseClick);
            ((Galbenia.Windows.Controls.EditBase)(this.dpFilter)).Change += new System.EventHandler(action.DoDropDownChange);
            this.GridOperation.GridFilterClick += new System.EventHandler(action.DoFilterClick);
            this.GridOperation.GridLocateClick += new System.EventHandler(action.DoLocateClick);
            this.GridOperation.GridRefreshClick += new System.EventHandler(action.DoGridRefresh);
            ((Galbenia.Windows.Controls.DataGrid)(this.mainGrid)).SelectedRowDeleting += new System.EventHandler<System.ComponentModel.CancelEventArgs>(action.DoSelectDeleting);
            ((Galbenia.Windows.Controls.XWGrid)(this.mainGrid)).ConfigResetted += new System.EventHandler<System.EventArgs>(action.OnConfigResetted);
            ((Galbenia.Windows.Controls.DataGrid)(this.mainGrid)).SelectionChanged += new System.EventHandler(action.DoSelectionChanged);
            ((Galbenia.Windows.Controls.DataGrid)(this.mainGrid)).AfterDataBind += new System.EventHandler(action.DoAfterDataBind);
            ((Galbenia.Windows.Controls.Column)(__卍mainGrid卍multiSelectColumn1)).Change += new System.EventHandler<Galbenia.Windows.Controls.ColumnChangeEventArgs>(action.DoSelectedColChanged);
        }
    }
}
