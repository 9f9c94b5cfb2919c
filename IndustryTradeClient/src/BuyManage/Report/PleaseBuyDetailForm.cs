/*
 * Declares a report form on the Galbenia Form base, described by its summary comment. Its internal
 * fields hold a hidden queryParams field, print button and print action, and toolbar buttons for
 * query condition, refresh, list view, add, delete, pause, resume, help and close. It also has a
 * condition label, grid operation tools and one CMXWGrid. Unlike the two purchase-detail forms, it
 * has no title label, no checkbox and no second grid.
 */
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.BuyManage.Report
{
    /// <summary>
    /// 采购明细请购单查询
    /// </summary>
    public class PleaseBuyDetailForm : Form
    {
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnListView;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnAdd;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDelete;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnPause;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnResume;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

        /// <summary>
        /// The constructor is empty, so creating the form runs only the base Form constructor.
        /// </summary>
        public PleaseBuyDetailForm()
        {
        }
    }
}
