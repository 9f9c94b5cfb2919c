/*
 * Report form class that declares internal fields for query parameters, print controls, a toolbar
 * that includes level navigation, list and detail views and a cost calculation button, a condition
 * label, grid tools and a grid. It does not override InitializeAction, so this class assigns none
 * of these fields and attaches no handlers.
 */
using System.Windows;
using System.Windows.Controls;

using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.SaleManage.Report.Commission {
    public class CommissionCostGatherForm : Galbenia.Windows.Controls.Form {
        internal global::Galbenia.Windows.Controls.HiddenField queryParams;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnPreLevel;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnListView;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDetailView;
        /// <summary>
        /// BtnCostCaculate starts with an upper-case letter, unlike the other button fields, and is
        /// used as it stands.
        /// </summary>
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton BtnCostCaculate;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal global::Galbenia.Windows.Controls.Label lblCondition;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

        /// <summary>
        /// The empty constructor leaves every field null.
        /// </summary>
        public CommissionCostGatherForm() {

        }
    }
}
