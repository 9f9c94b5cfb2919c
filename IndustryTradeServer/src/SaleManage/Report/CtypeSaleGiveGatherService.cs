/*
 * Builds a gift-sales summary report filtered by CTypeId. Initialize stores the cost-view and
 * modify-total rights for function 2213 in context. SetQueryParams copies the filter into fszCtype
 * and sets Mode to "G" or "L". GetGridData and GetGridDataByServerPager wrap the query parameters
 * in pager sources. The client-paged source runs P_JXC_BtypeSaleGiveGather, keeps any second
 * result table as the sum table, and AddSummaryItems fills the footer from it.
 */
using System;
using System.Data;
using CommonServer.Report;
using Galbenia.Web;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using Galbenia.Web.Ajax;
using Galbenia.XiWa;

namespace IndustryTradeServer.SaleManage.Report {
    public class CtypeSaleGiveGatherService : BaseReportService {

        public override void Initialize() {
            base.Initialize();
            // Set after base initialization, so the base does not see 2213; only the rights checks
            // below use it.
            functionno = 2213;
            context["CheckViewCost"] = this.CheckViewCost(functionno);
            context["CheckModifyTotal"] = this.CheckModifyTotal(functionno);
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams) {
            // The customer report reuses the Btype gift-sales data sources.
            return new BtypeSaleGiveGatherDataSource(AppUtils.ConnectionString , queryParams );
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams) {
            return new BtypeSaleGiveGatherDataSourceOther(AppUtils.ConnectionString, queryParams);
        }
        
        protected override void SetQueryParams() {
            base.SetQueryParams();
            // fszCtype mirrors CTypeId. Empty or "00000" means group mode "G" with both keys
            // normalised; otherwise list mode "L". A null id falls through to "L".
            queryParams["fszCtype"] = queryParams.GetValue<string>("CTypeId");//因为常规SQL源是用querParams的CTypeId的,所以此处改一下
            // For example, a CTypeId of "" becomes "00000" in both keys with Mode "G", while
            // "00012" keeps its value with Mode "L".
            if (queryParams.GetValue<string>("fszCtype") == "00000" || queryParams.GetValue<string>("fszCtype") == "") {
                queryParams["Mode"] = "G";
                queryParams["fszCtype"] = "00000";
                queryParams["CTypeId"] = "00000";
            }
            else
                queryParams["Mode"] = "L";
          
        }

        /// <summary>
        /// Returns Limit false when the right is missing. Otherwise it returns Limit true plus
        /// LimitDetail, so callers should read LimitDetail only when Limit is true.
        /// </summary>
        [WebMethod]
        public IHashObject CheckRights(int functionNo) {
            IHashObject result = new HashObject();
            if (!CommonFunc.GetLimit(functionNo))
                result["Limit"] = false;
            else {
                result["Limit"] = true;
                result["LimitDetail"] = CommonFunc.GetDetailLimitString(functionNo);
            }
            return result;
        }

    }

    [Serializable]
    public class BtypeSaleGiveGatherDataSource : BaseReportPagerSource {

        public BtypeSaleGiveGatherDataSource(string value, HashObject queryParams)
            : base(value, queryParams) {
            // Stores the parameters on this instance so that DoQuery hands these same values to
            // the procedure.
            this.queryParams = queryParams;
        }

        #region 父类重载
        protected override DataTable DoQuery(DbHelper dbHelper) {
            DataTable[] dtTables = null;
            // The cast fails at run time if the stored parameters are not a concrete HashObject.
            dtTables = OperationReportProc.P_JXC_BtypeSaleGiveGather(dbHelper, (HashObject)this.queryParams);
            // When the procedure returns only one table, doSumTable is left as it was and no
            // footer table comes from this query.
            if (dtTables.Length > 1)
                this.doSumTable = dtTables[1];
            return dtTables[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items) {
            IHashObject sumData = GetSumData();
            // Unlike the goods version, there are no assistant-unit quantity footers here.
            if (CommonFunc.IsShowQtyFooter()) {
                items.Add("qty", sumData["qty"]);
                items.Add("giveqty", sumData["giveqty"]);
                items.Add("qtyother", sumData["qtyother"]);
            }
            items.Add("total", sumData["total"]);
            items.Add("alltotal", sumData["alltotal"]);
            items.Add("costtotal", sumData["costtotal"]);
            items.Add("taxtotal", sumData["taxtotal"]);
            items.Add("givecosttotal", sumData["givecosttotal"]);
            items.Add("profit", sumData["profit"]);
            items.Add("allprofit", sumData["allprofit"]);
            items.Add("givesaletotal", sumData["givesaletotal"]);
        }
        #endregion
    }
}
