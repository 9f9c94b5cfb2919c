/*
 * Declares a report form's controls as internal fields: a hidden query-parameter field, print,
 * view and close buttons, seven text editors, a condition label, a panel and a grid. Nothing in
 * this class assigns the fields or attaches event handlers.
 */
namespace IndustryTradeClient.CAManage.Report 
{
    public class RPProcessForm : Galbenia.Windows.Controls.Form
    {
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnView;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Galbenia.Windows.Controls.TextEdit lblBtye;
        internal Galbenia.Windows.Controls.TextEdit lblBillTotal;
        internal Galbenia.Windows.Controls.TextEdit lblData;
        internal Galbenia.Windows.Controls.TextEdit lblPaymentTotal;
        internal Galbenia.Windows.Controls.TextEdit lblNumber;
        internal Galbenia.Windows.Controls.TextEdit lblMalingTotal;
        internal Galbenia.Windows.Controls.TextEdit lblSummary;
        internal Galbenia.Windows.Controls.Label lblCondition;
        internal Galbenia.Windows.Controls.HPanel panel;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

        /// <summary>
        /// The constructor is empty, so each field here is null unless something outside this class
        /// sets it.
        /// </summary>
        public RPProcessForm()
        { 
        }

    }
}
