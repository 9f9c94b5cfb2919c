/*
 * Query report form combining a toolbar, a selection drop-down, grid operation tools and a
 * CMXWGrid. InitializeAction binds the controls by layout name, casts Action to
 * BillCircsQueryAction and hooks the form's Loading event plus every interactive control to that
 * action. The grid offers three refresh paths: the toolbar btnRefresh, GridOperation's refresh,
 * and query-condition changes, each going to its own handler. Because the fields are filled before
 * the subscriptions, the handlers can read any bound control.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.ReportManage.Report {
    public class BillCircsQueryForm : Galbenia.Windows.Controls.Form {
        internal global::Galbenia.Windows.Controls.HiddenField queryParams;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDetailView;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal global::Galbenia.Windows.Controls.DropDownEdit ddlselection;
        internal global::Galbenia.Windows.Controls.Label lblCondition;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

        public BillCircsQueryForm() {

        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            this.queryParams = base.GetControl<global::Galbenia.Windows.Controls.HiddenField>("queryParams");
            this.btnPrint = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnQueryCond = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnQueryCond");
            this.btnRefresh = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
            this.btnDetailView = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDetailView");
            this.btnHelp = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            this.btnClose = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.ddlselection = base.GetControl<global::Galbenia.Windows.Controls.DropDownEdit>("ddlselection");
            this.lblCondition = base.GetControl<global::Galbenia.Windows.Controls.Label>("lblCondition");
            this.GridOperation = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools>("GridOperation");
            this.grid = base.GetControl<global::Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            // The cast throws InvalidCastException unless Action is a BillCircsQueryAction.
            BillCircsQueryAction a = (BillCircsQueryAction)this.Action;
            // Loading is hooked on the form itself, so DoLoading is tied to the form's load rather
            // than to any control.
            base.Loading += new System.EventHandler(a.DoLoading);
            // The handler name BtnQueryConditonClick is used as it stands.
            btnQueryCond.Click += new System.EventHandler(a.BtnQueryConditonClick);
            // BtnRefreshData serves the toolbar refresh, while the grid tool's refresh below goes
            // to the separate DoGridRefresh.
            btnRefresh.Click += new System.EventHandler(a.BtnRefreshData);
            btnDetailView.Click += new System.EventHandler(a.btnDetailViewClick);
            btnHelp.Click += new System.EventHandler(a.HClick);
            btnClose.Click += new System.EventHandler(a.BtnCloseClick);
            // A change in the ddlselection drop-down reaches DoDDLOnChange.
            ddlselection.Change += new System.EventHandler(a.DoDDLOnChange);
            // The filter, locate and refresh commands of the grid operation toolbar each have
            // their own handler.
            GridOperation.GridFilterClick += new System.EventHandler(a.DoFilterClick);
            GridOperation.GridLocateClick += new System.EventHandler(a.DoLocateClick);
            GridOperation.GridRefreshClick += new System.EventHandler(a.DoGridRefresh);
            // A row can be opened by a double-click here or through btnDetailView, which has its
            // own handler.
            grid.RowDoubleClick += new System.EventHandler(a.DoRowDblClick);
            // DoCellRendering runs per cell as the grid draws.
            grid.CellRendering += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellRenderingEventArgs>(a.DoCellRendering);
            // OnCellClick receives DataGridCellClickEventArgs, which identify the clicked cell,
            // unlike RowDoubleClick's plain EventArgs.
            grid.CellClick += new System.EventHandler<Galbenia.Windows.Controls.DataGridCellClickEventArgs>(a.OnCellClick);
        }
    }
}
