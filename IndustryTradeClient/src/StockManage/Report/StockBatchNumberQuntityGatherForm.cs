/*
 * Declares a stock report form on the Galbenia Form base. Its internal fields hold a hidden
 * queryParams field, print button and print action, and toolbar buttons for query condition,
 * refresh, previous level, list view, detail view, help and close. It also has the ddlselection
 * drop-down edit, a condition label, grid operation tools and one CMXWGrid.
 */
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Galbenia.XiWa;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.StockManage.Report
{
    public class StockBatchNumberQuntityGatherForm : Galbenia.Windows.Controls.Form
    {
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnPreLevel;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnListView;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDetailView;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Galbenia.Windows.Controls.DropDownEdit ddlselection;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

        /// <summary>
        /// The constructor has no parameters and an empty body, so it only runs the base Form
        /// constructor.
        /// </summary>
        public StockBatchNumberQuntityGatherForm()
        {
        }
    }
}
