using Galbenia.Windows.Controls;

using ClientCommonLibrary;

namespace IndustryTradeClient.SaleManage.Report
{
    /// <summary>
    /// Staff sales detail report form; like the invoice report it declares controls only, with no
    /// wiring in this class.
    /// </summary>
    public class EmployeeSellDetailForm : Galbenia.Windows.Controls.Form
    {
		#region 控件申明....
        /// <summary>
        /// Hidden field holding the query parameters for this report.
        /// </summary>
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnView;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable lbTitle;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        #endregion 		
    }
}
