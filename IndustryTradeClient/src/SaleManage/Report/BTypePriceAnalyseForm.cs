/*
 * Binds a report window to a BTypePriceAnalyseAction. The window has a toolbar, a title, a
 * condition label, a grid, and the grid's filter, locate and refresh tools. InitializeAction
 * stores eleven controls by key, then subscribes the form's Loading event, four toolbar clicks and
 * three grid-tool events. btnPrint, printAction, queryParams and the labels are stored without
 * handlers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.SaleManage.Report
{
    public class BTypePriceAnalyseForm : Form
    {
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable lbTitle;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

        /// <summary>
        /// Marked as non-user code for the debugger. Every key must name a control in the form's
        /// layout, and the lookups all run before the cast and subscriptions.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            this.queryParams = this.GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
            this.btnPrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnQueryCond = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnQueryCond");
            this.btnRefresh = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
            this.btnHelp = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.lbTitle = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMTitleLable>("lbTitle");
            this.lblCondition = this.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            this.GridOperation = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools>("GridOperation");
            this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            // Direct cast; an Action of another type throws InvalidCastException before any
            // handler is attached.
            BTypePriceAnalyseAction action = ((BTypePriceAnalyseAction)(this.Action));
            // Uses the form's Loading event, unlike QryStocksWarnForm, which hooks Loaded.
            this.Loading += new System.EventHandler(action.Form_OnLoading);
            this.btnQueryCond.Click += new System.EventHandler(action.BtnQueryConditonClick);
            // Two refresh paths reach the action. The toolbar's btnRefresh goes to BtnRefreshData,
            // and the grid tools' refresh goes to the separate DoGridRefresh.
            this.btnRefresh.Click += new System.EventHandler(action.BtnRefreshData);
            this.btnHelp.Click += new System.EventHandler(action.HOnClick);
            this.btnClose.Click += new System.EventHandler(action.BtnCloseClick);
            // The grid-tool events carry plain EventArgs, so their handlers receive no grid state
            // through the arguments.
            this.GridOperation.GridFilterClick += new System.EventHandler(action.DoFilterClick);
            this.GridOperation.GridLocateClick += new System.EventHandler(action.DoLocateClick);
            this.GridOperation.GridRefreshClick += new System.EventHandler(action.DoGridRefresh);
        }

        /// <summary>
        /// Empty; setup is done in InitializeAction.
        /// </summary>
        public BTypePriceAnalyseForm()
        {
        }
    }
}
