/*
 * Connects the defective-stock report form to its action. InitializeAction resolves fourteen named
 * controls into the fields below: the hidden query parameters, toolbar buttons, print action,
 * condition label, grid tools, grid, a checkbox and a list-view button. It then casts Action to
 * BadSaleStockAction and subscribes only two events: the grid's row double-click and the form's
 * Loading event. None of the toolbar buttons gets a click handler in this method.
 */
using System.Windows;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.StockManage.Report
{
    /// <summary>
    /// 残次品仓库窗体。
    /// </summary>
    public partial class BadSaleStockForm : Form
    {
        // The controls that BadSaleStockForm.xaml names, and the handlers of the action that its events name.
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnPreLevel;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnGatherSet;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        internal Galbenia.Windows.Controls.CheckBox isshow;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnListView;

        /// <summary>
        /// The fields must be filled before the subscriptions at the end, since grid is
        /// dereferenced to attach its RowDoubleClick handler.
        /// </summary>
        protected override void InitializeAction()
        {
            // queryParams is a HiddenField, so it is resolved like the visible controls even
            // though it is not shown.
            this.queryParams = base.GetControl<Galbenia.Windows.Controls.HiddenField>("queryParams");
            this.btnPrint = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            this.printAction = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            this.btnQueryCond = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnQueryCond");
            this.btnRefresh = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
            this.btnPreLevel = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnPreLevel");
            this.btnGatherSet = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnGatherSet");
            this.btnHelp = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            this.btnClose = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            this.lblCondition = base.GetControl<Galbenia.Windows.Controls.Label>("lblCondition");
            this.GridOperation = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools>("GridOperation");
            this.grid = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            this.isshow = base.GetControl<Galbenia.Windows.Controls.CheckBox>("isshow");
            this.btnListView = base.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnListView");
            // If the form's Action is some other type, this cast throws, and neither handler below
            // is attached.
            BadSaleStockAction action = (BadSaleStockAction)this.Action;
            // Double-clicking a grid row goes to DoRowDblClick. This depends on the grid lookup
            // above having succeeded, since a null grid would throw here.
            this.grid.RowDoubleClick += new System.EventHandler(action.DoRowDblClick);
            // The action is hooked to Loading, not Loaded, so OnLoading runs during the form's
            // loading phase.
            this.Loading += new System.EventHandler(action.OnLoading);
        }
    }
}
