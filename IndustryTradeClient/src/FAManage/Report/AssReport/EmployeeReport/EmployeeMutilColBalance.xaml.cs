/*
 * Connects the employee multi-column balance result form to its action. InitializeAction first
 * stores each named control from the markup in a field, then casts the form's Action to
 * EmployeeMutilColBalanceAction and subscribes that action's methods to toolbar clicks, the two
 * selectors' picks and the grid's events. The form holds no logic of its own, so every click or
 * grid event ends up in the action. The order is required: fields are filled before any handler is
 * attached, and if a lookup gave null, the += on that field would throw.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Galbenia.Windows.Controls;
using Galbenia.Windows;

namespace IndustryTradeClient.FAManage.Report.AssReport.EmployeeReport
{
    public partial class EmployeeMutilColBalanceForm : Galbenia.Windows.Controls.Form
    {
        #region Controls
        /// <summary>
        /// queryParams gets no handler in this form; it is only stored in its field.
        /// </summary>
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        /// <summary>
        /// btnPrint and printAction are fetched but get no Click handler here, unlike the other
        /// toolbar buttons.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQuery;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnVoucher;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        /// <summary>
        /// edtEmployee and edtAtype each have their own selection handler below.
        /// </summary>
        internal Galbenia.Windows.Controls.XWSelectorEdit edtEmployee;
        internal Galbenia.Windows.Controls.XWSelectorEdit edtAtype;
        /// <summary>
        /// lblCondition is only stored; nothing in this form writes to it.
        /// </summary>
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        #endregion
        #region InitializeAction...
        /// <summary>
        /// Each control name here must match the markup. The casts require the CM control types
        /// from Grasp.IndustryTrade.Controls.
        /// </summary>
        protected override void InitializeAction()
        {
            // Casting a null lookup result does not fail, since null converts to any reference
            // type, so a missing control surfaces later at its += line instead.
            this.queryParams = (Galbenia.Windows.Controls.HiddenField)this.GetControl("queryParams");
            this.btnPrint = (Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton)this.GetControl("btnPrint");
            this.printAction = (Grasp.IndustryTrade.Controls.CMControls.CMReportAction)this.GetControl("printAction");
            this.btnQuery = (Grasp.IndustryTrade.Controls.CMControls.CMToolButton)this.GetControl("btnQuery");
            this.btnRefresh = (Grasp.IndustryTrade.Controls.CMControls.CMToolButton)this.GetControl("btnRefresh");
            this.btnVoucher = (Grasp.IndustryTrade.Controls.CMControls.CMToolButton)this.GetControl("btnVoucher");
            this.btnHelp = (Grasp.IndustryTrade.Controls.CMControls.CMToolButton)this.GetControl("btnHelp");
            this.btnClose = (Grasp.IndustryTrade.Controls.CMControls.CMToolButton)this.GetControl("btnClose");
            this.edtEmployee = (Galbenia.Windows.Controls.XWSelectorEdit)this.GetControl("edtEmployee");
            this.edtAtype = (Galbenia.Windows.Controls.XWSelectorEdit)this.GetControl("edtAtype");
            this.lblCondition = (Galbenia.Windows.Controls.Label)this.GetControl("lblCondition");
            this.grid = (Grasp.IndustryTrade.Controls.CMControls.CMXWGrid)this.GetControl("grid");

            // This cast throws unless the form's action is an EmployeeMutilColBalanceAction.
            EmployeeMutilColBalanceAction action = (EmployeeMutilColBalanceAction)this.Action;

            // btnQuery and btnRefresh go to different action methods, so a query and a refresh
            // follow separate paths.
            this.btnQuery.Click += new System.EventHandler(action.DoBtnQueryClick);
            this.btnRefresh.Click += new System.EventHandler(action.BtnRefreshClick);
            // The voucher button and a row double-click are separate handlers, btnVoucher_Click
            // and OnRowDoubleClick.
            this.btnVoucher.Click += new System.EventHandler(action.btnVoucher_Click);
            this.btnHelp.Click += new System.EventHandler(action.HClick);
            this.btnClose.Click += new System.EventHandler(action.DoBtnCloseClick);
            // Both selectors raise SelectorSelected with the same argument type, so the compiler
            // accepts either handler on either control; swapping them would compile and still
            // route picks to the wrong method.
            this.edtEmployee.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.Employee_DoSelectorSelected);
            this.edtAtype.SelectorSelected += new System.EventHandler<Galbenia.Windows.Controls.SelectorSelectedEventArgs>(action.Atype_DoSelectorSelected);
            this.grid.CellRendering += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellRenderingEventArgs>(action.OnCellRendering);
            // Row rendering goes to OnSelfRowRendering, not the OnRowRendering used by the
            // currency detail form.
            this.grid.RowRendering += new System.EventHandler<Galbenia.Windows.Controls.DataGridRowRenderingEventArgs>(action.OnSelfRowRendering);
            // RowDoubleClick takes a plain EventHandler, so its handler receives only EventArgs,
            // not a row-specific argument type like the rendering events.
            this.grid.RowDoubleClick += new System.EventHandler(action.OnRowDoubleClick);
            // The grid refresh menu and the toolbar refresh share BtnRefreshClick.
            this.grid.RefreshMenuClick += new System.EventHandler(action.BtnRefreshClick);
        }

        #endregion
    }
}
