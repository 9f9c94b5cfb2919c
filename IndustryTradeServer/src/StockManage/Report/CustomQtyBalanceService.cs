/*
 * Serves a custom-quantity goods stock report for function 1997. Initialize sets the detail
 * permission from function 1998, sets IsGM to false and puts a second data source, built from the
 * current queryParams, into the context. CustomQtyBalanceDataSource and
 * CustomQtyBalance2DataSource both run OperationReportProc.P_Xiwa_GoodsStocksCustom, keep a second
 * result table as doSumTable and show only quantity footers. The second one carries DelayQuery and
 * can also be requested through the GetDetail2 web method with other parameters.
 */
using System;
using System.Data;
using CommonServer.Report;
using Galbenia.Web;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;
using Galbenia.XiWa;
namespace IndustryTradeServer.StockManage.Report {
    /// <summary>
    /// 自定义数量页面--商品进销存
    /// </summary>
    public class CustomQtyBalanceService : GatherReportParentService {
        
        public override void Initialize() {
            functionno = 1997;
            base.Initialize();
            // The detail right is checked against the next function number: 1997 + 1 = 1998.
            context["IsShowDetail"] = CommonFunc.GetLimit(functionno+1);
            context["IsGM"] = false;
            context["dataSource2"] = GetDetail2((HashObject)queryParams);
            
        }

        /// <summary>
        /// 获取报表数据
        /// </summary>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public override BaseReportPagerSource GetGridData(HashObject queryParams) {
            return new CustomQtyBalanceDataSource(AppUtils.ConnectionString, queryParams);
       }

       protected override void SetQueryParams() {
           base.SetQueryParams();                      
            // A missing cMode defaults to N; a value that is already present is left as it is.
            if (queryParams.GetValue<string>("cMode") == null)
                queryParams["cMode"] = "N";
        }

        [WebMethod]
        public CustomQtyBalance2DataSource GetDetail2(HashObject obj) {
            CustomQtyBalance2DataSource dataSource2 = new CustomQtyBalance2DataSource(AppUtils.ConnectionString, obj);
            return dataSource2;
        }
       [WebMethod, NeedSyncProxy]
       public string CurrJxcPeriodToStartDate() {
           return CommonFunc.CurrJxcPeriodToStartDate();
       }

    }

    [Serializable]
    public class CustomQtyBalanceDataSource : BaseReportPagerSource {

        public CustomQtyBalanceDataSource(string value, HashObject queryParams)
            : base(value, queryParams) {
            this.queryParams = queryParams;
        }

        #region 父类重载
        protected override DataTable DoQuery(DbHelper dbHelper) {
            DataTable[] dtTables = OperationReportProc.P_Xiwa_GoodsStocksCustom(dbHelper, this.queryParams);
            if (dtTables.Length > 1)
                this.doSumTable = dtTables[1];
            return dtTables[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items) {
            // The collection is cleared first, so when the quantity-footer setting is off the
            // report shows no footer totals at all.
            items.Clear();
            IHashObject sumData = GetSumData();
            if (CommonFunc.IsShowQtyFooter()) {
                items.Add("qty", sumData["qty"]);
                items.Add("qtyother", sumData["qtyother"]);
            }
        }
        #endregion
    }

    [Serializable]
    [DelayQuery]
    public class CustomQtyBalance2DataSource : BaseReportPagerSource {

        public CustomQtyBalance2DataSource(string value, HashObject queryParams)
            : base(value, queryParams) {
            this.queryParams = queryParams;
        }

        #region 父类重载
        protected override DataTable DoQuery(DbHelper dbHelper) {
            // This uses the same procedure and summary handling as CustomQtyBalanceDataSource;
            // only the DelayQuery attribute and the parameters passed in differ.
            DataTable[] dtTables = OperationReportProc.P_Xiwa_GoodsStocksCustom(dbHelper, this.queryParams);
            if (dtTables.Length > 1)
                this.doSumTable = dtTables[1];
            return dtTables[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items) {
            items.Clear();
            IHashObject sumData = GetSumData();
            if (CommonFunc.IsShowQtyFooter()) {
                items.Add("qty", sumData["qty"]);
                items.Add("qtyother", sumData["qtyother"]);
            }
        }
        #endregion
    }
}
