/*
 * Declares typed fields for a stock report window: three hidden fields, print controls, toolbar
 * buttons, a title, a checkbox, a condition label and two grids. It also has an empty constructor.
 * The class contains no assignments or event subscriptions for these fields.
 */
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.StockManage.Report
{
    public class CustomQtyBalanceForm : Form
    {
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        /// <summary>
        /// isshowdetail and IsGM are hidden fields, declared alongside queryParams.
        /// </summary>
        internal Galbenia.Windows.Controls.HiddenField isshowdetail;
        internal Galbenia.Windows.Controls.HiddenField IsGM;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnPreLevel;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDetailView;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable lblname;
        internal Galbenia.Windows.Controls.CheckBox ckbCollectPType;
        internal Galbenia.Windows.Controls.Label lblCondition;
        /// <summary>
        /// The only form here with two grids, grid and grid2.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid2;

        /// <summary>
        /// Empty; every field is null after construction.
        /// </summary>
        public CustomQtyBalanceForm()
        {
        }
    }
}
