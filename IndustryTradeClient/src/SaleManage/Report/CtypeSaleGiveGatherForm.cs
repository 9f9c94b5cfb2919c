/*
 * Binds a grid report form to its CtypeSaleGiveGatherAction. InitializeAction fetches the toolbar
 * buttons, condition label, grid tool strip and grid by layout name into internal fields. It then
 * casts the form's Action and attaches action methods to the button clicks, to the tool strip's
 * filter, locate and refresh events, and to three grid events. The lookups come first because
 * every binding dereferences a field just filled.
 */
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Primitives;
namespace IndustryTradeClient.SaleManage.Report
{
    public class CtypeSaleGiveGatherForm : Form
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            // queryParams gets no handler here. Like btnPrint, printAction and lblCondition, it is
            // only stored.
            this.queryParams = this.GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
            this.btnPrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnQueryCond = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnQueryCond");
            this.btnRefresh = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
            this.btnPreLevel = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnPreLevel");
            this.btnListView = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnListView");
            this.btnDetailView = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDetailView");
            this.btnHelp = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.lblCondition = this.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            this.GridOperation = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools>("GridOperation");
            this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            // The cast requires Action to be a CtypeSaleGiveGatherAction. Any other type throws
            // InvalidCastException, and a null Action fails at the first binding.
            SaleManage.Report.CtypeSaleGiveGatherAction actObj = (SaleManage.Report.CtypeSaleGiveGatherAction)this.Action;
            this.btnQueryCond.Click += new EventHandler(actObj.BtnQueryConditonClick);
            // btnRefresh and the tool strip's GridRefreshClick go to different methods,
            // BtnRefreshData and DoGridRefresh, so the two refresh paths do not share a handler
            // here.
            this.btnRefresh.Click += new EventHandler(actObj.BtnRefreshData);
            // btnPreLevel, btnListView and btnDetailView each have their own handler, so stepping
            // up a level and switching between list and detail views are separate action methods.
            this.btnPreLevel.Click += new EventHandler(actObj.BtnUpLevel);
            this.btnListView.Click += new EventHandler(actObj.BtnListClick);
            this.btnDetailView.Click += new EventHandler(actObj.BtnDetailClick);
            this.btnHelp.Click += new EventHandler(actObj.BtnHClick);
            this.btnClose.Click += new EventHandler(actObj.BtnCloseClick);
            this.GridOperation.GridFilterClick += new EventHandler(actObj.DoFilterClick);
            this.GridOperation.GridLocateClick += new EventHandler(actObj.DoLocateClick);
            this.GridOperation.GridRefreshClick += new EventHandler(actObj.DoGridRefresh);
            // SummaryLoaded and RowDoubleClick pass plain EventArgs, while GetRowNo passes the
            // typed DataGridGetRowNoEventArgs to DoGetRowNo.
            this.grid.SummaryLoaded += new EventHandler(actObj.gridOnSummaryLoaded);
            this.grid.GetRowNo += new EventHandler<DataGridGetRowNoEventArgs>(actObj.DoGetRowNo);
            this.grid.RowDoubleClick += new EventHandler(actObj.DoRowDoubleClick);
        }

        /// <summary>
        /// Internal fields, assigned only in InitializeAction within this class; other code in the
        /// assembly can reach the same controls through them.
        /// </summary>
        internal Galbenia.Windows.Controls.HiddenField queryParams;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;

        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnPreLevel;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnListView;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDetailView;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;

        internal Galbenia.Windows.Controls.Label lblCondition;

        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;

        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
    }
}
