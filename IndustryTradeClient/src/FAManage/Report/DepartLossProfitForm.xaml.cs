/*
 * Wires a report form's nine controls to DepartLossProfitAction. Five toolbar buttons get click
 * handlers, and the grid gets four handlers, for CellRendering, AfterReset, GetRowNo and
 * RowDoubleClick. btnPrint, printAction and lblCondition are only stored, and no handler is
 * attached to them here.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using IndustryTradeClient.FAManage.Report;
using Grasp.IndustryTrade.Controls.CMControls;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.FAManage.Report
{
    public class DepartLossProfitForm : Form
    {
        /// <summary>
        /// The fields are internal, so other code in the same assembly can reach these controls
        /// once InitializeAction has set them.
        /// </summary>
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnQuery;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnPre;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal CMXWGrid grid;

        protected override void InitializeAction()
        {
            this.btnPrint = this.GetControl<CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<CMReportAction>("printAction");
            this.btnQuery = this.GetControl<CMToolButton>("btnQuery");
            this.btnRefresh = this.GetControl<CMToolButton>("btnRefresh");
            this.btnPre = this.GetControl<CMToolButton>("btnPre");
            this.btnHelp = this.GetControl<CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<CMToolButton>("btnClose");
            this.lblCondition = this.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            this.grid = this.GetControl<CMXWGrid>("grid");
            // The explicit cast throws InvalidCastException if Action is of any other type, so
            // this wiring succeeds only when the form's Action is a DepartLossProfitAction.
            IndustryTradeClient.FAManage.Report.DepartLossProfitAction action = (IndustryTradeClient.FAManage.Report.DepartLossProfitAction)this.Action;
            this.btnQuery.Click += action.btnQueryClick;
            this.btnRefresh.Click += action.DoBtnRefreshClick;
            this.btnPre.Click += action.DobtnPreCLick;
            this.btnHelp.Click += action.btnHelpClick;
            this.btnClose.Click += action.DoBtnCloseClick;
            // Each of the four grid events below goes to its own handler on the action.
            this.grid.CellRendering += action.gridCellRendering;
            this.grid.AfterReset += action.gridAfterReset;
            this.grid.GetRowNo += action.DoGetRowNo;
            this.grid.RowDoubleClick += action.OnRowDblClick;
        }
    }
}
