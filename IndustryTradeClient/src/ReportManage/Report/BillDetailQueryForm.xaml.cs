/*
 * Connects a bill detail query screen to its BillDetailQueryAction, which holds all of its
 * behaviour. InitializeAction fetches each control by its name into a field, casts the form's
 * Action to that action type, and then attaches the action's methods as event handlers. The
 * lookups must come first, because each subscription reads a field and would throw on a null
 * control.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
namespace IndustryTradeClient.ReportManage.Report
{
    public class BillDetailQueryForm : Form
    {
        protected override void InitializeAction()
        {
            /* control initialize segment.
             * do not modify this code! */

            this.queryParams = this.GetControl<HiddenField>("queryParams");
            this.btnPrint = this.GetControl<CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<CMReportAction>("printAction");
            this.btn = this.GetControl<CMToolButton>("btn");
            this.btnCallBill = this.GetControl<CMToolButton>("btnCallBill");
            this.btnClose = this.GetControl<CMToolButton>("btnClose");
            this.lblCondition = this.GetControl<Label>("lblCondition");
            this.GridOperation = this.GetControl<CMGridOperationTools>("GridOperation");
            this.grid = this.GetControl<CMXWGrid>("grid");
            // The explicit cast throws InvalidCastException if the form was paired with a
            // different action type, so the form and its action must match.
            var action = ((IndustryTradeClient.ReportManage.Report.BillDetailQueryAction)(this.Action));
            // btn opens the stock detail of the selected bill (BtnStockClick).
            this.btn.Click += new System.EventHandler(action.BtnStockClick);
            this.btnCallBill.Click += new System.EventHandler(action.BtnViewBillClick);
            this.btnClose.Click += new System.EventHandler(action.BtnCloseClick);
            // A change to the hidden query parameters reruns BtnRefreshData, so code that sets
            // queryParams refreshes the report without any click.
            this.queryParams.Change += new System.EventHandler(action.BtnRefreshData);
            this.grid.GridDataLoading += new System.EventHandler<Galbenia.Windows.Controls.DataGridLoadingorFindEventArgs>(action.DogridGridDataLoading);

            /* end of segment */

        }
        #region 界面控件定义segment,请不要修改该segment内的任何代码
        internal HiddenField queryParams;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btn;
        internal CMToolButton btnCallBill;
        internal CMToolButton btnClose;
        internal Label lblCondition;
        internal CMGridOperationTools GridOperation;
        internal CMXWGrid grid;
        #endregion
    }
}
