/*
 * Connects a report window to a QryStocksWarnAction; the window has four hidden fields, a toolbar
 * and a grid. InitializeAction resolves sixteen named controls plus one grid column, then casts
 * the form's Action. It subscribes the form's Loaded event, five toolbar clicks, three grid-tool
 * events, the grid's BeforeDataBind and the column's GetDisplayText. The column is held only as a
 * local, so after InitializeAction returns the class keeps no reference to it beyond the
 * subscription.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.StockManage.Report
{
    public class QryStocksWarnForm : Form
    {
        /// <summary>
        /// The four hidden fields are looked up and stored like the visible controls, but none gets
        /// a handler.
        /// </summary>
        internal Galbenia.Windows.Controls.HiddenField period;
        internal Galbenia.Windows.Controls.HiddenField userid;
        internal Galbenia.Windows.Controls.HiddenField LogOnDate;
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnSetWarn;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnEdit;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnToDraft;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable lbTitle;
        internal Galbenia.Windows.Controls.Label lblRemark;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

        /// <summary>
        /// Marked as non-user code for the debugger. The lookups, including the column's, finish
        /// before the cast, so every event target is assigned before it is subscribed.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            this.period = this.GetControl<Galbenia.Windows.Controls.HiddenField>("period");
            this.userid = this.GetControl<Galbenia.Windows.Controls.HiddenField>("userid");
            this.LogOnDate = this.GetControl<Galbenia.Windows.Controls.HiddenField>("LogOnDate");
            this.queryParams = this.GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
            this.btnPrint = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnSetWarn = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnSetWarn");
            this.btnEdit = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnEdit");
            this.btnToDraft = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnToDraft");
            this.btnHelp = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.lbTitle = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMTitleLable>("lbTitle");
            this.lblRemark = this.GetControl<Galbenia.Windows.Controls.Label>("lblRemark");
            this.lblCondition = this.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            this.GridOperation = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools>("GridOperation");
            this.grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            // The key addresses a column inside grid. It is fetched into a local because it is
            // needed only for the final subscription.
            Galbenia.Windows.Controls.XWNumberColumn numberColumn = this.GetControl<Galbenia.Windows.Controls.XWNumberColumn>("__卍grid卍xWNumberColumn1");
            // Direct cast; an Action of another type throws InvalidCastException, and none of the
            // handlers below is attached.
            QryStocksWarnAction action = ((QryStocksWarnAction)(this.Action));
            // Uses Loaded, whereas the other report forms with handlers use Loading.
            this.Loaded += new System.EventHandler(action.Form_OnLoaded);
            this.btnSetWarn.Click += new System.EventHandler(action.BtnSetWarnClick);
            this.btnEdit.Click += new System.EventHandler(action.BtnEditClick);
            this.btnToDraft.Click += new System.EventHandler(action.BtnToDraftClick);
            this.btnHelp.Click += new System.EventHandler(action.HClick);
            this.btnClose.Click += new System.EventHandler(action.BtnCloseClick);
            this.GridOperation.GridFilterClick += new System.EventHandler(action.DoFilterClick);
            this.GridOperation.GridLocateClick += new System.EventHandler(action.DoLocateClick);
            this.GridOperation.GridRefreshClick += new System.EventHandler(action.DoGridRefresh);
            // The grid's BeforeDataBind goes to the action, which is the only grid-level event
            // wired in this form.
            this.grid.BeforeDataBind += new System.EventHandler(action.DoBeforeDataBind);
            // The column's GetDisplayText goes to the action with ColumnGetDisplayTextEventArgs;
            // it is the only column-level hook here.
            numberColumn.GetDisplayText += new System.EventHandler<Galbenia.Windows.Controls.ColumnGetDisplayTextEventArgs>(action.GetDisplayText);
        }

        /// <summary>
        /// Empty; the fields and the column subscription are set up in InitializeAction.
        /// </summary>
        public QryStocksWarnForm()
        {
        }
    }
}
