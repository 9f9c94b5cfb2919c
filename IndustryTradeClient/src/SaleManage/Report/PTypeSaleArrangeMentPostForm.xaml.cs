/*
 * Connects the product sales arrangement report screen to PTypeSaleArrangeMentPostAction.
 * InitializeAction fetches the toolbar buttons, a show-all check box, the hidden query parameters
 * and the grid by name, casts the form's Action to that action type, and attaches the action's
 * methods to their events. All behaviour, including level navigation, the list and detail views
 * and the cost calculation, runs in the action. Every lookup has to come before the subscriptions,
 * because subscribing through a null field throws.
 */
using System;
using System.Windows;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
namespace IndustryTradeClient.SaleManage.Report
{
    public class PTypeSaleArrangeMentPostForm : Form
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
            this.btnPreLevel = this.GetControl<CMToolButton>("btnPreLevel");
            this.btnListView = this.GetControl<CMToolButton>("btnListView");
            this.btnPrice = this.GetControl<CMToolButton>("btnPrice");
            this.btnDetailView = this.GetControl<CMToolButton>("btnDetailView");
            this.btnPGiveGather = this.GetControl<CMToolButton>("btnPGiveGather");
            this.BtnCostCaculate = this.GetControl<CMToolButton>("BtnCostCaculate");
            this.btnHelp = this.GetControl<CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<CMToolButton>("btnClose");
            this.ckbShowAllType = this.GetControl<CheckBox>("ckbShowAllType");
            this.lblCondition = this.GetControl<Label>("lblCondition");
            this.GridOperation = this.GetControl<CMGridOperationTools>("GridOperation");
            this.grid = this.GetControl<CMXWGrid>("grid");
            // This cast throws InvalidCastException if the form was given an action of another
            // type.
            var action = ((IndustryTradeClient.SaleManage.Report.PTypeSaleArrangeMentPostAction)(this.Action));
            this.btnQueryCond.Click += new System.EventHandler(action.BtnQueryConditonClick);
            // The refresh button runs BtnRefreshClick, while a change to queryParams runs
            // BtnRefreshData further down. These are two separate entry points, so a change to one
            // reload path does not carry over to the other.
            this.btnRefresh.Click += new System.EventHandler(action.BtnRefreshClick);
            this.btnPreLevel.Click += new System.EventHandler(action.DoBtnPreLevelClick);
            this.btnListView.Click += new System.EventHandler(action.DoListBase);
            this.btnPrice.Click += new System.EventHandler(action.btnPriceClick);
            this.btnDetailView.Click += new System.EventHandler(action.btnDetailViewClick);
            this.btnPGiveGather.Click += new System.EventHandler(action.btnPGiveGatherClick);
            this.BtnCostCaculate.Click += new System.EventHandler(action.BtnCostCaculateClick);
            this.btnHelp.Click += new System.EventHandler(action.HOnClick);
            this.btnClose.Click += new System.EventHandler(action.BtnCloseClick);
            // Each toggle of the check box raises Change, so CKBShowAllPtypeOnchange runs on both
            // checking and unchecking.
            this.ckbShowAllType.Change += new System.EventHandler(action.CKBShowAllPtypeOnchange);
            this.queryParams.Change += new System.EventHandler(action.BtnRefreshData);
            // The grid gets its rows from DogridGridDataLoading, so what it shows after any reload
            // is decided in the action.
            this.grid.GridDataLoading += new System.EventHandler<Galbenia.Windows.Controls.DataGridLoadingorFindEventArgs>(action.DogridGridDataLoading);

            /* end of segment */

        }
        #region 界面控件定义segment,请不要修改该segment内的任何代码
        internal HiddenField queryParams;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnQueryCond;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnPreLevel;
        internal CMToolButton btnListView;
        internal CMToolButton btnPrice;
        internal CMToolButton btnDetailView;
        internal CMToolButton btnPGiveGather;
        internal CMToolButton BtnCostCaculate;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal CheckBox ckbShowAllType;
        internal Label lblCondition;
        internal CMGridOperationTools GridOperation;
        internal CMXWGrid grid;
        #endregion
    }
}
