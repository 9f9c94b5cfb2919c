namespace IndustryTradeClient.BasicInfo.BusinessManage
{
    using System;

    public class MinPurchaseQuantityForm : Galbenia.Windows.Controls.Form
    {

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnSave;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid MainGrid;

        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {

            this.btnPrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnSave = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnSave");
            this.btnHelp = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.MainGrid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("MainGrid");

            MinPurchaseQuantityAction action = ((MinPurchaseQuantityAction)(this.Action));
            this.Closing += new System.EventHandler<System.ComponentModel.CancelEventArgs>(action.DoFormCloseing);
            ((Galbenia.Windows.Controls.Primitives.ButtonBase)(this.btnSave)).Click += new System.EventHandler(action.DobtnSaveClick);
            ((Galbenia.Windows.Controls.Primitives.ButtonBase)(this.btnHelp)).Click += new System.EventHandler(action.DobtnHelpClick);
            ((Galbenia.Windows.Controls.Primitives.ButtonBase)(this.btnClose)).Click += new System.EventHandler(action.DobtnCloseClick);
            ((Galbenia.Windows.Controls.DataGrid)(this.MainGrid)).CellBeginEdit += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellBeginEditEventArgs>(action.DoCellBeginEdit);
            ((Galbenia.Windows.Controls.DataGrid)(this.MainGrid)).Change += new System.EventHandler(action.DoDataChange);
        }
    }
}
