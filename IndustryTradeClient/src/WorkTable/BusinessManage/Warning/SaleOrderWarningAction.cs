/*
 * Configures the sales-order warning report on top of BaseWarningParentAction. Initialize relabels
 * two base-info columns and copies the date range from the server context into basicParams.
 * InitDefaultShowCaptions lists the columns and base-info fields shown by default, and
 * GetQueryCondition supplies the sales-order condition. Row double-clicks go to the shared handler
 * in the base class.
 */
using System;
using IndustryTradeClient.WorkTable.BusinessManage.Warning;
using IndustryTradeServer.WorkTable.BusinessManage.Warning.Proxy;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using Carpa.Collections;
using System.Windows;
using System.Windows.Controls;
using Carpa.Net;
using Galbenia.Windows;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Controls.Extensions;
using Galbenia.Windows.Gaml;

namespace IndustryTradeClient.WorkTable.BusinessManage.Warning
{
    /// <summary>
    /// 销售订单预警表 页面行为。
    /// </summary>
    public class SaleOrderWarningAction : BaseWarningParentAction<SaleOrderWarningForm, SaleOrderWarningServiceProxy>
    {
        /// <summary>
        /// 初始化。
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // Existing caption replacements are cleared first so that only these two apply: 单位
            // becomes 客户 (customer) for bctypeid, and 职员 becomes 经办人 (handler) for etypeid.
            this.Form.grid.ClearReplaceBaseInfoCaption();
            this.Form.grid.AddReplaceBaseInfoCaption("bctypeid", "单位", "客户");
            this.Form.grid.AddReplaceBaseInfoCaption("etypeid", "职员", "经办人");
            // The report period is taken as text from the BeginDate and EndDate entries of
            // ServerContext.
            basicParams.BeginDate = this.ServerContext["BeginDate"].ToString();
            basicParams.EndDate = this.ServerContext["EndDate"].ToString();
        }

        protected override void InitDefaultShowCaptions()
        {
            // Captions shown by default include the delivery and order dates, the order number,
            // the ordered, shipped, unshipped and returned quantities, the early-warning and
            // overdue days, and the row memo.
            defaultShowCaptions.Add("交货日期");
            defaultShowCaptions.Add("单据日期");
            defaultShowCaptions.Add("销售订单号");
            defaultShowCaptions.Add("数量");
            defaultShowCaptions.Add("制单人");
            defaultShowCaptions.Add("已发货数量");
            defaultShowCaptions.Add("未发货数量");
            defaultShowCaptions.Add("退货数量");

            defaultShowCaptions.Add("提前预警天数");
            defaultShowCaptions.Add("超期天数");

            defaultShowCaptions.Add("行摘要");
            // Base-info fields are given by field name rather than caption: customer, product and
            // handler.
            defaultShowBaseInfoFields.Add("bctypeid");//客户
            defaultShowBaseInfoFields.Add("ptypeid");//商品
            defaultShowBaseInfoFields.Add("etypeid");//经办人
        }

        protected override ClientCommonLibrary.Common.Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            // Builds the condition from the given query condition through
            // SaleOrderWarningCondition.
            return queryCondition.SaleOrderWarningCondition();
        }

        internal void DoRowDoubleClick(object sender, EventArgs e)
        {
            // Hands this form's grid to the base class double-click handling.
            DoAfterRowDoubleClick(this.Form.grid);
        }

        internal void DoFormLoaded(object sender, EventArgs e)
        {
        }

        public SaleOrderWarningAction(SaleOrderWarningForm form) : base(form) { }

        public SaleOrderWarningAction() { }

        protected override SaleOrderWarningForm CreateForm()
        {
            return GamlReader.LoadForm<SaleOrderWarningForm>("WorkTable/BusinessManage/Warning/SaleOrderWarning.gaml");
        }
    }
}
