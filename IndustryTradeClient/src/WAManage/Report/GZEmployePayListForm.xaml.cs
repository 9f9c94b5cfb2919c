/*
 * Declares fields for an employee pay list report's query parameters, print controls, toolbar
 * buttons, condition label and grid; the class does not override InitializeAction, so no lookups
 * or event wiring happen in it.
 */
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.WAManage.Report
{
    public class GZEmployePayListForm : Form
    {
        internal HiddenField queryParams;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnQueryCond;
        internal CMToolButton btnPreLevel;
        internal CMToolButton btnSubject;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal CMXWGrid grid;
        
        public GZEmployePayListForm()
        {
        }
    }
}
