/*
 * Declares internal typed references to a report screen's controls: hidden query parameters, print
 * controls, six CMToolButton fields, a checkbox, a condition label, grid operation tools and the
 * grid. No handlers are attached in this file, and being internal the fields are reachable from
 * other types in the assembly.
 */
namespace IndustryTradeClient.SaleManage.Report {
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;
    using System.Windows;
    
    
    public class VchOrderStatBillDetailForm : Form {
        internal HiddenField queryParams;

        internal CMToolPrintButton btnPrint;

        internal CMReportAction printAction;

        internal CMToolButton btnQueryCond;

        internal CMToolButton btnRefresh;

        internal CMToolButton btnView;

        internal CMToolButton btnProcess;

        internal CMToolButton btnHelp;

        internal CMToolButton btnClose;

        internal CheckBox ckAbeyantOrder;

        internal Label lblCondition;

        internal CMGridOperationTools GridOperation;

        internal CMXWGrid grid;
    }
}
