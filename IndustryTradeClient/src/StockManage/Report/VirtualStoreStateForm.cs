/*
 * Declares the main virtual-store stock state report form. Its internal fields cover a hidden
 * queryParams field, print button and print action, and toolbar buttons for query condition,
 * refresh, previous level, list view, detail view, help and close. It also has a condition label,
 * grid operation tools and one grid. The empty constructor only runs the base Form constructor.
 */
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.StockManage.Report
{
    /// <summary>
    /// 库存状态报表主窗体(对于虚仓)
    /// </summary>
    public class VirtualStoreStateForm : Galbenia.Windows.Controls.Form
    {
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnPreLevel;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnListView;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDetailView;
        /// <summary>
        /// btnOrderDetail is a menu-type toolbar button. The PopupMenu pmOrderDetail and its two
        /// MenuItem fields, meBuyOrderDetail and meSaleOrderTail, are declared right after it as
        /// separate internal fields.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolMenuButton btnOrderDetail;
        internal Galbenia.Windows.Controls.PopupMenu pmOrderDetail;
        internal Galbenia.Windows.Controls.MenuItem meBuyOrderDetail;
        internal Galbenia.Windows.Controls.MenuItem meSaleOrderTail;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

        public VirtualStoreStateForm()
        {
        }
    }
}
