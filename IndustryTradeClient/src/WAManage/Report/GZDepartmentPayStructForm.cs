/*
 * Holds internal typed references to a report screen's controls: two hidden fields (queryParams
 * and datasource), print controls, three CMToolButton fields, a condition label and the grid. No
 * event wiring is done in this file.
 */
namespace IndustryTradeClient.WAManage.Report {
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    using System.Windows;
    using System.Windows.Controls;
    
    
    public class GZDepartmentPayStructForm : Form {
        internal HiddenField queryParams;

        internal HiddenField datasource;

        internal CMToolPrintButton btnPrint;

        internal CMReportAction printAction;

        internal CMToolButton btnQueryCond;

        internal CMToolButton btnPreLevel;

        internal CMToolButton btnClose;

        internal Label lblCondition;

        internal CMXWGrid grid;
    }
}
