/*
 * Declares field slots for a report window's toolbar, title, type drop-down, condition label and
 * grid. This class has no InitializeAction override and never assigns these fields, so they stay
 * null unless something outside it sets them.
 */
using System.Windows;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.ReportManage.Report
{
    public class CTypeWaterAcountForm : Form
    {
        internal HiddenField queryParams;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnQueryCond;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnView;
        internal CMToolButton BtnCostCaculate;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal CMTitleLable lbTitle;
        internal DropDownEdit ddlTypes;
        internal Label lblCondition;
        internal CMGridOperationTools GridOperation;
        internal CMXWGrid grid;

        public CTypeWaterAcountForm()
        {
        }
    }
}
