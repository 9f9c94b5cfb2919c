/*
 * Wires a report window's controls to a SubjectGatherAction. InitializeAction maps each named
 * control to its field. It then hands toolbar clicks, changes in ddeMode, grid cell rendering and
 * row double-clicks to the action's handlers. The lookups must run before the subscriptions, since
 * each subscription dereferences a field.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using CommonClient;

namespace IndustryTradeClient.FAManage.Report
{
    public class SubjectGatherForm : Form
    {
        #region Fields

        /// <summary>
        /// Fields stay null until InitializeAction assigns them from the control names.
        /// </summary>
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnQueryCond;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnDetail;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal DropDownEdit ddeMode;
        internal Galbenia.Windows.Controls.Label lblDate;
        internal HSpacer pnlSpacer;
        internal CMXWGrid grid;

        #endregion

        #region Contructor

        public SubjectGatherForm()
        {
        }

        #endregion

        #region Override method

        [System.Diagnostics.DebuggerNonUserCode]
        protected override void InitializeAction()
        {
            // btnPrint, printAction, lblCondition, lblDate and pnlSpacer are only fetched; no
            // handler is attached to them here.
            btnPrint = this.GetControl<CMToolPrintButton>("btnPrint");
            printAction = this.GetControl<CMReportAction>("printAction");
            btnQueryCond = this.GetControl<CMToolButton>("btnQueryCond");
            btnRefresh = this.GetControl<CMToolButton>("btnRefresh");
            btnDetail = this.GetControl<CMToolButton>("btnDetail");
            btnHelp = this.GetControl<CMToolButton>("btnHelp");
            btnClose = this.GetControl<CMToolButton>("btnClose");
            lblCondition = this.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            ddeMode = this.GetControl<DropDownEdit>("ddeMode");
            lblDate = this.GetControl<Galbenia.Windows.Controls.Label>("lblDate");
            pnlSpacer = this.GetControl<HSpacer>("pnlSpacer");
            grid = this.GetControl<CMXWGrid>("grid");


            // Each line repeats the as-cast. If Action is not a SubjectGatherAction, the cast
            // gives null and the subscription throws NullReferenceException.
            btnQueryCond.Click += (Action as SubjectGatherAction).BtnQueryConditonClick;
            btnRefresh.Click += (Action as SubjectGatherAction).DoBtnRefreshClick;
            btnDetail.Click += (Action as SubjectGatherAction).DoDetailClick;
            btnHelp.Click += (Action as SubjectGatherAction).HClick;
            btnClose.Click += (Action as SubjectGatherAction).BtnCloseClick;
            // A change of value in ddeMode goes to DoChangeMode.
            ddeMode.Change += (Action as SubjectGatherAction).DoChangeMode;
            grid.CellRendering += (Action as SubjectGatherAction).MainGrid_CellRendering;
            // A row double-click goes to DoRowDoubleClick, a different handler from the
            // DoDetailClick that btnDetail uses.
            grid.RowDoubleClick += (Action as SubjectGatherAction).DoRowDoubleClick;
        }

      

        #endregion       
    }
}
