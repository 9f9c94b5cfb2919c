/*
 * Fills typed fields with the invoiced-goods report form's controls, looked up by name, and
 * forwards their events to methods of the form's Action cast to InvoicePtypeAction. All lookups
 * run before any subscription, because += on a field that GetControl has not yet assigned would
 * throw. The form keeps no state of its own: the main toolbar, the grid toolbar and the grid all
 * report to the one action. The method ends with InitPopupMenu, the only step that binds no event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.ReportManage.Report
{
	/// <summary>
	/// Binds the invoiced-goods report form to the InvoicePtypeAction handlers. Every handler needs
	/// the form's action to be an InvoicePtypeAction.
	/// </summary>
	public class InvoicePtypeForm : Galbenia.Windows.Controls.Form
	{   
        /// <summary>
        /// Each field is null until InitializeAction assigns it from GetControl.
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
        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
	    
        /// <summary>
        /// If Action is not an InvoicePtypeAction, the as cast gives null, and the first delegate
        /// created from it throws NullReferenceException. The pairing of form and action is
        /// therefore checked here rather than at the first click.
        /// </summary>
        protected override void InitializeAction()
		{
            #region 添加事件
            queryParams = base.GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
            btnPrint = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            printAction = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            btnQueryCond = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnQueryCond");
            btnRefresh = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
            btnCallBill = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnCallBill");
            btnHelp = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            btnClose = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            lblCondition = base.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            GridOperation = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools>("GridOperation");
            grid = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            // The print button is looked up but given no Click handler here. Printing is
            // presumably driven through printAction.
            btnQueryCond.Click += new System.EventHandler((this.Action as InvoicePtypeAction).BtnQueryConditonClick);
            // This main-toolbar refresh and the grid toolbar's refresh below are bound to
            // different methods, BtnRefreshClick and DoGridRefresh.
            btnRefresh.Click += new System.EventHandler((this.Action as InvoicePtypeAction).BtnRefreshClick);
            // No RowDoubleClick is bound in this form, so the call-bill button is the only control
            // here that reaches BtnViewBillClick.
            btnCallBill.Click += new System.EventHandler((this.Action as InvoicePtypeAction).BtnViewBillClick);
            btnHelp.Click += new System.EventHandler((this.Action as InvoicePtypeAction).HOnClick);
            btnClose.Click += new System.EventHandler((this.Action as InvoicePtypeAction).BtnCloseClick);
            // Filter, locate and refresh on the grid toolbar are three separate events, each with
            // its own handler.
            GridOperation.GridFilterClick += new System.EventHandler((this.Action as InvoicePtypeAction).DoFilterClick);
            GridOperation.GridLocateClick += new System.EventHandler((this.Action as InvoicePtypeAction).DoLocateClick);
            GridOperation.GridRefreshClick += new System.EventHandler((this.Action as InvoicePtypeAction).DoGridRefresh);
            grid.SelectionChanged += new System.EventHandler((this.Action as InvoicePtypeAction).OnGridSelectionChanged);
            // DoGetRowNo receives DataGridGetRowNoEventArgs, which matches the generic
            // EventHandler type of GetRowNo.
            grid.GetRowNo += new System.EventHandler<Galbenia.Windows.Controls.DataGridGetRowNoEventArgs>((this.Action as InvoicePtypeAction).DoGetRowNo);
            // The grid's data context and sort events are wired alongside selection and row
            // numbering, so all grid behaviour stays with the same action.
            grid.QueryDataContext += new Galbenia.Windows.Controls.DataGrid.QueryDataContextEventHandler((this.Action as InvoicePtypeAction).OnQueryDataContext);
            grid.SortChanged += new Galbenia.Windows.Controls.XWGrid.SortChangedEventHandler((this.Action as InvoicePtypeAction).OnSortChanged);
            // Attaches the grid's context menu "menu_grid" after the handlers.
            this.InitPopupMenu<Carpa.Action.ContextMenuAsyncAction>("menu_grid");
            #endregion
		}
	}
}
