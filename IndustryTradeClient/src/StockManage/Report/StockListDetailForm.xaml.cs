/*
 * Connects the stock ledger detail report form to its action. InitializeAction resolves thirteen
 * named controls into the fields, including the hidden query parameters, toolbar buttons, print
 * action, title label, condition label, grid tools and grid. It then casts Action to
 * StockListDetailAction and subscribes four events: the query-condition click, the grid row
 * double-click, the help click and the form's Loading event. Because the subscriptions dereference
 * btnQueryCond, grid and btnHelp, they must stay after the lookups.
 */
using System.Windows;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.StockManage.Report
{
    #region 库存帐(主界面)
    public partial class StockListDetailForm : Form
    {
        // The controls that StockListDetailForm.xaml names, and the handlers of the action that its events name.
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnCallBill;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton BtnCostCaculate;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable title;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

        /// <summary>
        /// GetControl is called with each field's own name, so the string and the markup name must
        /// match for the subscriptions below to find a control.
        /// </summary>
        protected override void InitializeAction()
        {
            this.queryParams = base.GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
            this.btnPrint = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnQueryCond = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnQueryCond");
            this.btnRefresh = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
            this.btnCallBill = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnCallBill");
            this.BtnCostCaculate = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("BtnCostCaculate");
            this.btnHelp = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            this.btnClose = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.title = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMTitleLable>("title");
            this.lblCondition = base.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            this.GridOperation = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools>("GridOperation");
            this.grid = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            // If Action is not a StockListDetailAction, this cast throws and none of the four
            // handlers is attached.
            StockListDetailAction action = (StockListDetailAction)this.Action;
            // The query-condition button opens the action's condition handling through
            // BtnQueryConditonClick, whose name is spelled that way in the action.
            this.btnQueryCond.Click += new System.EventHandler(action.BtnQueryConditonClick);
            // A row double-click on the grid is passed to OnRowDoubleClick.
            this.grid.RowDoubleClick += new System.EventHandler(action.OnRowDoubleClick);
            // The help button's click goes to the action's HClick method.
            this.btnHelp.Click += new System.EventHandler(action.HClick);
            // DoLoading runs on the form's Loading event. The other toolbar buttons, such as
            // refresh, call-bill, cost and close, get no handler in this method.
            this.Loading += new System.EventHandler(action.DoLoading);
        }
    }
    #endregion

}
