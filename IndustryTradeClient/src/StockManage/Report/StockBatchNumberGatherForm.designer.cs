using Galbenia.Windows.Controls;
using System.Windows;
namespace IndustryTradeClient.StockManage.Report
{
    public class StockBatchNumberGatherForm : Form
    {
        //CarpaDesignerExcludeStart
        internal HiddenField queryParams;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;

        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnPreLevel;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnListView;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDetailView;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton BtnCostCaculate;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;

        internal DropDownEdit ddlselection;

        internal Label lblCondition;

        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;

        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        //CarpaDesignerExcludeEnd
    }
}
