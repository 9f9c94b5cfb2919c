/*
 * Declares the control fields of a report form: two hidden fields, a print button with its report
 * action, toolbar buttons for querying, refreshing, navigation, views, help and closing, one
 * checkbox, three labels, grid operation tools and a grid. The class adds no behaviour beyond what
 * it inherits from Form.
 */
namespace IndustryTradeClient.BuyManage.Report
{
    using System.Windows;
    using System.Windows.Controls;
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;

    public class EmployBuyGatherForm : Form
    {
        internal HiddenField queryParams;
        internal HiddenField IsShowDetail;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnQueryCond;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnPreLevel;
        internal CMToolButton btnListView;
        internal CMToolButton btnDetailView;
        internal CMToolButton btnStockBuyGather;
        internal CMToolButton btnBtypeBuyGather;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal Galbenia.Windows.Controls.CheckBox ckbShowAllType;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal Galbenia.Windows.Controls.Label lblname;
        internal Galbenia.Windows.Controls.Label lblcallname;
        internal CMGridOperationTools GridOperation;
        internal CMXWGrid grid;

        /// <summary>
        /// Construction does nothing beyond the base Form constructor.
        /// </summary>
        public EmployBuyGatherForm()
        {
        }
    }
}
