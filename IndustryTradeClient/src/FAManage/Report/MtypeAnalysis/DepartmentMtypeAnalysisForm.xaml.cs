/*
 * Connects the department analysis screen to DepartmentMtypeAnalysisAction. InitializeAction
 * fetches nine named controls into internal fields, casts this.Action to
 * DepartmentMtypeAnalysisAction and subscribes three events. btnRefresh.Click and
 * grdMain.RefreshMenuClick both go to BtnRefreshClick, and btnClose.Click goes to DoBtnCloseClick.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeClient.FAManage.Report.MtypeAnalysis.MtypeQueryCondition;

namespace IndustryTradeClient.FAManage.Report.MtypeAnalysis
{
    [Action(typeof(DepartmentMtypeAnalysisAction))]
    public class DepartmentMtypeAnalysisForm : Form
    {

        #region Element

        #region ctrl

        /// <summary>
        /// Fields stay null until InitializeAction runs; the grid field here is grdMain, and its
        /// lookup key uses that same name.
        /// </summary>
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
        /// 窗口初始化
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

            // The cast throws InvalidCastException if this.Action holds any type other than
            // DepartmentMtypeAnalysisAction.
            DepartmentMtypeAnalysisAction action = (DepartmentMtypeAnalysisAction)this.Action;

            // The toolbar refresh and the grid menu refresh share BtnRefreshClick, so they behave
            // the same way.
            btnRefresh.Click += new System.EventHandler(action.BtnRefreshClick);
            btnClose.Click += new System.EventHandler(action.DoBtnCloseClick);
            grdMain.RefreshMenuClick += new EventHandler(action.BtnRefreshClick);
        }
        #endregion

        #region 事件
        #endregion

        #endregion
    }
}
