/*
 * Declares internal references to the controls of a detail sale arrangement report: hidden query
 * parameters, the print button and print action, toolbar buttons, a show-all-types check box, the
 * condition label, grid operation tools and the grid. The class declares no methods of its own.
 */
namespace IndustryTradeClient.SaleManage.Report
{
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;


    /// 明细销售安排表
    public class DTypeSaleArrangeMentPostForm : Form
    {

        internal HiddenField queryParams;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnQueryCond;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnPreLevel;
        internal CMToolButton btnListView;
        internal CMToolButton btnDetailView;
        internal CMToolButton btnPrice;
        internal CMToolButton BtnCostCaculate;
        internal CMToolButton btnQueryByPType;
        internal CMToolButton btnQueryByEType;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal CheckBox ckbShowAllType;
        internal Label lblCondition;
        internal CMGridOperationTools GridOperation;
        internal CMXWGrid grid;
    }
}
