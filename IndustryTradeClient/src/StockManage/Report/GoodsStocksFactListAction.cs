/*
 * Client action for a stock balance report page. It loads the form from its gaml layout and
 * re-queries the grid with the current query parameters. It also opens a goods detail report for
 * the selected row. That detail path runs only inside the callback of a server permission request
 * (right 1991). There the selected row and the query parameters fill the shared basicParams,
 * ReportQueryCondition turns them into a detail condition, and MenuFunc loads the detail page with
 * the returned detail-limit string.
 */
using System;
using Carpa.Collections;
using Carpa.Net;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonClient.Report;
using IndustryTradeServer.StockManage.Report.Proxy;

namespace IndustryTradeClient.StockManage.Report
{
    /// <summary>
    ///  仓库库存余额表页面 action
    /// </summary>
    public class GoodsStocksFactListAction : BaseReportAction<GoodsStocksFactListForm, GoodsStocksFactListServiceProxy>
    {
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="form"></param>
        public GoodsStocksFactListAction(GoodsStocksFactListForm form)
            : base(form)
        {
        }

        public GoodsStocksFactListAction()
            : base()
        { 
        }
        #endregion 构造函数

        /// <summary>
        /// 页面初始化方法
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }

        #region 按钮事件
        // 刷新
        internal void btnRefreshClick(object sender, EventArgs e)
        {
            // Passing queryParams reruns the query with the filters already chosen on the page
            // instead of a fresh query.
            this.Form.grid.Pager.Refresh(queryParams);
        }
        // 明细表
        internal void btnDetailViewClick(object sender, EventArgs e)
        {
            // Everything below runs inside the server callback, so the detail page opens only
            // after the permission answer arrives.
            this.Service.GetDetailRight(1991, delegate(IHashObject obj)
            {
                bool limit = obj.GetValue<bool>("Limit");
                // CheckError is given !limit, so a false Limit value stops the action with the
                // no-permission message.
                UIUtils.CheckError(!limit, "没有使用仓库明细表的权限。"); // 没有仓库明细表的权限
                var rowData = this.Form.grid.SelectedRowData;
                // Rows without a product id, and grouping summary rows on the next line, are
                // ignored silently.
                if (rowData == null || string.IsNullOrEmpty(rowData.GetValue<string>("ptypeid"))) return;
                if (CheckSelectRowDataIsGroupingSummaryRow(this.Form.grid, rowData)) return;
                basicParams.PTypeId = rowData.GetValue<string>("ptypeid");
                // With no warehouse chosen in the query, the key "00000" is sent instead of null.
                basicParams.KTypeId = queryParams.GetValue<string>("KTypeId") == null ? "00000" : queryParams.GetValue<string>("KTypeId");
                basicParams.Comment = rowData.GetValue<string>("blockno");
                basicParams.PositionId = rowData.GetValue<string>("position");
                basicParams.EndDate = queryParams.GetValue<string>("OverDate");
                basicParams.BeginDate = this.Service.CurrJxcPeriodToStartDate();
                // Example: if the current period starts on the 10th but OverDate is the 5th,
                // BeginDate becomes the 5th, so the detail range is never inverted.
                if (Convert.ToDateTime(basicParams.BeginDate) > Convert.ToDateTime(basicParams.EndDate)) //传递的日期，以截至日期为准
                    basicParams.BeginDate = basicParams.EndDate;
                var queryCondition = new ReportQueryCondition(basicParams);
                var condition = queryCondition.GoodsStocksDetailCondition();
                var funParams = new FunParams();
                // The detail-limit string comes from the nested LimitDetail object of the same
                // permission answer.
                funParams.powerDetailStr = obj.GetValue<IHashObject>("LimitDetail").GetValue<string>("detailLimit"); //权限信息
                MenuFunc.LoadMenu(condition, string.Format("{0}/StockManage/Report/GoodsStocksDetail.gaml", "IndustryTrade"), funParams, false);
            });
        }
        // 帮助
        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("单据处理/仓库库存余额表", false);
        }
        #endregion 按钮事件

        #region 函数
        // 得到查询条件
        protected override Condition GetQueryCondition(CommonClient.Common.ReportQueryCondition queryCondition)
        {
            // No condition is produced here.
            return null;
        }
        #endregion 函数

        /// <summary>
        /// 编辑窗口工厂方法
        /// </summary>
        /// <returns></returns>
        protected override GoodsStocksFactListForm CreateForm()
        {
            // The form is built from the gaml layout at this relative path.
            return GamlReader.LoadForm<GoodsStocksFactListForm>("StockManage/Report/GoodsStocksFactList.gaml");
        }
    }
}
