/*
 * Sets up the brand sales detail report. After base initialization it stores the query's "cMode",
 * marks quantity and amount columns for red display, and hides price and amount columns when cost
 * viewing is not allowed. It also sets the default visible columns. Queries use the sell-detail
 * condition.
 */
using Galbenia.Windows.Controls;
using Galbenia.Windows.Gaml;
using Carpa.Net;
using Carpa.Collections;

using CommonClient.Common;
using CommonClient.Report;
using ClientCommonLibrary.Common;
using ClientCommonLibrary.Bills.Common;
using CommonClient.Bills;

using IndustryTradeServer.SaleManage.Report.Proxy;

namespace IndustryTradeClient.SaleManage.Report
{
    /// <summary>
    /// 品牌销售明细表，使用数据
    /// </summary>
    public class BrandsDetailAction : DetailReportParentAction<BrandsDetailForm, BrandsDetailServiceProxy>
    {
        private string mode;

        public BrandsDetailAction(BrandsDetailForm form)
            : base(form)
        {
        }

        public BrandsDetailAction()
        {
        }

        protected override BrandsDetailForm CreateForm()
        {
            return GamlReader.LoadForm<BrandsDetailForm>("SaleManage/Report/BrandsDetail.gaml");
        }

        public override void Initialize()
        {
            base.Initialize();

            mode = queryParams.GetValue<string>("cMode");       // 存储查询模块存储过程类型

            // Clearing first leaves exactly these four fields in needRedCol, whatever the base
            // class put there.
            needRedCol.Clear();
            needRedCol.Add("qty");
            needRedCol.Add("total");
            needRedCol.Add("taxtotal");
            needRedCol.Add("tax_total");

            // ViewCost defaults to true when absent, so the price and amount columns are limited
            // only when the page explicitly passes false.
            if (!base.PageParams.GetValue<bool>("ViewCost", true))
            {
                DynamicColumn fixedCol = new DynamicColumn(Form.grid, false);
                fixedCol.AddFieldLimit("price,total,taxprice,taxtotal,tax_total");
            }

            #region 默认显示表格
            CommonFunc.SetGridDefaultColumns(Form.grid, "日期,单据编号,单据类型,摘要,数量,单价,金额,税额,含税金额", "bctypeid", false);
            #endregion 
        }


        protected override Condition GetQueryCondition(ReportQueryCondition queryCondition)
        {
            return queryCondition.SellDetailCondition();
        }
    }
}
