namespace IndustryTradeClient.StockManage.Report
{
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Grasp.IndustryTrade.Controls.CMControls;

/// <summary>
/// OtherInStock Action
/// </summary>
public class OtherInStockForm : Form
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
    /// 查询条件按钮
    /// </summary>
    internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQueryCond;

    /// <summary>
    /// 刷新按钮
    /// </summary>
    internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnRefresh;

    /// <summary>
    /// 上级按钮
    /// </summary>
    internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnPreLevel;

    /// <summary>
    /// 列表视图明细按钮
    /// </summary>
    internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnListView;

    /// <summary>
    /// 详细视图明细按钮
    /// </summary>
    internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnDetailView;

    /// <summary>
    /// 查看成本按钮
    /// </summary>
    internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton BtnCostCaculate;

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
