/*
 * Declares the gross-margin report's toolbar buttons, title, condition label, grid tools and a
 * single grid as internal fields. With no method in the class, no events are wired here and every
 * field remains null until assigned from elsewhere in the assembly.
 */
using Galbenia.Windows.Controls;
using Grasp.IndustryTrade.Controls;

namespace IndustryTradeClient.SaleManage.Report
{
	/// <summary>
	///毛利状况
	/// </summary>
	public class SaleMaoLIDetailForm :Form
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
       /// <summary>
       /// BtnCostCaculate starts with a capital B, unlike the other buttons, and any code that
       /// refers to it must use that exact spelling.
       /// </summary>
       internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton BtnCostCaculate;
       internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;
       internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;
       internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable lbTitle;
       internal Galbenia.Windows.Controls.Label lblCondition;
       internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;
       /// <summary>
       /// This form holds one grid only, with no separate summary grid.
       /// </summary>
       internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
#endregion
    }

}
