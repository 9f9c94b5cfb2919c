/*
 * Declares the report's toolbar buttons, title label, mode check box, condition label and two
 * grids as internal fields, reachable from any type in the same assembly. No method is declared,
 * so no handler is attached here and each field stays null until assigned.
 */
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls;

namespace IndustryTradeClient.SaleManage.Report
{
	/// <summary>
	///内销货物收入明细表
	/// </summary>
	public class BTypeSaleDetailForm :Form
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
       internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnConfig;
       internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnView;
       internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
       internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
       internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable lbTitle;
       /// <summary>
       /// cklMode is a CheckBox, so it holds only a checked or unchecked state.
       /// </summary>
       internal Galbenia.Windows.Controls.CheckBox cklMode;
       internal Galbenia.Windows.Controls.Label lblCondition;
       internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
       /// <summary>
       /// grid and gridGather are two separate CMXWGrid fields, and nothing in this class keeps
       /// their contents in step.
       /// </summary>
       internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
       /// <summary>
       ///gridGather
       /// </summary>
       internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid gridGather;
#endregion
    }

}
