/*
 * Declares the controls of a report form with a query-conditions button, refresh, print and view
 * buttons, a collect checkbox, a condition label and two grids. The class body only declares these
 * internal fields and assigns none of them, so each reads as null until something assigns it.
 */
using Galbenia.Windows.Controls;

using ClientCommonLibrary;

namespace IndustryTradeClient.SaleManage.Report
{
    public class InvoiceSaleDetailForm : Galbenia.Windows.Controls.Form
    {
		#region 控件申明....
        /// <summary>
        /// Hidden field on the form; nothing in this class reads or writes it.
        /// </summary>
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnBillConfig;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnView;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Galbenia.Windows.Controls.CheckBox ckbCollectPType;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        /// <summary>
        /// Two separate grid fields of the same type; nothing here links one grid to the other.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid2;
        #endregion 		
    }
}
