namespace IndustryTradeClient.SysMaintainManage.BusinessManage
{
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Grasp.IndustryTrade.Controls.CMControls;

public class ImportBaseInfoForm : Form
{
    /// <summary>
    /// 查询按钮
    /// </summary>
    internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnQuery;

    /// <summary>
    ///  导出按钮
    /// </summary>
    internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnExport;

    /// <summary>
    /// 打开按钮
    /// </summary>
    internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnOpen;

    /// <summary>
    /// 导入按钮
    /// </summary>
    internal Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnImport;

    internal HPanel panl1;

    /// <summary>
    /// 基础信息名称
    /// </summary>
    internal Galbenia.Windows.Controls.DropDownEdit ddlBaseInfoName;

    /// <summary>
    /// 用导入项目更新本地
    /// </summary>
    internal Galbenia.Windows.Controls.CheckBox chkCoverImport;

    /// <summary>
    /// 商品属性
    /// </summary>
    internal Galbenia.Windows.Controls.XWSelectorEdit edtGoodsProp;

    internal Galbenia.Windows.Controls.Label lblFileName;

    internal Grasp.IndustryTrade.Controls.CMControls.CMXWGrid grid;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    protected override void InitializeAction()
    {
        btnQuery = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnQuery");

        btnExport = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnExport");

        btnOpen = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnOpen");

        btnImport = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("btnImport");

        Grasp.IndustryTrade.Controls.CMControls.CMToolButton BtnHepl = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("__cMToolButton1");

        Grasp.IndustryTrade.Controls.CMControls.CMToolButton btnClose = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMToolButton>("__cMToolButton2");

        panl1 = this.GetControl<Galbenia.Windows.Controls.HPanel>("panl1");

        ddlBaseInfoName = this.GetControl<Galbenia.Windows.Controls.DropDownEdit>("ddlBaseInfoName");

        chkCoverImport = this.GetControl<Galbenia.Windows.Controls.CheckBox>("chkCoverImport");

        edtGoodsProp = this.GetControl<Galbenia.Windows.Controls.XWSelectorEdit>("edtGoodsProp");

        lblFileName = this.GetControl<Galbenia.Windows.Controls.Label>("lblFileName");

        grid = this.GetControl<Grasp.IndustryTrade.Controls.CMControls.CMXWGrid>("grid");
        ImportBaseInfoAction ImportBaseInfoAction = ((ImportBaseInfoAction)(this.Action));

        // 查询按钮
        ((Galbenia.Windows.Controls.Primitives.ButtonBase)(this.btnQuery)).Click += new System.EventHandler(ImportBaseInfoAction.DoQueryClick);

        // 导出模板
        ((Galbenia.Windows.Controls.Primitives.ButtonBase)(this.btnExport)).Click += new System.EventHandler(ImportBaseInfoAction.DoExportClick);

        // 打开
        ((Galbenia.Windows.Controls.Primitives.ButtonBase)(this.btnOpen)).Click += new System.EventHandler(ImportBaseInfoAction.DoOpenClick);

        // 确认导入
        ((Galbenia.Windows.Controls.Primitives.ButtonBase)(this.btnImport)).Click += new System.EventHandler(ImportBaseInfoAction.DoImportClick);

        // 格式
        ((Galbenia.Windows.Controls.Primitives.ButtonBase)(BtnHepl)).Click += new System.EventHandler(ImportBaseInfoAction.HClick);

        // 关闭
        ((Galbenia.Windows.Controls.Primitives.ButtonBase)(btnClose)).Click += new System.EventHandler(ImportBaseInfoAction.DoCloseClick);

        // 基础信息名称
        ((Galbenia.Windows.Controls.EditBase)(this.ddlBaseInfoName)).Change += new System.EventHandler(ImportBaseInfoAction.DoDDLChange);

        ((Galbenia.Windows.Controls.DataGrid)(this.grid)).AfterDataBind += new System.EventHandler(ImportBaseInfoAction.OnAfterDataBind);

        ((Galbenia.Windows.Controls.XWGrid)(this.grid)).ConfigResetted += new System.EventHandler<System.EventArgs>(ImportBaseInfoAction.OnConfigResetted);
    }
}
}
