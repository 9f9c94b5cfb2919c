/*
 * Runs the purchase expense detail report on the shared detail-report base. Initialize adds two
 * caption replacements to grid after the base setup, and InitDefaultShowCaptions lists the columns
 * shown by default. GetQueryCondition takes the filter from BuyExpensesDetailCondition. A row
 * double-click opens the bill through the base BtnViewBillClick, and the refresh button reloads
 * the grid's pager.
 */
using System;
using Carpa.Collections;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.CommonBox;
using CommonClient.Report;
using IndustryTradeServer.BuyManage.Report.Proxy;

namespace IndustryTradeClient.BuyManage.Report
{
    public class StockExpensesDetailAction : DetailReportParentAction<StockExpensesDetailForm, StockExpensesDetailServiceProxy>
    {
        #region 初始化
        public override void Initialize()
        {
            base.Initialize();
            Form.grid.AddReplaceBaseInfoCaption("bvtypeid", "单位", "结算单位");
            Form.grid.AddReplaceBaseInfoCaption("btypeid", "单位", "供应商");

        }
        #endregion
        /// <summary>
        /// Adds eight captions to the base's defaultShowCaptions list, which names the columns
        /// visible by default, from bill date through the expense total.
        /// </summary>
        protected override void InitDefaultShowCaptions()
        {
            defaultShowCaptions.Add("单据日期");
            defaultShowCaptions.Add("单据编号");
            defaultShowCaptions.Add("运输费");
            defaultShowCaptions.Add("装卸费");
            defaultShowCaptions.Add("保险费");
            defaultShowCaptions.Add("其他费用");
            defaultShowCaptions.Add("进项税额");
            defaultShowCaptions.Add("费用合计");
        }
        #region 按钮事件
        internal void DoRowDblClick(object sender, EventArgs e)
        {
            BtnViewBillClick(sender, e);
        }
        internal void btnRefreshClick(object sender, EventArgs e)
        {
            // Refresh is called with no arguments, so no new query params are handed to the pager
            // from here.
            this.Form.grid.Pager.Refresh();

        }

        //动态生成条件
        protected override Condition GetQueryCondition(CommonClient.Common.ReportQueryCondition queryCondition)
        {
            return queryCondition.BuyExpensesDetailCondition();
        }

        //帮助
        internal void HClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/应付费用汇总表");
        }
        #endregion

        public StockExpensesDetailAction(StockExpensesDetailForm form)
            : base(form)
        {
        }

        public StockExpensesDetailAction()
        {

        }

        protected override StockExpensesDetailForm CreateForm()
        {
            return GamlReader.LoadForm<StockExpensesDetailForm>("BuyManage/Report/StockExpensesDetail.gaml");
        }
    }
}
