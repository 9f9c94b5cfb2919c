/*
 * Wires a list form that has a toolbar, title and condition labels and one grid to its action
 * object. InitializeAction looks up each control by layout name into a field and casts Action to
 * OftenVoucherAction. It then attaches handlers for the New, Modify, Delete, Help and Close
 * buttons and for two grid events. A row double-click reaches the same handler as btnModify, and
 * Enter on a row has its own cancellable handler. btnPrint, printAction, lbTitle and lblCondition
 * are stored in fields but receive no events here.
 */
namespace IndustryTradeClient.FAManage.BusinessManage
{
    public class OftenVoucherForm : Galbenia.Windows.Controls.Form
    {
#pragma warning disable 1591
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnNew;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnModify;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDelete;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable lbTitle;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
#pragma warning restore 1591
        /// <summary>
        /// DebuggerNonUserCode makes the debugger step over this method. Each += adds another
        /// subscription, so this must run only once per form instance.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            btnPrint = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            printAction = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            btnNew = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnNew");
            btnModify = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnModify");
            btnDelete = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDelete");
            btnHelp = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            btnClose = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            lbTitle = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMTitleLable>("lbTitle");
            lblCondition = base.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            grid = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            // The cast throws InvalidCastException unless Action is an OftenVoucherAction.
            IndustryTradeClient.FAManage.BusinessManage.OftenVoucherAction action = ((IndustryTradeClient.FAManage.BusinessManage.OftenVoucherAction)(this.Action));
            this.btnNew.Click += new System.EventHandler(action.DobtnNewClick);
            this.btnModify.Click += new System.EventHandler(action.DobtnModifyClick);
            this.btnDelete.Click += new System.EventHandler(action.DobtnDeleteClick);
            this.btnHelp.Click += new System.EventHandler(action.HClick);
            this.btnClose.Click += new System.EventHandler(action.BtnCloseClick);
            // Double-clicking a row and clicking btnModify share DobtnModifyClick, so a change to
            // that handler changes both paths.
            this.grid.RowDoubleClick += new System.EventHandler(action.DobtnModifyClick);
            // RowEnterPress supplies a CancelEventArgs, so DoRowEnterPress can set Cancel for the
            // grid to read.
            this.grid.RowEnterPress += new System.EventHandler<System.ComponentModel.CancelEventArgs>(action.DoRowEnterPress);
        }
    }
}
