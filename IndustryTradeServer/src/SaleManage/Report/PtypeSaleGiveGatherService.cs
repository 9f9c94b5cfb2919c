/*
 * Serves a sales-by-item report for function 2212. Initialize puts the cost-view and amount-modify
 * permission flags into the page context. SetQueryParams derives the item filter and mode from
 * PTypeId, and GetGridData or GetGridDataByServerPager creates a data source that passes those
 * parameters to OperationReportProc.P_JXC_PtypeSaleGiveGather. CheckRights is a web method the
 * page can call for any function number. The two data sources share the query and the footer
 * column set; the plain one fills footer values from the procedure's second table, while the paged
 * one only names the columns.
 */
using System;
using System.Data;
using CommonServer.Report;
using Galbenia.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;
using Galbenia.XiWa;

namespace IndustryTradeServer.SaleManage.Report {
    /// <summary>
    /// 用于销售商品统计
    /// </summary>
    public class PtypeSaleGiveGatherService : BaseReportService {

        public override void Initialize() {
            base.Initialize();
            // This is assigned after base.Initialize() and just before the two permission checks,
            // so both flags are computed for function 2212.
            functionno = 2212;
            context["CheckViewCost"] = this.CheckViewCost(functionno);
            context["CheckModifyTotal"] = this.CheckModifyTotal(functionno);
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams) {
            return new PtypeSaleGiveGatherDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams) {
            return new PtypeSaleGiveGatherDataSourceOther(AppUtils.ConnectionString, queryParams);
        }

        protected override void SetQueryParams() {
            base.SetQueryParams();
            queryParams["fszPtype"] = queryParams.GetValue<string>("PTypeId");
            // An empty or 00000 item id selects mode G and is normalised to 00000 in both fszPtype
            // and PTypeId; any other id keeps its value and selects mode L. Example: PTypeId ""
            // gives fszPtype "00000", PTypeId "00000" and Mode "G", while PTypeId "00012" gives
            // Mode "L".
            if (queryParams.GetValue<string>("fszPtype") == "00000" || queryParams.GetValue<string>("fszPtype") == "") {
                queryParams["Mode"] = "G";
                queryParams["fszPtype"] = "00000"; //因为常规SQL源是用querParams的PTypeId的,所以此处改一下
                queryParams["PTypeId"] = "00000";
            }
            else
                queryParams["Mode"] = "L";
         
        }
        [WebMethod]
        public IHashObject CheckRights(int functionNo) {
            IHashObject result = new HashObject();
            // Without the right, only Limit=false is returned; LimitDetail is added only when
            // Limit is true, so callers must check Limit first.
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
    public class PtypeSaleGiveGatherDataSource : BaseReportPagerSource {

        public PtypeSaleGiveGatherDataSource(string value, HashObject queryParams)
            : base(value, queryParams) {
            this.queryParams = queryParams;
        }

        #region 父类重载
        protected override DataTable DoQuery(DbHelper dbHelper) {
            DataTable[] dtTables = null;
            dtTables = OperationReportProc.P_JXC_PtypeSaleGiveGather(dbHelper, (HashObject)this.queryParams);
            if (dtTables.Length > 1)
                this.doSumTable = dtTables[1];
            return dtTables[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items) {
            IHashObject sumData = GetSumData();
            // Quantity footers appear only when the quantity-footer setting is on, and the two
            // assistant-unit quantities also need their own setting. The money totals, from total
            // to givesaletotal, are always added.
            if (CommonFunc.IsShowQtyFooter()) {
                items.Add("qty", sumData["qty"]);
                items.Add("giveqty", sumData["giveqty"]);
                if (CommonFunc.IsShowAssistantQtyFooter()) {
                    items.Add("fzqty1", sumData["fzqty1"]);
                    items.Add("fzqty2", sumData["fzqty2"]);
                }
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

    [Serializable]
    public class PtypeSaleGiveGatherDataSourceOther : BaseReportPagerSourceOther {
        public PtypeSaleGiveGatherDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams) {
            this.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper) {
            DataTable[] dtTables = null;
            // Only the first result table is used here; any summary table from the procedure is
            // ignored in this paged variant.
            dtTables = OperationReportProc.P_JXC_PtypeSaleGiveGather(dbHelper, (HashObject)this.queryParams);
            return dtTables[0];
        }

        public override void AddSummaryItems(SummaryItemCollection items) {
            if (CommonFunc.IsShowQtyFooter()) {
                items.Add("qty");
                items.Add("giveqty");
                if (CommonFunc.IsShowAssistantQtyFooter()) {
                    items.Add("fzqty1");
                    items.Add("fzqty2");
                }
                items.Add("qtyother");
            }
            items.Add("total");
            items.Add("alltotal");
            items.Add("costtotal");
            items.Add("taxtotal");
            items.Add("givecosttotal");
            items.Add("profit");
            items.Add("allprofit");
            items.Add("givesaletotal");
        }
    }
}
