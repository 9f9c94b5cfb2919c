/*
 * Drives the purchase cost detail report page: it loads the form from its layout file, hands the
 * shared detail-report base class its default columns and query condition, and adds refresh,
 * double-click and help handlers. The base class owns the grid, its pager and the bill viewer.
 * This class overrides the hooks the base calls, and its event handlers pass back into base
 * members.
 */
using System;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using System.Windows;
using Galbenia.Windows.Common;
using Carpa.Collections;
using IndustryTradeServer.BuyManage.Report.Proxy;
using ClientCommonLibrary.Common;
using CommonServer.Bills.Proxy;

namespace IndustryTradeClient.BuyManage.Report
{
    /// <summary>
    /// 采购成本明细表Action
    /// </summary>
    public class BuyCostDetailAction : CommonClient.Report.DetailReportParentAction<BuyCostDetailForm, BuyCostDetailServiceProxy>
    {
        /// <summary>
        /// 在Form载入的时候执行
        /// </summary>
        public override void Initialize()
        {
            // All grid, pager and parameter setup comes from the base; nothing is added after it
            // here.
            base.Initialize();

         
        }

        /// <summary>
        /// 初始化默认显示列(二级页面要求单列一行，特此重载此函数改变了默认显示列)
        /// </summary>
        protected override void InitDefaultShowCaptions()
        {
            // Captions are appended in the order listed, one per default column. The ptypeid entry
            // below goes to a separate list of base-info fields, not to the captions.
            defaultShowCaptions.Add("单据日期");
            defaultShowCaptions.Add("单据编号");
            defaultShowCaptions.Add("数量");
            defaultShowCaptions.Add("单价");
            defaultShowCaptions.Add("采购金额");
            defaultShowCaptions.Add("运输费");
            defaultShowCaptions.Add("装卸费");
            defaultShowCaptions.Add("保险费");
            defaultShowCaptions.Add("其他费用");
            defaultShowCaptions.Add("单位成本");
            defaultShowCaptions.Add("成本合计");
            //添加基础信息资料
            defaultShowBaseInfoFields.Add("ptypeid");
        }

        #region Grid的事件部分 方法
        /// <summary>
        /// 刷新按钮单击执行
        /// </summary>
        internal void btnRefreshClick(object sender, EventArgs e)
        {
            // Re-runs the main grid's pager with no new parameters, so the report is reloaded
            // without reopening the query dialog.
            grid.Pager.Refresh();
        }

        /// <summary>
        /// 设置双击响应
        /// </summary>
        internal void DoRowDblClick(object sender, EventArgs e)
        {

            // A double-click does exactly what the view-bill button does, so both paths share the
            // base class's row checks.
            this.BtnViewBillClick(sender, e);

        }
        #endregion

        #region 重载父类的方法
        /// <summary>
        /// 获取数据的时候要调用的方法获取相应的查询条件
        /// </summary>
        /// <param name="queryCondition"></param>
        /// <returns></returns>
        protected override ClientCommonLibrary.Common.Condition GetQueryCondition(CommonClient.Common.ReportQueryCondition queryCondition)
        {

            // The base class calls this when it fetches data. It returns the purchase-cost-detail
            // condition built from the condition object the base passes in.
            return queryCondition.BuyCostDetailCondition();

        }
        #endregion

        #region 帮助按钮的单击事件
        /// <summary>
        /// 帮助按钮的单击事件
        /// </summary>
        internal void HOnClick(object sender, EventArgs e)
        {
            ClientCommonLibrary.Common.AppUtils.ExecHelp("业务查询/采购成本明细表", false);
        }
        #endregion

        #region 构造函数
        /// <summary>
        /// Wraps an existing form; the parameterless constructor below leaves form creation to the
        /// base, which uses CreateForm.
        /// </summary>
        public BuyCostDetailAction(BuyCostDetailForm form)
            : base(form)
        {
        }

        public BuyCostDetailAction()
        {
        }
        #endregion

        #region 创建Form
        /// <summary>
        /// 创建form窗体
        /// </summary>
        /// <returns></returns>
        protected override BuyCostDetailForm CreateForm()
        {
            // Builds the form from its layout file each time the base class asks for one.
            return GamlReader.LoadForm<BuyCostDetailForm>("BuyManage/Report/BuyCostDetail.gaml");
        }
        #endregion
    }
}
