/*
 * Declares, as internal fields, the controls of a report form: a hidden field, a print button with
 * its report action, ten tool buttons, a check box, a condition label, grid operation tools and
 * one grid. The class holds no logic. Nothing here looks the controls up or attaches handlers, so
 * every field keeps its default null until it is assigned.
 */
using Galbenia.Windows.Controls;
namespace IndustryTradeClient.SaleManage.Report
{
    /// <summary>
    /// 活动对账统计表
    /// </summary>
    public class HTypeSaleArrangeMentPostForm : Form
    {
        internal HiddenField queryParams;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;

        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnPreLevel;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnListView;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDetailView;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnPrice;

        /// <summary>
        /// BtnCostCaculate keeps the same capitalised spelling as on ShowSaleMaoLihzForm. Any
        /// lookup by that name must use it as written.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton BtnCostCaculate;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryByPType;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;

        internal CheckBox ckbShowAllType;

        internal Label lblCondition;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;

        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

        /// <summary>
        /// The constructor body is empty, so a new instance has every control field set to null.
        /// Because the fields are internal, only code in the same assembly can assign them before
        /// they are used.
        /// </summary>
        public HTypeSaleArrangeMentPostForm()
        {
        }
    }
}
