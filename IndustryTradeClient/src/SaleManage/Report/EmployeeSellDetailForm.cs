/*
 * Connects the staff sales detail report's layout controls to its EmployeeSellDetailAction
 * handlers. InitializeAction first looks up each control by name into the internal fields, then
 * subscribes toolbar, grid-tool and grid events to methods on the action. The form itself holds no
 * report logic; every reaction to user input runs in the action.
 */
using Galbenia.Windows.Controls;

using ClientCommonLibrary;

namespace IndustryTradeClient.SaleManage.Report
{
    /// <summary>
    /// Staff sales detail report form.
    /// </summary>
    public class EmployeeSellDetailForm : Galbenia.Windows.Controls.Form
    {
		#region 控件申明....
        /// <summary>
        /// Hidden field holding the query parameters for this report.
        /// </summary>
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnView;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable lbTitle;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        #endregion 		

        /// <summary>
        /// 从视图取控件，接上 EmployeeSellDetailAction 的处理（调单据、红字行标红）
        /// </summary>
        protected override void InitializeAction()
        {
            // The cast requires this.Action to be an EmployeeSellDetailAction; any other type
            // throws InvalidCastException before a single control is looked up or wired.
            EmployeeSellDetailAction action = (EmployeeSellDetailAction)this.Action;
            // Each string passed to GetControl has to match a control name in the layout, and the
            // fields must be filled before the subscriptions below use them.
            queryParams = GetControl<HiddenField>("queryParams");
            btnPrint = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            printAction = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            btnRefresh = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
            btnView = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnView");
            btnClose = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            lbTitle = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMTitleLable>("lbTitle");
            lblCondition = GetControl<Label>("lblCondition");
            GridOperation = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools>("GridOperation");
            grid = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            btnRefresh.Click += action.BtnRefreshClick;
            btnView.Click += action.BtnViewBillClick;
            btnClose.Click += action.BtnCloseClick;
            // The grid tools' refresh goes to DoGridRefresh, which is a separate handler from the
            // toolbar's BtnRefreshClick.
            GridOperation.GridFilterClick += action.DoFilterClick;
            GridOperation.GridLocateClick += action.DoLocateClick;
            GridOperation.GridRefreshClick += action.DoGridRefresh;
            grid.SelectionChanged += action.OnGridSelectionChanged;
            // A row double-click and btnView share BtnViewBillClick, so that method's signature
            // has to fit both event delegate types.
            grid.RowDoubleClick += action.BtnViewBillClick;
            grid.GetRowNo += action.DoGetRowNo;
            grid.CellRendering += action.OnCellRendering;
        }
    }
}
