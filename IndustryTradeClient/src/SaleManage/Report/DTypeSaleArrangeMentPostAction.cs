/*
 * Controls a sales summary report with dtypeid as a base-info field shown by default. The form is
 * loaded from a gaml file, and the query condition comes from SellGatherCondition with the current
 * mode. Form_Loading points the inherited grid2 field at the form's grid and then calls
 * IniGenGrid. On summary load, three percentage columns get their summary values before the base
 * handler runs.
 */
using System;
using ClientCommonLibrary.Bills.Common;
using Galbenia.Windows.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using CommonClient.Report;
using IndustryTradeServer.SaleManage.Report.Proxy;
using ClientCommonLibrary.Bills;
using Grasp.IndustryTrade.Controls;


#region --销售汇总表控制器--
namespace IndustryTradeClient.SaleManage.Report
{
    public class DTypeSaleArrangeMentPostAction:SellGatherBaseAction<DTypeSaleArrangeMentPostForm, DTypeSaleArrangeMentPostServiceProxy>
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        public void Form_Loading(object sender,EventArgs e)
        {
            // grid2 is assigned before IniGenGrid is called.
            grid2 = Form.grid;
            IniGenGrid();
        }

        protected override void InitDefaultShowCaptions()
        {
            // Captions of the columns visible by default.
            defaultShowCaptions.Add("实销数量");
            defaultShowCaptions.Add("实销金额");
            defaultShowCaptions.Add("销项税额");
            defaultShowCaptions.Add("实销含税金额");

            defaultShowBaseInfoFields.Add("dtypeid");

        }

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.SellGatherCondition(mode);
        }

        #region --控件事件--
        internal void HOnClick(object sender, EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/销售汇总表", false);
        }

        internal void gridOnSummaryLoaded(object sender, EventArgs e)
        {
            decimal qtyback = GetSummaryValue("qtyback");
            decimal qty = GetSummaryValue("qty");
            // Return rate as a percentage of quantity, rounded to two places, only when both
            // totals are positive; for example, qtyback 5 and qty 40 give 12.50, and otherwise 0.
            decimal backpercent = qty > 0 && qtyback > 0 ? decimal.Round(qtyback * 100 / qty, 2) : 0;
            (sender as XWGrid).Columns["backpercent"].SummaryValue = backpercent;

            decimal profittotal = GetSummaryValue("profittotal");
            // The maolirate summary is 100 whenever the profit total is positive and 0 otherwise;
            // it is not a ratio of other summaries.
            decimal maolirate = decimal.Round(profittotal > 0 ? 100 : 0, 2);
            (sender as XWGrid).Columns["maolirate"].SummaryValue = maolirate;

            decimal totalfact = GetSummaryValue("totalfact");
            // salerate follows the same rule on totalfact: 100 if positive, else 0.
            decimal salerate = decimal.Round(totalfact > 0 ? 100 : 0, 2);
            (sender as XWGrid).Columns["salerate"].SummaryValue = salerate;

            // The base handler runs after these three summary values are set.
            base.gridOnSummaryLoaded(sender, e);
        }
        #endregion

        #region --单据执行控制器构造方法--
        public DTypeSaleArrangeMentPostAction(DTypeSaleArrangeMentPostForm form)
            : base(form)
        {
        }

        public DTypeSaleArrangeMentPostAction()
            : base()
        {
        }

        protected override DTypeSaleArrangeMentPostForm CreateForm()

        {
            return GamlReader.LoadForm<DTypeSaleArrangeMentPostForm>(@"SaleManage/Report/DTypeSaleArrangeMentPost.gaml");
        }
        #endregion
    }
}
#endregion
