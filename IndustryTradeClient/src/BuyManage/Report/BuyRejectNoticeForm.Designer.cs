namespace IndustryTradeClient.BuyManage.Report
{
    using System;

    public class BuyRejectNoticeForm : Galbenia.Windows.Controls.Form
    {

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnSave;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDel;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Galbenia.Windows.Controls.DateEdit edtBillDate;
        internal Galbenia.Windows.Controls.TextEdit edtBillNumber;
        internal Galbenia.Windows.Controls.XWSelectorEdit edtBType;
        internal Galbenia.Windows.Controls.XWSelectorEdit edtEType;
        internal Galbenia.Windows.Controls.XWSelectorEdit edtDType;
        internal Galbenia.Windows.Controls.XWSelectorEdit edtSummary;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid MainGrid;

        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {

            this.btnPrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnSave = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnSave");
            this.btnDel = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDel");
            this.btnHelp = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.edtBillDate = this.GetControl<Galbenia.Windows.Controls.DateEdit>("edtBillDate");
            this.edtBillNumber = this.GetControl<Galbenia.Windows.Controls.TextEdit>("edtBillNumber");
            this.edtBType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtBType");
            this.edtEType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtEType");
            this.edtDType = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtDType");
            this.edtSummary = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtSummary");
            this.MainGrid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("MainGrid");

            BuyRejectNoticeAction action = ((BuyRejectNoticeAction)(this.Action));
            this.Closing += new System.EventHandler<System.ComponentModel.CancelEventArgs>(action.DoCloseing);
            this.Loaded += new System.EventHandler(action.DoLoaded);
            ((Galbenia.Windows.Controls.Primitives.ButtonBase)(this.btnSave)).Click += new System.EventHandler(action.DobtnSaveClick);
            ((Galbenia.Windows.Controls.Primitives.ButtonBase)(this.btnDel)).Click += new System.EventHandler(action.DobtnDelClick);
            ((Galbenia.Windows.Controls.Primitives.ButtonBase)(this.btnHelp)).Click += new System.EventHandler(action.DClick);
            ((Galbenia.Windows.Controls.Primitives.ButtonBase)(this.btnClose)).Click += new System.EventHandler(action.DoBtnCloseClick);
            ((Galbenia.Windows.Controls.EditBase)(this.edtBillDate)).Change += new System.EventHandler(action.DoDataChange);
            ((Galbenia.Windows.Controls.EditBase)(this.edtEType)).Change += new System.EventHandler(action.DoDataChange);
            ((Galbenia.Windows.Controls.SelectorEdit)(this.edtEType)).SelectorInit += new System.EventHandler<Galbenia.Windows.Controls.SelectorInitEventArgs>(action.DoSelectorInit);
            ((Galbenia.Windows.Controls.SelectorEdit)(this.edtEType)).SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoETypeSelected);
            ((Galbenia.Windows.Controls.EditBase)(this.edtDType)).Change += new System.EventHandler(action.DoDataChange);
            ((Galbenia.Windows.Controls.SelectorEdit)(this.edtDType)).SelectorInit += new System.EventHandler<Galbenia.Windows.Controls.SelectorInitEventArgs>(action.DoSelectorInit);
            ((Galbenia.Windows.Controls.EditBase)(this.edtSummary)).Change += new System.EventHandler(action.DoDataChange);
            ((Galbenia.Windows.Controls.DataGrid)(this.MainGrid)).CellBeginEdit += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellBeginEditEventArgs>(action.DoCellBeginEdit);
            ((Galbenia.Windows.Controls.DataGrid)(this.MainGrid)).Change += new System.EventHandler(action.DoDataChange);
            ((Galbenia.Windows.Controls.DataGrid)(this.MainGrid)).CellRendering += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellRenderingEventArgs>(action.DoCellRendering);
            ((Galbenia.Windows.Controls.DataGrid)(this.MainGrid)).CellClick += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellClickEventArgs>(action.DoCellClick);
        }
    }
}
