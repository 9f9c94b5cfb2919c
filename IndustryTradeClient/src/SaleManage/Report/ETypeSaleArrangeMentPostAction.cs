/*
 * Drives a staff (etypeid) sales summary report. Its form is loaded from a gaml file, and its
 * query condition comes from SellGatherCondition using the inherited mode. By default it shows the
 * actual-sales quantity, amount, output tax and tax-inclusive amount captions plus the etypeid
 * base-info column. When the grid's summary row loads, it overwrites three derived summary cells
 * and then hands on to the base handler.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Galbenia.Windows.Controls;
using CommonClient.Common;
using Carpa.Collections;
using IndustryTradeServer.SaleManage.Report.Proxy;
using CommonClient.Report;
using CommonClient.CommonBox;
using Galbenia.Windows.Common;
using CommonClient.Bills;
using ClientCommonLibrary.Common;
using ClientCommonLibrary;
using Galbenia.Windows.Gaml;

namespace IndustryTradeClient.SaleManage.Report
{
    public class ETypeSaleArrangeMentPostAction : SellGatherBaseAction<ETypeSaleArrangeMentPostForm, ETypeSaleArrangeMentPostServiceProxy>
    {
        public ETypeSaleArrangeMentPostAction(ETypeSaleArrangeMentPostForm form)
            : base(form)
        {
        }

        public ETypeSaleArrangeMentPostAction()
        {
        }

        protected override ETypeSaleArrangeMentPostForm CreateForm()
        {
            return GamlReader.LoadForm<ETypeSaleArrangeMentPostForm>("SaleManage/Report/ETypeSaleArrangeMentPost.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();
        }
       

        /// <summary>
        /// Points the inherited grid2 at the form's grid before IniGenGrid runs, so the shared grid
        /// setup works on this form's grid.
        /// </summary>
        public void Form_Loading(object sender, EventArgs e)
        {
            this.grid2 = this.Form.grid;
            IniGenGrid();

        }

        protected override void InitDefaultShowCaptions()
        {
            defaultShowCaptions.Add("实销数量");
            defaultShowCaptions.Add("实销金额");
            defaultShowCaptions.Add("销项税额");
            defaultShowCaptions.Add("实销含税金额");
           
            defaultShowBaseInfoFields.Add("etypeid");
        }
        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.SellGatherCondition(this.mode);
        }

        internal void HOnClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/销售汇总表", false);
        }

        internal void gridOnSummaryLoaded(object sender, EventArgs e)
        {
             decimal qty ;
             decimal totalfact ;
            decimal backPercent;
             decimal qtyback = GetSummaryValue("qtyback");
             decimal qty1 = GetSummaryValue("qty");
             // The returned-quantity percent is only computed when both totals are positive. For
             // example, qtyback 5 and qty 200 give 5*100/200 = 2.50, while any zero or negative
             // total gives 0. First() throws if the grid has no backpercent column.
             backPercent = Math.Round(qty1 > 0&&qtyback>0 ? qtyback * 100 / qty1 : 0, 2);
             ((from Column c in (sender as XWGrid).Columns where c.ColumnName == "backpercent" select c).First()).SummaryValue = backPercent;
            // The maolirate and salerate summaries are not ratios. Each is 100 when its total
            // (profittotal, then totalfact) is positive and 0 otherwise.
            qty = GetSummaryValue("profittotal");
            decimal rate =Math.Round((decimal)(qty > 0 ? 100 : 0), 2);
            ((from Column c in (sender as XWGrid).Columns where c.ColumnName == "maolirate" select c).First()).SummaryValue = rate;
     

            totalfact = GetSummaryValue("totalfact");
            decimal rate1 =Math.Round((decimal)(totalfact > 0 ? 100 : 0), 2);
            ((from Column c in (sender as XWGrid).Columns where c.ColumnName == "salerate" select c).First()).SummaryValue = rate1;

            // Runs last so the base handler sees the summary values set above.
            base.gridOnSummaryLoaded(sender, e);
        }
    }
}
