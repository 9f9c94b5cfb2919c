/*
 * Configures a sales summary report on top of SellGatherBaseAction. It loads the layout from gaml,
 * names the captions and base-info field shown by default, and builds its query condition from the
 * shared condition using the inherited mode. Grid setup waits for the form's Loading event, where
 * the form's grid is handed to the base class. When summaries load, three rate footers are
 * overwritten before control passes to the base summary handler.
 */
using System;
using CommonClient.Report;
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Galbenia.Windows.Common;
using CommonClient.Common;
using IndustryTradeServer.SaleManage.Report.Proxy;
using Carpa.Net;
using Carpa.Collections;
using Grasp.IndustryTrade.Controls.CMControls;

namespace IndustryTradeClient.SaleManage.Report
{
    public class HTypeSaleArrangeMentPostAction : SellGatherBaseAction<HTypeSaleArrangeMentPostForm, HTypeSaleArrangeMentPostServiceProxy>
    {
        public HTypeSaleArrangeMentPostAction(HTypeSaleArrangeMentPostForm form)
            : base(form)
        {
        }

        public HTypeSaleArrangeMentPostAction()
        {
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        #region 表单事件
        /// <summary>
        /// grid2 must point at this form's grid before IniGenGrid runs, since the base setup works
        /// on grid2.
        /// </summary>
        public void Form_Loading(object sender, EventArgs e)
        {
            grid2 = Form.grid;
            this.IniGenGrid();
        }

        #endregion
        protected override HTypeSaleArrangeMentPostForm CreateForm()
        {
            return GamlReader.LoadForm<HTypeSaleArrangeMentPostForm>("SaleManage/Report/HTypeSaleArrangeMentPost.gaml");
        }

        /// <summary>
        /// Adds the captions shown by default (sales quantity, sales income, output tax, total
        /// including tax) and the ttypeid base-info field to lists kept by the base class.
        /// </summary>
        protected override void InitDefaultShowCaptions()
        {
            defaultShowCaptions.Add("销售数量");
            defaultShowCaptions.Add("销售收入");
            defaultShowCaptions.Add("销项税额");
            defaultShowCaptions.Add("价税合计");

            defaultShowBaseInfoFields.Add("ttypeid");
        }

        protected override ClientCommonLibrary.Common.Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.SellGatherCondition(mode);
        }

        #region 事件
        internal void HOnClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/销售汇总表", false);
        }
        #endregion

        internal override void gridOnSummaryLoaded(object sender, EventArgs e)
        {
            // The rate footer is recomputed only when CheckColumnSum allows it: profit total × 100
            // ÷ (total − totalback), rounded to 2 places, and 0 when the divisor is zero. For
            // example, profittotal 30, total 500 and totalback 100 give 30 × 100 ÷ 400 = 7.50.
            if (CheckColumnSum("rate"))
            {
                decimal profittotal = GetSummaryValue("profittotal");
                decimal total = GetSummaryValue("total");
                decimal totalback = GetSummaryValue("totalback");
                decimal rate = decimal.Round(total - totalback == 0 ? 0 : (profittotal * 100) / (total - totalback), 2);
                (sender as XWGrid).Columns["rate"].SummaryValue = rate;
            }
            // maolirate and salerate footers are 100 when the profit total, respectively the sales
            // total, is positive, and 0 otherwise.
            decimal pt = GetSummaryValue("profittotal");
            decimal mt = (pt > 0 ? 100 : 0);
            (sender as XWGrid).Columns["maolirate"].SummaryValue = mt;

            decimal tt = GetSummaryValue("total");
            decimal tr = (tt > 0 ? 100 : 0);
            (sender as XWGrid).Columns["salerate"].SummaryValue = tr;

            // Runs after the footers above are set, so the base handler sees these values.
            base.gridOnSummaryLoaded(sender, e);
        }
    }
}
