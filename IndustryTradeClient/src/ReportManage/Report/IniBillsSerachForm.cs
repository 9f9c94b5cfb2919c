/*
 * Declares the controls of the opening-voucher query form as internal fields, reachable from any
 * type in the same assembly. The class declares no method, so it attaches no handlers of its own
 * and leaves every field null until something assigns it.
 */
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls;
namespace IndustryTradeClient.ReportManage.Report
{
	/// <summary>
	///期初凭证查询
	/// </summary>
	public class IniBillsSerachForm :Form
	{
		#region 组件初始化定义

        /// <summary>
        /// 查询条件HiddenField
        /// </summary>
        internal Galbenia.Windows.Controls.HiddenField queryParams;
        /// <summary>
        /// 打印按钮
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;
        /// <summary>
        /// 打印按钮的打开打印选项界面的meta
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;
        /// <summary>
        /// 查询按钮
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnView;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDelete;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
        internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
        /// <summary>
        /// ddlVchTypes is a DropDownEdit and is the only edit control among these fields.
        /// </summary>
        internal Galbenia.Windows.Controls.DropDownEdit ddlVchTypes;
        internal Galbenia.Windows.Controls.Label lblCondition;
        /// <summary>
        /// GridOperation and grid are independent fields, and no code in this class connects them.
        /// </summary>
        internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
        internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
#endregion
    }

}
