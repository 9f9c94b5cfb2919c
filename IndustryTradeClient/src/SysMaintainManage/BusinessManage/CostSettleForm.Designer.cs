namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Grasp.IndustryTrade.Controls.CMControls;

/// <summary>
/// CostSettle Action
/// </summary>
public class CostSettleForm : Form
{

    internal Galbenia.Windows.Controls.HiddenField queryParams;

    /// <summary>
    /// 结转按钮
    /// </summary>
    internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton BtnCostCaculate;

    /// <summary>
    /// 打印按钮
    /// </summary>
    internal Grasp.IndustryTrade.Controls.CMControls.CMToolPrintButton btnPrint;

    /// <summary>
    /// 打印Action
    /// </summary>
    internal Grasp.IndustryTrade.Controls.CMControls.CMReportAction printAction;

    /// <summary>
    /// 格式按钮
    /// </summary>
    internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnHelp;

    /// <summary>
    /// 关闭按钮
    /// </summary>
    internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose;

    /// <summary>
    /// 标题
    /// </summary>
    internal Grasp.IndustryTrade.Controls.CMControls.CMTitleLable show;

    /// <summary>
    /// lblCondition
    /// </summary>
    internal Galbenia.Windows.Controls.Label lblCondition;

    /// <summary>
    /// checkBox
    /// </summary>
    internal Galbenia.Windows.Controls.CheckBox checkBox;

    /// <summary>
    /// ddlselection
    /// </summary>
    internal Galbenia.Windows.Controls.DropDownEdit ddlselection;

    /// <summary>
    /// ddlselection1
    /// </summary>
    internal Galbenia.Windows.Controls.DropDownEdit ddlselection1;

    /// <summary>
    /// grid
    /// </summary>
    internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

    /// <summary>
    /// grid1
    /// </summary>
    internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid1;
}
}
