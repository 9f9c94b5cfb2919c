/*
 * Connects a report form to PayAccYearAnalysisAction. InitializeAction first resolves each named
 * control into its typed field, then casts the form's Action. It attaches the action's methods to
 * the query, refresh, detail, check-account, help and close buttons. It also wires the filter,
 * locate and refresh events of the grid tools, plus the grid's row double-click and config reset.
 * The form holds no logic of its own.
 */
namespace IndustryTradeClient.CAManage.Report
{
    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Browser;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using Galbenia.Windows.Controls;
    using Galbenia.Windows.Controls.Extensions;
    using Grasp.IndustryTrade.Controls.CMControls;

    public class PayAccYearAnalysisForm : Form
    {
        internal HiddenField queryParams;
        internal HiddenField title;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnQueryCond;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnDetailView;
        internal CMToolButton btnCheckAccount;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal CMGridOperationTools GridOperation;
        internal CMXWGrid grid;

        public PayAccYearAnalysisForm()
        {
        }

        /// <summary>
        /// DebuggerNonUserCode makes the debugger skip this method when stepping. All lookups
        /// precede all subscriptions, since a += on a still-null field throws
        /// NullReferenceException.
        /// </summary>
        [DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            queryParams = GetControl<HiddenField>("queryParams");
            title = GetControl<HiddenField>("title");
            btnPrint = GetControl<CMToolPrintButton>("btnPrint");
            printAction = GetControl<CMReportAction>("printAction");
            btnQueryCond = GetControl<CMToolButton>("btnQueryCond");
            btnRefresh = GetControl<CMToolButton>("btnRefresh");
            btnDetailView = GetControl<CMToolButton>("btnDetailView");
            btnCheckAccount = GetControl<CMToolButton>("btnCheckAccount");
            btnHelp = GetControl<CMToolButton>("btnHelp");
            btnClose = GetControl<CMToolButton>("btnClose");
            lblCondition = GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            GridOperation = GetControl<CMGridOperationTools>("GridOperation");
            grid = GetControl<CMXWGrid>("grid");

            // The cast throws InvalidCastException for any other action type, before a single
            // handler is attached.
            PayAccYearAnalysisAction action = (PayAccYearAnalysisAction)this.Action;
            btnQueryCond.Click += action.DoQueryConditonClick;
            btnRefresh.Click += action.BtnRefreshData;
            btnDetailView.Click += action.btnDetailViewClick;
            btnCheckAccount.Click += action.btnCheckAccountClick;
            // btnHelp goes to HClick. The printing controls, lblCondition, queryParams and title
            // are not subscribed to here.
            btnHelp.Click += action.HClick;
            btnClose.Click += action.BtnCloseClick;
            GridOperation.GridFilterClick += action.DoFilterClick;
            GridOperation.GridLocateClick += action.DoLocateClick;
            GridOperation.GridRefreshClick += action.DoGridRefresh;
            grid.RowDoubleClick += action.DoRowDblClick;
            grid.ConfigResetted += action.OnConfigResetted;
        }
    }
}
