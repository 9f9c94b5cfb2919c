/*
 * The class declares internal control fields for a sale detail report with a title, a mode check
 * box, grid tools and two grids. It subscribes no events itself.
 */
using System.Windows;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.SaleManage.Report
{
    public class DTypeSaleDetailForm : Form
    {
        internal HiddenField queryParams;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnQueryCond;
        internal CMToolButton btnConfig;
        internal CMToolButton btnView;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal CMTitleLable lbTitle;
        internal CheckBox cklMode;
        internal Label lblCondition;
        internal CMGridOperationTools GridOperation;
        /// <summary>
        /// The form holds two grids. grid and gridGather are separate controls, and neither is
        /// bound to the other here.
        /// </summary>
        internal CMXWGrid grid;
        internal CMXWGrid gridGather;
    }
}
