/*
 * Connects the commission cost detail screen to CommissionCostDetailAction. InitializeAction looks
 * up every control by its name, casts Action to that action type, and then attaches handlers for
 * the toolbar buttons, for changes to the hidden query parameters and for grid data loading. The
 * controls must be fetched before the subscriptions, which read those fields. btnPrint,
 * printAction, lblCondition and GridOperation are only fetched here and get no handler in this
 * method.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
namespace IndustryTradeClient.SaleManage.Report.Commission
{
    /// <summary>
    /// Form for the commission cost detail report; all behaviour is in CommissionCostDetailAction.
    /// </summary>
    public class CommissionCostDetialForm : Form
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
            this.btnCallBill = this.GetControl<CMToolButton>("btnCallBill");
            this.BtnCostCaculate = this.GetControl<CMToolButton>("BtnCostCaculate");
            this.btnHelp = this.GetControl<CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<CMToolButton>("btnClose");
            this.lblCondition = this.GetControl<Label>("lblCondition");
            this.GridOperation = this.GetControl<CMGridOperationTools>("GridOperation");
            this.grid = this.GetControl<CMXWGrid>("grid");
            // An Action of any other type makes this cast throw InvalidCastException before any
            // handler is attached, which leaves every button unwired.
            var action = ((IndustryTradeClient.SaleManage.Report.Commission.CommissionCostDetailAction)(this.Action));
            this.btnQueryCond.Click += new System.EventHandler(action.BtnQueryConditonClick);
            this.btnRefresh.Click += new System.EventHandler(action.BtnRefreshData);
            // The button is named btnCallBill, but its handler is DobtnViewBillClick; a search for
            // the button's name will not find the handler.
            this.btnCallBill.Click += new System.EventHandler(action.DobtnViewBillClick);
            this.BtnCostCaculate.Click += new System.EventHandler(action.BtnCostCaculateClick);
            this.btnHelp.Click += new System.EventHandler(action.HClick);
            this.btnClose.Click += new System.EventHandler(action.BtnCloseClick);
            // The refresh button and a change to queryParams both run BtnRefreshData, so loading
            // and reloading share one path.
            this.queryParams.Change += new System.EventHandler(action.BtnRefreshData);
            this.grid.GridDataLoading += new System.EventHandler<Galbenia.Windows.Controls.DataGridLoadingorFindEventArgs>(action.DogridGridDataLoading);

            /* end of segment */

        }
        #region 界面控件定义segment,请不要修改该segment内的任何代码
        internal HiddenField queryParams;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnQueryCond;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnCallBill;
        internal CMToolButton BtnCostCaculate;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal Label lblCondition;
        internal CMGridOperationTools GridOperation;
        internal CMXWGrid grid;
        #endregion
    }
}
