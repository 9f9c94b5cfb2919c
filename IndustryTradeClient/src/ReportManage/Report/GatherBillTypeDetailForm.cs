/*
 * Report form class that declares internal fields for query parameters, print controls, toolbar
 * buttons, a condition label, grid tools and a grid. It does not override InitializeAction, so
 * this class itself neither assigns these fields nor attaches handlers.
 */
using System.Windows;
using System.Windows.Controls;

using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.ReportManage.Report {
    public class GatherBillTypeDetailForm : Galbenia.Windows.Controls.Form {
        internal global::Galbenia.Windows.Controls.HiddenField queryParams;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnListView;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal global::Galbenia.Windows.Controls.Label lblCondition;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

        /// <summary>
        /// The empty constructor leaves every field null.
        /// </summary>
        public GatherBillTypeDetailForm() {

        }
    }
}
