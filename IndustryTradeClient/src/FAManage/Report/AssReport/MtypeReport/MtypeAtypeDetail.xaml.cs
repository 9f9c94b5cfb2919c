/*
 * Connects a detail report window for a chosen Mtype to its action. It resolves toolbar buttons,
 * two labels, a mode drop-down, the Mtype selector and the grid from the layout into typed fields.
 * It then routes their events to the action. Both the refresh button and the grid's refresh menu
 * go to BtnRefreshClick. The grid reports cell rendering, row rendering and row double-clicks to
 * three separate methods.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.FAManage.Report.AssReport.MtypeReport
{
    /// <summary>
    /// Fields remain null until InitializeAction fills them from the layout.
    /// </summary>
    public class MtypeAtypeDetailForm : Galbenia.Windows.Controls.Form
    {
        #region Controls
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        /// <summary>
        /// There is no query button in this window; refresh, voucher, summary, help and close are
        /// the toolbar actions wired below.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnVoucher;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnSummary;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        /// <summary>
        /// The unaccount and accounted labels are looked up but get no event handler in this
        /// method.
        /// </summary>
        internal Galbenia.Windows.Controls.Label unaccount;
        internal Galbenia.Windows.Controls.Label accounted;
        internal Galbenia.Windows.Controls.DropDownEdit ddeMode;
        internal Galbenia.Windows.Controls.XWSelectorEdit edtMtype;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        #endregion

        #region InitializeAction...
        /// <summary>
        /// All fields are assigned before the first subscription, because subscribing on a null
        /// field throws.
        /// </summary>
        protected override void InitializeAction()
        {
            // Each lookup uses the control's layout name and a hard cast, so a missing name or a
            // different control type fails here or at the first `+=` that uses the field.
            this.queryParams = (Galbenia.Windows.Controls.HiddenField)this.GetControl("queryParams");
            this.btnPrint = (Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton)this.GetControl("btnPrint");
            this.printAction = (Grasp.IndustryTrade.Controls.CMControls.CMReportAction)this.GetControl("printAction");
            this.btnRefresh = (Grasp.IndustryTrade.Controls.CMControls.CMToolButton)this.GetControl("btnRefresh");
            this.btnVoucher = (Grasp.IndustryTrade.Controls.CMControls.CMToolButton)this.GetControl("btnVoucher");
            this.btnSummary = (Grasp.IndustryTrade.Controls.CMControls.CMToolButton)this.GetControl("btnSummary");
            this.btnHelp = (Grasp.IndustryTrade.Controls.CMControls.CMToolButton)this.GetControl("btnHelp");
            this.btnClose = (Grasp.IndustryTrade.Controls.CMControls.CMToolButton)this.GetControl("btnClose");
            this.unaccount = (Galbenia.Windows.Controls.Label)this.GetControl("unaccount");
            this.accounted = (Galbenia.Windows.Controls.Label)this.GetControl("accounted");
            this.ddeMode = (Galbenia.Windows.Controls.DropDownEdit)this.GetControl("ddeMode");
            this.edtMtype = (Galbenia.Windows.Controls.XWSelectorEdit)this.GetControl("edtMtype");
            this.lblCondition = (Galbenia.Windows.Controls.Label)this.GetControl("lblCondition");
            this.grid = (Grasp.IndustryTrade.Controls.CMControls.CMXWGrid)this.GetControl("grid");

            // The form's Action must be an MtypeAtypeDetailAction, or this cast throws and the
            // window is left without handlers.
            MtypeAtypeDetailAction action = (MtypeAtypeDetailAction)this.Action;

            this.btnRefresh.Click += new System.EventHandler(action.BtnRefreshClick);
            this.btnVoucher.Click += new System.EventHandler(action.btnVoucher_Click);
            this.btnSummary.Click += new System.EventHandler(action.btnSummary_Click);
            this.btnHelp.Click += new System.EventHandler(action.HClick);
            this.btnClose.Click += new System.EventHandler(action.DoBtnCloseClick);
            // A change of ddeMode calls DoDropDownEditChange.
            this.ddeMode.Change += new System.EventHandler(action.DoDropDownEditChange);
            // Picking an Mtype in the selector calls DoSelectorSelected.
            this.edtMtype.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.DoSelectorSelected);
            this.grid.CellRendering += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellRenderingEventArgs>(action.OnCellRendering);
            // Row rendering goes to OnRowRendering, which is separate from OnCellRendering, so
            // row-level styling and cell content are changed in different methods.
            this.grid.RowRendering += new System.EventHandler<Galbenia.Windows.Controls.DataGridRowRenderingEventArgs>(action.OnRowRendering);
            this.grid.RowDoubleClick += new System.EventHandler(action.OnRowDoubleClick);
            // The grid's refresh menu shares BtnRefreshClick with the toolbar button, so both
            // paths reload the same way.
            this.grid.RefreshMenuClick += new System.EventHandler(action.BtnRefreshClick);
        }
        #endregion
    }
}
