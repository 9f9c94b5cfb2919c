/*
 * Connects an Mtype three-column balance window to its action. It resolves toolbar buttons, a mode
 * drop-down, the Mtype and Atype selectors, a label and the grid into typed fields. Each selector
 * gets its own selection method, so the two picks are handled apart. Of the grid's events, only
 * cell rendering and the refresh menu are wired. The refresh menu and the refresh button share
 * BtnRefreshClick.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.FAManage.Report.AssReport.MtypeReport
{
    /// <summary>
    /// Fields are null until InitializeAction assigns them from the layout.
    /// </summary>
    public class MtypeThreeColBalanceForm : Galbenia.Windows.Controls.Form
    {
        #region Controls
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQuery;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        /// <summary>
        /// btnDetail is wired to DoBtnDetailClick, an entry point this window has in place of the
        /// voucher and summary buttons of the detail window.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDetail;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Galbenia.Windows.Controls.DropDownEdit ddeMode;
        internal Galbenia.Windows.Controls.XWSelectorEdit edtMtype;
        internal Galbenia.Windows.Controls.XWSelectorEdit edtAtype;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        #endregion

        #region InitializeAction...
        /// <summary>
        /// The lookups must all finish before the subscriptions start, since `+=` on a null field
        /// throws a NullReferenceException.
        /// </summary>
        protected override void InitializeAction()
        {
            // Each string must match a control name in the layout, and the cast fails if that
            // control has another type.
            this.queryParams = (Galbenia.Windows.Controls.HiddenField)this.GetControl("queryParams");
            this.btnPrint = (Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton)this.GetControl("btnPrint");
            this.printAction = (Grasp.IndustryTrade.Controls.CMControls.CMReportAction)this.GetControl("printAction");
            this.btnQuery = (Grasp.IndustryTrade.Controls.CMControls.CMToolButton)this.GetControl("btnQuery");
            this.btnRefresh = (Grasp.IndustryTrade.Controls.CMControls.CMToolButton)this.GetControl("btnRefresh");
            this.btnDetail = (Grasp.IndustryTrade.Controls.CMControls.CMToolButton)this.GetControl("btnDetail");
            this.btnHelp = (Grasp.IndustryTrade.Controls.CMControls.CMToolButton)this.GetControl("btnHelp");
            this.btnClose = (Grasp.IndustryTrade.Controls.CMControls.CMToolButton)this.GetControl("btnClose");
            this.ddeMode = (Galbenia.Windows.Controls.DropDownEdit)this.GetControl("ddeMode");
            this.edtMtype = (Galbenia.Windows.Controls.XWSelectorEdit)this.GetControl("edtMtype");
            this.edtAtype = (Galbenia.Windows.Controls.XWSelectorEdit)this.GetControl("edtAtype");
            this.lblCondition = (Galbenia.Windows.Controls.Label)this.GetControl("lblCondition");
            this.grid = (Grasp.IndustryTrade.Controls.CMControls.CMXWGrid)this.GetControl("grid");

            // The form's Action must be an MtypeThreeColBalanceAction, or this cast throws before
            // any handler is attached.
            MtypeThreeColBalanceAction action = (MtypeThreeColBalanceAction)this.Action;

            this.btnQuery.Click += new System.EventHandler(action.DoBtnQueryClick);
            this.btnRefresh.Click += new System.EventHandler(action.BtnRefreshClick);
            this.btnDetail.Click += new System.EventHandler(action.DoBtnDetailClick);
            this.btnHelp.Click += new System.EventHandler(action.HClick);
            this.btnClose.Click += new System.EventHandler(action.DoBtnCloseClick);
            this.ddeMode.Change += new System.EventHandler(action.DoDropDownEditChange);
            // edtMtype and edtAtype call Mtype_DoSelectorSelected and Atype_DoSelectorSelected
            // respectively, so each choice is handled by its own method.
            this.edtMtype.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.Mtype_DoSelectorSelected);
            this.edtAtype.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.Atype_DoSelectorSelected);
            // This grid gets only a cell rendering handler; no row rendering or row double-click
            // is subscribed here.
            this.grid.CellRendering += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellRenderingEventArgs>(action.OnCellRendering);
            // The right-click refresh calls BtnRefreshClick, the same method as btnRefresh.
            this.grid.RefreshMenuClick += new System.EventHandler(action.BtnRefreshClick);
        }
        #endregion
    }
}
