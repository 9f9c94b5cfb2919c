#pragma warning disable 1591

namespace IndustryTradeClient.BuyManage.Report
{
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;

    /// <summary>
    /// 供应商送检明细表：取得 LetInspectionDetailFormView.cs 中声明的控件并挂上动作的事件
    /// </summary>
    public partial class LetInspectionDetailForm
    {
        protected override void InitializeAction()
        {
            this.queryParams = this.GetControl<HiddenField>("queryParams");
            this.btnPrint = this.GetControl<CMToolPrintButton>("btnPrint");
            this.printAction = this.GetControl<CMReportAction>("printAction");
            this.btnQueryCond = this.GetControl<CMToolButton>("btnQueryCond");
            this.btnRefresh = this.GetControl<CMToolButton>("btnRefresh");
            this.btnCallBill = this.GetControl<CMToolButton>("btnCallBill");
            this.btnHelp = this.GetControl<CMToolButton>("btnHelp");
            this.btnClose = this.GetControl<CMToolButton>("btnClose");
            this.title = this.GetControl<CMTitleLable>("title");
            this.lblCondition = this.GetControl<Label>("lblCondition");
            this.GridOperation = this.GetControl<CMGridOperationTools>("GridOperation");
            this.grid = this.GetControl<CMXWGrid>("grid");
            // The cast assumes the form's Action is a LetInspectionDetailAction; any other action
            // type throws InvalidCastException here.
            LetInspectionDetailAction action = (LetInspectionDetailAction)this.Action;
            this.btnQueryCond.Click += new System.EventHandler(action.BtnQueryConditonClick);
            this.btnRefresh.Click += new System.EventHandler(action.BtnRefreshClick);
            // The bill button and a grid row double-click share one handler, BtnViewBillClick.
            this.btnCallBill.Click += new System.EventHandler(action.BtnViewBillClick);
            this.btnHelp.Click += new System.EventHandler(action.HClick);
            this.btnClose.Click += new System.EventHandler(action.BtnCloseClick);
            // The tool strip's filter, locate and refresh events go to the action's Do handlers,
            // not to the toolbar handlers.
            this.GridOperation.GridFilterClick += new System.EventHandler(action.DoFilterClick);
            this.GridOperation.GridLocateClick += new System.EventHandler(action.DoLocateClick);
            this.GridOperation.GridRefreshClick += new System.EventHandler(action.DoGridRefresh);
            this.grid.RowDoubleClick += new System.EventHandler(action.BtnViewBillClick);
        }
    }
}
#pragma warning restore 1591
