/*
 * Declares, as a partial class, the controls of the let-inspection detail report form as internal
 * fields: query parameters in a hidden field, toolbar buttons for print, query condition, refresh,
 * calling a bill, help and close, a title, a condition label, grid operation tools and the grid.
 */
#pragma warning disable 1591

namespace IndustryTradeClient.BuyManage.Report
{
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls;
    using System.Windows;
    using System.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;

    public partial class LetInspectionDetailForm : Form
    {
        /// <summary>
        /// No code in this file assigns these fields or subscribes to their events; until they are
        /// assigned, each holds null.
        /// </summary>
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnCallBill;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable title;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
    }
}
#pragma warning restore 1591
