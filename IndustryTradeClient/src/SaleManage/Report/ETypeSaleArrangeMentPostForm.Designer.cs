namespace IndustryTradeClient.SaleManage.Report
{
    public partial class ETypeSaleArrangeMentPostForm : Galbenia.Windows.Controls.Form
    {
        internal global::Galbenia.Windows.Controls.HiddenField queryParams;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;

        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;

        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnPreLevel;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnListView;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDetailView;

        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnPrice;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton BtnCostCaculate;

        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryByPType;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryByCType;

        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;

        internal global::Galbenia.Windows.Controls.CheckBox ckbShowAllType;
        internal global::Galbenia.Windows.Controls.Label lblCondition;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
    }
}
