/*
 * Looks up this report form's named controls through the base class's GetControl and stores them
 * in typed fields. It then attaches the form's, toolbar's, grid toolbar's, grid's and one column's
 * events to handler methods on the form's Action, cast to QryPartStocksWarnAction. All behaviour
 * lives in that action class. This class only connects controls to it, so the fields are null
 * until InitializeAction has run.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.StockManage.Report
{
    public class QryPartStocksWarnForm : global::Galbenia.Windows.Controls.Form
    {
        /// <summary>
        /// Runs in two phases: first every control is fetched by its string key, then handlers are
        /// subscribed, so each field is already set by the time the action's handlers could run. A
        /// key that does not match a control name breaks only the lookup for that control.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void InitializeAction()
        {
            this.period = base.GetControl<global::Galbenia.Windows.Controls.HiddenField>("period");
            this.userid = base.GetControl<global::Galbenia.Windows.Controls.HiddenField>("userid");
            this.LogOnDate = base.GetControl<global::Galbenia.Windows.Controls.HiddenField>("LogOnDate");
            this.queryParams = base.GetControl<global::Galbenia.Windows.Controls.HiddenField>("queryParams");
            this.btnPrint = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnSetWarn = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnSetWarn");
            this.btnEdit = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnEdit");
            this.btnToDraft = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnToDraft");
            this.btnHelp = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            this.btnClose = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.lbTitle = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMTitleLable>("lbTitle");
            this.lblRemark = base.GetControl<global::Galbenia.Windows.Controls.Label>("lblRemark");
            this.lblCondition = base.GetControl<global::Galbenia.Windows.Controls.Label>("lblCondition");
            this.GridOperation = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools>("GridOperation");
            this.grid = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            // The number column is kept only in this local because nothing else here needs it.
            // After this method returns, the form reaches it only through the GetDisplayText
            // subscription made below.
            global::Galbenia.Windows.Controls.XWNumberColumn __卍grid卍xWNumberColumn1 = base.GetControl<global::Galbenia.Windows.Controls.XWNumberColumn>("__卍grid卍xWNumberColumn1");
            // The explicit cast throws InvalidCastException if Action is any other type. That
            // happens after the fields are assigned but before any handler is attached.
            IndustryTradeClient.StockManage.Report.QryPartStocksWarnAction Action_Dealt = (IndustryTradeClient.StockManage.Report.QryPartStocksWarnAction)this.Action;
            // Form_OnLoaded runs when the form raises Loaded, which is the action's first chance
            // to use the hidden fields and grid.
            this.Loaded += new System.EventHandler(Action_Dealt.Form_OnLoaded);
            this.btnSetWarn.Click += new System.EventHandler(Action_Dealt.BtnSetWarnClick);
            this.btnEdit.Click += new System.EventHandler(Action_Dealt.BtnEditClick);
            this.btnToDraft.Click += new System.EventHandler(Action_Dealt.BtnToDraftClick);
            // The help button is wired to HClick, whose name does not follow the Btn…Click pattern
            // of its neighbours.
            this.btnHelp.Click += new System.EventHandler(Action_Dealt.HClick);
            this.btnClose.Click += new System.EventHandler(Action_Dealt.BtnCloseClick);
            // The grid toolbar raises its own filter, locate and refresh events. These go to
            // separate action methods rather than to the grid directly.
            this.GridOperation.GridFilterClick += new System.EventHandler(Action_Dealt.DoFilterClick);
            this.GridOperation.GridLocateClick += new System.EventHandler(Action_Dealt.DoLocateClick);
            this.GridOperation.GridRefreshClick += new System.EventHandler(Action_Dealt.DoGridRefresh);
            // BeforeDataBind fires before the grid binds its data, letting the action adjust the
            // grid or its source first.
            this.grid.BeforeDataBind += new System.EventHandler(Action_Dealt.DoBeforeDataBind);
            // The action computes the text shown in this number column's cells from the
            // ColumnGetDisplayTextEventArgs it receives.
            __卍grid卍xWNumberColumn1.GetDisplayText += new System.EventHandler<Galbenia.Windows.Controls.ColumnGetDisplayTextEventArgs>(Action_Dealt.GetDisplayText);
        }

        /// <summary>
        /// These internal fields are assigned only inside InitializeAction, so the action can reach
        /// the controls through the form.
        /// </summary>
        internal global::Galbenia.Windows.Controls.HiddenField period;
        internal global::Galbenia.Windows.Controls.HiddenField userid;
        internal global::Galbenia.Windows.Controls.HiddenField LogOnDate;
        internal global::Galbenia.Windows.Controls.HiddenField queryParams;
        /// <summary>
        /// No event is attached to btnPrint or printAction here. They are only fetched and stored.
        /// </summary>
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnSetWarn;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnEdit;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnToDraft;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMTitleLable lbTitle;
        internal global::Galbenia.Windows.Controls.Label lblRemark;
        internal global::Galbenia.Windows.Controls.Label lblCondition;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
    }
}
