/*
 * Report window whose class body only declares its controls as internal fields, and none is
 * assigned or wired here. Besides a hidden query field, the print button with its report action,
 * toolbar buttons, a title, a condition label and a grid, it holds a DropDownEdit named
 * ddlSelection.
 */
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.CAManage.Report
{
    public class CTypeComeAndGoForm : Form
    {
        internal HiddenField queryParams;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnQueryCond;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnPreLevel;
        internal CMToolButton btnListView;
        internal CMToolButton btnDetailView;
        internal CMToolButton btnCheckAccount;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal CMTitleLable title;
        internal DropDownEdit ddlSelection;
        internal Label lblCondition;
        internal CMGridOperationTools GridOperation;
        internal CMXWGrid grid;
    }
}
