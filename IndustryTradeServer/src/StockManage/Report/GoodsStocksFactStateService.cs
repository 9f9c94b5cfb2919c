/*
 * Warehouse distribution report that shows each product's quantities in one dynamic column pair
 * per warehouse. The query step loads the operator's warehouse list and the report tables into
 * fields. ExpandColumn and AddSummaryItems then read both fields, pairing warehouse row i with
 * columns qty{i+1} and qtyother{i+1}. The query must therefore run first, because stock starts out
 * empty and dt starts out null. The service also clears the product filter, forces iscs to false,
 * and offers a permission check for opening the detail report.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using System;
using System.Data;
using System.Linq;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.StockManage.Report
{
    public class GoodsStocksFactStateService : GatherReportParentService
    {
        public override void Initialize()
        {
            PageParams["FunNo"] = 2017;
            base.Initialize();
            this.Context["FormCaption"] = "仓库分布表";
            // The product filter is cleared before queryParams is published to the page.
            queryParams["PTypeId"] = "";
            this.Context["queryParams"] = queryParams;
        }

        protected override void SetQueryParams()
        {
            base.SetQueryParams();
            // iscs is forced to false after the base has set its own parameters, so the base value
            // never survives.
            queryParams["iscs"] = false;
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new GoodsStocksFactStateDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new GoodsStocksFactStateDataSourceOther(AppUtils.ConnectionString, queryParams);
        }

        [WebMethod]
        public void CheckDetailLimit(int functionNo)
        {
            // Stops with the message when the current user lacks the given function's permission.
            CommonFunc.CheckError(!CommonFunc.GetLimit(functionNo), "没有使用仓库明细表的权限。");
        }
    }

    [Serializable]
    public class GoodsStocksFactStateDataSource : BaseReportPagerSource, IPagerDataColumnExpand
    {
        /// <summary>
        /// Warehouses visible to the operator; row i supplies the caption for columns qty{i+1} and
        /// qtyother{i+1}.
        /// </summary>
        private DataTable stock;
        /// <summary>
        /// Holds the procedure's result tables; it stays null until DoQuery runs.
        /// </summary>
        private DataTable[] dt;
        private bool isShowQtyFooter;
        public GoodsStocksFactStateDataSource(string value, HashObject queryParams)
            :
            base(value, queryParams)
        {
            stock = new DataTable();
            isShowQtyFooter = false;
            this.queryParams = queryParams;
            // Overwrites the false assigned above with the configured footer setting.
            isShowQtyFooter = CommonFunc.IsShowQtyFooter();
        }

        protected override System.Data.DataTable DoQuery(Galbenia.Web.Script.DbHelper dbHelper)
        {
            // When the query has no KTypeId, the value "00000" is used.
            stock = OperationReportProc.GetOperatorStock(queryParams.GetValue<string>("KTypeId", "00000"));
            dt = OperationReportProc.P_XIWA_GoodsStocksFactState(dbHelper, queryParams);
            if (dt.Length > 1)
                doSumTable = dt[1];
            return dt[0];
        }

        public void ExpandColumn(Galbenia.Web.Script.ColumnExpandInfo info)
        {
            info.Name = "Group";
            info.Captions.Clear();
            info.DataFields.Clear();
            info.ReportFields.Clear();
            for (int i = 0; i < stock.Rows.Count; i++)
            {
                // A warehouse is skipped when the result has no column for it. For example, with
                // three warehouses but only qty1 and qty3 in the result, only the first and third
                // warehouses get a caption. Each caption adds two data fields.
                if (dt[0].Columns.Contains(string.Format("qty{0}", i + 1)))
                {
                    info.Captions.Add(stock.Rows[i]["fullname"].ToString());
                    info.DataFields.Add(string.Format("qty{0}", i + 1));
                    info.DataFields.Add(string.Format("qtyother{0}", i + 1));
                }
            }
        }

        public override void AddSummaryItems(Galbenia.Web.Script.SummaryItemCollection items)
        {
            // Footer values come from the summary table kept in DoQuery.
            IHashObject values = GetSumData();
            if (this.isShowQtyFooter)
            {
                for (int i = 0; i < stock.Rows.Count; i++)
                {
                    if (dt[0].Columns.Contains(string.Format("qty{0}", i + 1)))
                    {
                        items.Add(string.Format("qty{0}", i + 1), values[string.Format("qty{0}", i + 1)]);
                        items.Add(string.Format("qtyother{0}", i + 1), values[string.Format("qtyother{0}", i + 1)]);
                    }
                }
                // The grand totals are added only when the quantity footer is enabled, just like
                // the per-warehouse totals.
                items.Add("qtyall", values["qtyall"]);
                items.Add("qtyotherall", values["qtyotherall"]);
            }
        }
    }

    [Serializable]
    public class GoodsStocksFactStateDataSourceOther : BaseReportPagerSourceOther, IPagerDataColumnExpand
    {
        /// <summary>
        /// Same roles as in the client-paged source: the warehouse list and the result tables, both
        /// filled by DoExQuery.
        /// </summary>
        private DataTable stock;
        private DataTable[] dt;
        private bool isShowQtyFooter;
        public GoodsStocksFactStateDataSourceOther(string value, HashObject queryParams)
            :
            base(value, queryParams)
        {
            stock = new DataTable();
            isShowQtyFooter = false;
            this.queryParams = queryParams;
            isShowQtyFooter = CommonFunc.IsShowQtyFooter();
        }

        protected override System.Data.DataTable DoExQuery(Galbenia.Web.Script.DbHelper dbHelper)
        {
            // Same warehouse list and procedure as DoQuery, but no summary table is kept.
            stock = OperationReportProc.GetOperatorStock(queryParams.GetValue<string>("KTypeId", "00000"));
            dt = OperationReportProc.P_XIWA_GoodsStocksFactState(dbHelper, queryParams);
            return dt[0];
        }

        public void ExpandColumn(Galbenia.Web.Script.ColumnExpandInfo info)
        {
            info.Name = "Group";
            info.Captions.Clear();
            info.DataFields.Clear();
            info.ReportFields.Clear();
            for (int i = 0; i < stock.Rows.Count; i++)
            {
                if (dt[0].Columns.Contains(string.Format("qty{0}", i + 1)))
                {
                    info.Captions.Add(stock.Rows[i]["fullname"].ToString());
                    info.DataFields.Add(string.Format("qty{0}", i + 1));
                    info.DataFields.Add(string.Format("qtyother{0}", i + 1));
                }
            }
        }
        /// <summary>
        /// Adds the same footer fields as the client-paged source, by name only, with no values
        /// attached.
        /// </summary>
        public override void AddSummaryItems(Galbenia.Web.Script.SummaryItemCollection items)
        {
            if (this.isShowQtyFooter)
            {
                for (int i = 0; i < stock.Rows.Count; i++)
                {
                    if (dt[0].Columns.Contains(string.Format("qty{0}", i + 1)))
                    {
                        items.Add(string.Format("qty{0}", i + 1));
                        items.Add(string.Format("qtyother{0}", i + 1));
                    }
                }
                items.Add("qtyall");
                items.Add("qtyotherall");
            }
        }
    }
}
