/*
 * Binds the controls of a report form to fields and wires part of its toolbar and grid tools to a
 * KeepQualitySelectAction. InitializeAction resolves every control by its string name through
 * GetControl, then casts Action and subscribes handlers. The query-condition, refresh, help and
 * close buttons each get one Click handler. The three GridOperation events go to separate filter,
 * locate and refresh handlers. The fields stay null until InitializeAction runs.
 */
using System;
using System.ServiceModel;
using Galbenia.Windows.Controls;
using Carpa;

namespace IndustryTradeClient.StockManage.Report
{
    public class KeepQualitySelectForm : Galbenia.Windows.Controls.Form
    {
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnListView;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        protected override void InitializeAction()
        {
            this.queryParams = base.GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
            this.btnPrint = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnQueryCond = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnQueryCond");
            this.btnRefresh = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
            this.btnListView = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnListView");
            this.btnHelp = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            this.btnClose = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.lblCondition = base.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            this.GridOperation = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools>("GridOperation");
            this.grid = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            #region 事件处理代码
            // The explicit cast throws InvalidCastException if Action is not a
            // KeepQualitySelectAction. It must come after the lookups, because each subscription
            // below goes through a field they filled.
            KeepQualitySelectAction action = (KeepQualitySelectAction)this.Action;
            // Handler names must match the action's method names exactly, since each one is bound
            // here as a method group.
            this.btnQueryCond.Click += new EventHandler(action.BtnQueryConditonClick);
            this.btnRefresh.Click += new EventHandler(action.BtnRefreshData);
            this.btnHelp.Click += new EventHandler(action.HClick);
            this.btnClose.Click += new EventHandler(action.BtnCloseClick);
            // The grid tool refresh goes to DoGridRefresh, not to BtnRefreshData, so the toolbar
            // refresh and the grid tool refresh are handled separately.
            this.GridOperation.GridFilterClick += new EventHandler(action.DoFilterClick);
            this.GridOperation.GridLocateClick += new EventHandler(action.DoLocateClick);
            this.GridOperation.GridRefreshClick += new EventHandler(action.DoGridRefresh);

            #endregion
        }
    }
}
