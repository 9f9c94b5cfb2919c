/*
 * Exposes the controls of a report form as typed internal fields, resolving each one by its string
 * name through GetControl when InitializeAction runs. This InitializeAction attaches no event
 * handlers and does not touch Action; it only fills the fields, which stay null until it has run.
 */
using System.ServiceModel;
using Galbenia.Windows.Controls;
using Carpa;

namespace IndustryTradeClient.StockManage.Report
{
    public class CustomQtyDetailForm : Galbenia.Windows.Controls.Form
    {
        /// <summary>
        /// queryParams is a HiddenField held alongside the visible toolbar, condition label and
        /// grid.
        /// </summary>
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnCallBill;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

        /// <summary>
        /// Each string must match a control name in the form layout, because the compiler cannot
        /// check it.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            this.queryParams = base.GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
            this.btnPrint = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnQueryCond = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnQueryCond");
            this.btnRefresh = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
            this.btnCallBill = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnCallBill");
            this.btnHelp = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            this.btnClose = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.lblCondition = base.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            this.grid = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
        }
    }
}
