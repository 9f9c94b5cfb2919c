namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Grasp.IndustryTrade.Controls.CMControls;

public class ExportToJSForm : Form
{

    internal Galbenia.Windows.Controls.HiddenField queryParams;

    /// <summary>
    /// 打印按钮
    /// </summary>
    internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;

    /// <summary>
    /// 打印Action
    /// </summary>
    internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;

    /// <summary>
    /// 查询按钮
    /// </summary>
    internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQuery;

    /// <summary>
    /// 查看成本按钮
    /// </summary>
    internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnViewCost;

    /// <summary>
    /// 导出按钮
    /// </summary>
    internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnExport;

    /// <summary>
    /// 格式按钮
    /// </summary>
    internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;

    /// <summary>
    /// 关闭按钮
    /// </summary>
    internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;

    /// <summary>
    /// lblCondition
    /// </summary>
    internal Galbenia.Windows.Controls.Label lblCondition;

    /// <summary>
    /// GridOperation
    /// </summary>
    internal Grasp.IndustryTrade.Controls.CMControls.CMGridOperationTools GridOperation;

    /// <summary>
    /// grid
    /// </summary>
    internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;
}
}
