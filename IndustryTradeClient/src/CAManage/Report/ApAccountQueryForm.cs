/*
 * Declares typed fields for a report form's hidden parameters, toolbar buttons, title, condition
 * label, grid tools and grid. The class has no InitializeAction override, so nothing here assigns
 * those fields or attaches handlers.
 */
namespace IndustryTradeClient.CAManage.Report
{
    using System.Windows;
    using System.Windows.Browser;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using Galbenia.Windows.Controls;
    using Galbenia.Windows.Controls.Extensions;
    using Grasp.IndustryTrade.Controls.CMControls;

    public class ApAccountQueryForm : Form
    {
        internal HiddenField queryParams;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnQueryCond;
        internal CMToolButton btnRefrensh;
        internal CMToolButton btnCallBill;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal CMTitleLable lbTitle;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal CMGridOperationTools GridOperation;
        internal CMXWGrid grid;

        /// <summary>
        /// The constructor is empty and assigns none of the fields.
        /// </summary>
        public ApAccountQueryForm()
        {
        }
    }
}
