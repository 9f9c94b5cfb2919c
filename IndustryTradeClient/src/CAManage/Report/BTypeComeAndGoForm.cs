/*
 * Declares the report form's controls as internal fields: toolbar buttons, a print button with its
 * report action, a title, a selection drop-down, a condition label, and a grid with its operation
 * tools. The class holds no logic of its own.
 */
namespace IndustryTradeClient.CAManage.Report
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Browser;
    using Galbenia.Windows.Controls;
    using Grasp.IndustryTrade.Controls.CMControls;

    /// <summary>
    /// 对象往来账的窗口
    /// </summary>
    public class BTypeComeAndGoForm : Form
    {
        /// <summary>
        /// Query parameters for the report are held in a hidden field on the form.
        /// </summary>
        internal HiddenField queryParams;
        internal CMToolPrintButton btnPrint;
        internal CMReportAction printAction;
        internal CMToolButton btnQueryCond;
        internal CMToolButton btnRefresh;
        internal CMToolButton btnPreLevel;
        internal CMToolButton btnListView;
        internal CMToolButton btnDetailView;
        internal CMToolButton btnCheckAccount;
        internal CMToolButton btnHelp;
        internal CMToolButton btnClose;
        internal CMTitleLable title;
        internal DropDownEdit ddlSelection;
        internal Label lblCondition;
        internal CMGridOperationTools GridOperation;
        internal CMXWGrid grid;

        /// <summary>
        /// The constructor is empty and assigns none of the fields, so each control field stays
        /// null until something sets it.
        /// </summary>
        public BTypeComeAndGoForm() {
        }
    }
}
