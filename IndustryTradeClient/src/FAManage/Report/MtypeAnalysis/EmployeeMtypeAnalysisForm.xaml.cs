/*
 * Binds the named controls of an analysis report window to fields and routes its refresh and close
 * clicks to the window's action object, which holds the behaviour.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.FAManage.Report.MtypeAnalysis
{
    public class EmployeeMtypeAnalysisForm : Form
    {
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnQuery;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal Label lblAtypePath;
        internal Label lblQueryDate;
        internal CMXWGrid grdMain;

        /// <summary>
        /// Each control is found by a name string that has to match its name in the window's
        /// markup, and the fields stay null until this method has run.
        /// </summary>
        protected override void InitializeAction()
        {
            btnPrint = GetControl<CMToolPrintButton>("btnPrint");
            printAction = GetControl<CMReportAction>("printAction");
            btnQuery = GetControl<CMToolButton>("btnQuery");
            btnRefresh = GetControl<CMToolButton>("btnRefresh");
            btnHelp = GetControl<CMToolButton>("btnHelp");
            btnClose = GetControl<CMToolButton>("btnClose");
            lblAtypePath = GetControl<Label>("lblAtypePath");
            lblQueryDate = GetControl<Label>("lblQueryDate");
            grdMain = GetControl<CMXWGrid>("grdMain");

            // The cast throws InvalidCastException if Action is any other type.
            EmployeeMtypeAnalysisAction action = (EmployeeMtypeAnalysisAction)Action;
            btnRefresh.Click += action.BtnRefreshClick;
            btnClose.Click += action.DoBtnCloseClick;
            // The grid's refresh menu and the toolbar refresh button share one handler, so both
            // run the same code.
            grdMain.RefreshMenuClick += action.BtnRefreshClick;
        }

        public EmployeeMtypeAnalysisForm()
        {
        }
    }
}
