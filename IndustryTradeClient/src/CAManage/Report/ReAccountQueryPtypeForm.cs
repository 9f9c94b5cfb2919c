/*
 * Declares the controls of a report form as internal fields: toolbar buttons, a title, a checkbox,
 * a condition label, grid tools and a grid. The class sets none of them.
 */
using Galbenia.Windows.Controls;

using Grasp.IndustryTrade.Controls.CMControls;
namespace IndustryTradeClient.CAManage.Report
{
    public class ReAccountQueryPtypeForm : Galbenia.Windows.Controls.Form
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
        internal CheckBox cbShowOver;
        internal Label lblCondition;
        internal CMGridOperationTools GridOperation;
        internal CMXWGrid grid;
        
        /// <summary>
        /// The constructor does no work and leaves every field null.
        /// </summary>
        public ReAccountQueryPtypeForm()
        { 
        }
    }
}
