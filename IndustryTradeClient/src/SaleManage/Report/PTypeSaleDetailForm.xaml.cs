/*
 * Connects the product sales detail screen to PTypeSaleDetailAction. InitializeAction fetches the
 * controls by name, casts Action to that action type, and subscribes the form's Loaded event, the
 * toolbar buttons, changes to the hidden query parameters and grid data loading to the action's
 * methods. Because Loaded is subscribed inside InitializeAction, OnFormLoaded runs only if this
 * method has finished before the form raises Loaded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
namespace IndustryTradeClient.SaleManage.Report
{
    public class PTypeSaleDetailForm : Form
    {
        protected override void InitializeAction()
        {
            /* control initialize segment.
             * do not modify this code! */

            this.queryParams = this.GetControl<HiddenField>("queryParams");
            this.btnPrint = this.GetControl<CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<CMReportAction>("printAction");
            this.btnQueryCond = this.GetControl<CMToolButton>("btnQueryCond");
            this.btnRefresh = this.GetControl<CMToolButton>("btnRefresh");
            this.btnView = this.GetControl<CMToolButton>("btnView");
            this.BtnCostCaculate = this.GetControl<CMToolButton>("BtnCostCaculate");
            this.btnHelp = this.GetControl<CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<CMToolButton>("btnClose");
            this.lbTitle = this.GetControl<CMTitleLable>("lbTitle");
            this.lblCondition = this.GetControl<Label>("lblCondition");
            this.GridOperation = this.GetControl<CMGridOperationTools>("GridOperation");
            this.grid = this.GetControl<CMXWGrid>("grid");
            // The cast throws InvalidCastException if Action is not a PTypeSaleDetailAction, and
            // then no handler, not even Loaded, is attached.
            var action = ((IndustryTradeClient.SaleManage.Report.PTypeSaleDetailAction)(this.Action));
            this.Loaded += new System.EventHandler(action.OnFormLoaded);
            this.btnQueryCond.Click += new System.EventHandler(action.BtnQueryConditonClick);
            // The refresh button runs BtnRefreshClick, but a change to queryParams runs
            // BtnRefreshData, so these are two separate reload paths.
            this.btnRefresh.Click += new System.EventHandler(action.BtnRefreshClick);
            this.btnView.Click += new System.EventHandler(action.BtnViewBillClick);
            this.BtnCostCaculate.Click += new System.EventHandler(action.BtnCostCaculateClick);
            this.btnHelp.Click += new System.EventHandler(action.HOnClick);
            this.btnClose.Click += new System.EventHandler(action.BtnCloseClick);
            this.queryParams.Change += new System.EventHandler(action.BtnRefreshData);
            // Rows for the grid come from DogridGridDataLoading, whichever of the paths above
            // starts the load.
            this.grid.GridDataLoading += new System.EventHandler<Galbenia.Windows.Controls.DataGridLoadingorFindEventArgs>(action.DogridGridDataLoading);

            /* end of segment */

        }
        #region 界面控件定义segment,请不要修改该segment内的任何代码
        internal HiddenField queryParams;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnQueryCond;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnView;
        internal CMToolButton BtnCostCaculate;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal CMTitleLable lbTitle;
        internal Label lblCondition;
        internal CMGridOperationTools GridOperation;
        internal CMXWGrid grid;
        #endregion
    }
}
