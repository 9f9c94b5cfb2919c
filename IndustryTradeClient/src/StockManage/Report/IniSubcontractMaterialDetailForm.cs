/*
 * Declares, as internal fields of a Form subclass, the controls of a report layout: one hidden
 * query field, the print button and action, the toolbar buttons, a title, a condition label and a
 * grid.
 */
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;

namespace IndustryTradeClient.StockManage.Report
{
    /// <summary>
    /// Like SerialNumRoamForm, this form declares control fields without an InitializeAction, so no
    /// controls are fetched and no events are bound here.
    /// </summary>
    public class IniSubcontractMaterialDetailForm : global::Galbenia.Windows.Controls.Form
    {
        /// <summary>
        /// None of these fields has an initializer. Being internal, they can be read or assigned
        /// directly by other classes in the assembly.
        /// </summary>
        internal global::Galbenia.Windows.Controls.HiddenField queryParams;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnView;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMTitleLable lbTitle;
        internal global::Galbenia.Windows.Controls.Label lblCondition;
        internal global::Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
    }
}
