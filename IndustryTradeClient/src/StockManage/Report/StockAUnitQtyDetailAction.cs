/*
 * Shows the stock detail report in secondary-unit quantities, built on StockDetailBaseAction.
 * After base initialisation it sets the grid's default visible columns (date, number, type,
 * summary, in, out and balance quantities) with ptypeid as the base-info field. It also fixes the
 * printed report name and builds its query condition from the cMode in queryParams, using the same
 * builder StockQtyDetailAction uses.
 */
using Carpa.Collections;
using Carpa.Common;
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using ClientCommonLibrary.Common;
using CommonClient.Common;
using Grasp.IndustryTrade.Controls.CMControls;
using IndustryTradeServer.StockManage.Report.Proxy;

namespace IndustryTradeClient.StockManage.Report
{
    public class StockAUnitQtyDetailAction : StockDetailBaseAction<StockAUnitQtyDetailForm, StockAUnitQtyDetailServiceProxy>, IPrintSetReportName
    {
        public override void Initialize()
        {
            base.Initialize();
            CommonFunc.SetGridDefaultColumns(this.Form.grid, "单据日期,单据编号,单据类型,单据摘要,收入数量,发出数量,结存数量", "ptypeid", false);
        }
        internal void HClick(object sender, System.EventArgs e)
        {
            AppUtils.ExecHelp("业务查询/库存副单位数量明细表");
        }

        /// <summary>
        /// Both branches of IsUsingCarpaReport set the same name. Because this runs after the base
        /// call, it replaces any name the base assigned.
        /// </summary>
        protected override void SetSelfReportName(CMReportAction action)
        {
            base.SetSelfReportName(action);
            if (action.IsUsingCarpaReport)
                action.CMReportName = "库存副单位数量明细表";
            else
            {
                action.CMReportName = "库存副单位数量明细表";
            }
        }

        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.StockQtyDetailCondition(queryParams.GetValue<string>("cMode"));
        }
        public StockAUnitQtyDetailAction(StockAUnitQtyDetailForm form)
            : base(form)
        {
        }
        public StockAUnitQtyDetailAction()
            : base()
        {
        }

        protected override StockAUnitQtyDetailForm CreateForm()
        {
            return GamlReader.LoadForm<StockAUnitQtyDetailForm>("StockManage/Report/StockAUnitQtyDetail.gaml");
        }
    }
}
