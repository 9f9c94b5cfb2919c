/*
 * Connects a timed bill flow report screen to TimingWaterAccountAction, which does all of the
 * work. InitializeAction fetches the toolbar buttons, the bill type drop-down, the hidden query
 * parameters and the grid by name, casts the form's Action to that action type, and subscribes the
 * action's methods to their events. The order matters: each control has to be fetched before it is
 * subscribed, because a field left null would throw. The form keeps no state besides these control
 * references, which the action receives through the events it handles.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;
namespace IndustryTradeClient.ReportManage.Report
{
    public class TimingWaterAccountForm : Form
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
            this.btnCopy = this.GetControl<CMToolButton>("btnCopy");
            this.btnDelete = this.GetControl<CMToolButton>("btnDelete");
            this.btnHelp = this.GetControl<CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<CMToolButton>("btnClose");
            // ddlTypes picks the bill type shown (DoOnChang); its first item is all types.
            this.ddlTypes = this.GetControl<DropDownEdit>("ddlTypes");
            this.lblCondition = this.GetControl<Label>("lblCondition");
            this.GridOperation = this.GetControl<CMGridOperationTools>("GridOperation");
            this.grid = this.GetControl<CMXWGrid>("grid");
            // The cast fails with InvalidCastException unless the form's Action really is a
            // TimingWaterAccountAction.
            var action = ((IndustryTradeClient.ReportManage.Report.TimingWaterAccountAction)(this.Action));
            this.btnQueryCond.Click += new System.EventHandler(action.BtnQueryConditonClick);
            // The refresh button and a change to queryParams share BtnRefreshData, so a manual
            // refresh and a new set of query parameters follow the same path; changing that method
            // changes both.
            this.btnRefresh.Click += new System.EventHandler(action.BtnRefreshData);
            this.btnView.Click += new System.EventHandler(action.BtnViewBillClick);
            this.btnCopy.Click += new System.EventHandler(action.btnCopyClick);
            this.btnDelete.Click += new System.EventHandler(action.BtnDeleteVch);
            this.btnHelp.Click += new System.EventHandler(action.HOnClick);
            this.btnClose.Click += new System.EventHandler(action.BtnCloseClick);
            this.queryParams.Change += new System.EventHandler(action.BtnRefreshData);
            this.ddlTypes.Change += new System.EventHandler(action.DoOnChang);
            // Right-click requests on the grid go to DogridContextMenu with
            // DataGridContextMenuEventArgs, separate from the data loading handler below.
            this.grid.ContextMenu += new System.EventHandler<Galbenia.Windows.Controls.DataGridContextMenuEventArgs>(action.DogridContextMenu);
            // The grid asks DogridGridDataLoading for its rows, so the action decides what each
            // load returns.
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
        internal CMToolButton btnCopy;
        internal CMToolButton btnDelete;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal DropDownEdit ddlTypes;
        internal Label lblCondition;
        internal CMGridOperationTools GridOperation;
        internal CMXWGrid grid;
        #endregion
    }
}
