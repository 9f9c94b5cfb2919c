/*
 * Connects the controls of StockSerialNumRoam.gaml to a StockSerialNumRoamAction. InitializeAction
 * first resolves each control by its view name into a typed field. It then attaches the action's
 * handlers to the query-condition, refresh, help and close buttons and to the grid's row
 * double-click. All lookups come before the subscriptions, since every field is null until its
 * control is assigned.
 */
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.StockManage.Report
{
    /// <summary>
    /// 仓库序列号流转表: the controls of StockSerialNumRoam.gaml and the action's handlers.
    /// </summary>
    public class StockSerialNumRoamForm : Form
    {
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnView;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

        protected override void InitializeAction()
        {
            // The names passed here must equal the names in the view, and the type argument
            // decides the type the control is returned as.
            queryParams = base.GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
            btnPrint = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            printAction = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            btnQueryCond = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnQueryCond");
            btnRefresh = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
            btnView = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnView");
            btnHelp = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            btnClose = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            lblCondition = base.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            GridOperation = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools>("GridOperation");
            grid = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            // The cast throws if Action holds anything other than a StockSerialNumRoamAction, and
            // all five subscriptions below share this one instance.
            var thisAction = (StockSerialNumRoamAction)this.Action;
            // Handlers are attached with +=, so running this method twice on one form would make
            // each click invoke its handler twice.
            btnQueryCond.Click += new System.EventHandler(thisAction.BtnQueryConditonClick);
            btnRefresh.Click += new System.EventHandler(thisAction.BtnRefreshClick);
            btnHelp.Click += new System.EventHandler(thisAction.HClick);
            btnClose.Click += new System.EventHandler(thisAction.BtnCloseClick);
            // A row double-click is passed as a plain EventHandler to DoRowDblClick, like the
            // button clicks.
            grid.RowDoubleClick += new System.EventHandler(thisAction.DoRowDblClick);
        }
    }
}
