using Galbenia.Windows.Controls;
using System;
namespace IndustryTradeClient.StockManage.Report
{
    public class StockYearOldForm : Form
    {

        //CarpaDesignerExcludeStart
        internal HiddenField queryParams;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;

        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDetail;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton BtnCostCaculate;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;

        internal Label lblCondition;

        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;

        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

        /// <summary>
        /// 获取各个控件对象；
        /// </summary>
        protected override void InitializeAction()
        {
            queryParams = GetControl<HiddenField>("queryParams");
            btnPrint = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton>("btnPrint");
            printAction = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMReportAction>("printAction");
            btnQueryCond = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnQueryCond");
            btnRefresh = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnRefresh");
            btnDetail = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnDetail");
            BtnCostCaculate = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("BtnCostCaculate");
            btnHelp = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnHelp");
            btnClose = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnClose");
            lblCondition = GetControl<Label>("lblCondition");
            GridOperation = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools>("GridOperation");
            grid = GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
            StockYearOldAction action = (StockYearOldAction)Action;
            btnQueryCond.Click += action.BtnQueryConditonClick;
            btnRefresh.Click += action.BtnRefreshClick;
            btnDetail.Click += action.BtnDetailClick;
            BtnCostCaculate.Click += action.BtnCostCaculateClick;
            btnHelp.Click += action.HClick;
            btnClose.Click += action.BtnCloseClick;
            GridOperation.GridFilterClick += action.DoFilterClick;
            GridOperation.GridLocateClick += action.DoLocateClick;
            GridOperation.GridRefreshClick += action.DoGridRefresh;
            grid.RowDoubleClick += action.OnRowDoubleClick;
            grid.ConfigResetted += action.OnConfigResetted;
        }
        //CarpaDesignerExcludeEnd
    }
}
