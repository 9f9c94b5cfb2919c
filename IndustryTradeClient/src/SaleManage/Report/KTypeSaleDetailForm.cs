/*
 * Declares, as internal fields, the controls of a two-grid report form. Its field names and types
 * match HTypeSaleDetailForm one for one, from queryParams through gridGather. The class has no
 * logic: nothing assigns the fields or attaches handlers, so each one stays null until it is set.
 */
using Galbenia.Windows.Controls;
namespace IndustryTradeClient.SaleManage.Report
{
    /// <summary>
    /// 客户销售明细表
    /// </summary>
    public class KTypeSaleDetailForm : Form
    {
        internal HiddenField queryParams;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;

        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnConfig;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnView;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;

        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;

        internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable lbTitle;

        internal CheckBox cklMode;

        internal Label lblCondition;
        
        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;

        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

        /// <summary>
        /// A second grid, separate from the main grid.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid gridGather;

        /// <summary>
        /// The empty constructor leaves grid and gridGather null, along with every toolbar field.
        /// </summary>
        public KTypeSaleDetailForm()
        {
        }
    }
}
