/*
 * Two pager data sources back the same purchase gather grid and call the same stored procedures
 * with the same parameters. The IsGroup query flag chooses between an ungrouped call and a list
 * call. Grouped results are then filtered so that rows with zero in every key quantity and amount
 * column are dropped. The first source keeps a second result set for footer values. The second
 * source only registers footer column names, with no values. A cMode of "P" or "B" widens both the
 * row filter and the footer to gift and other quantities.
 */
using System;
using System.Data;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using CommonServer.Report;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.BuyManage.Report
{
    /// <summary>
    /// Paged source that returns the grid rows. When the procedure returns a second table, it keeps
    /// that table for footer totals.
    /// </summary>
    [Serializable]
    public class StockBuyGatherDataSource : BaseReportPagerSource
    {

        public StockBuyGatherDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            // Kept on the instance because DoQuery and AddSummaryItems both read IsGroup and cMode
            // from these parameters.
            this.queryParams = queryParams;
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <returns></returns>
        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable[] dss = null;
            // When IsGroup is false, the rows from P_BS_Xiwa_PBuyPhb are returned unchanged. When
            // it is true, the list procedure is called and its first table is filtered.
            bool isGroup = this.queryParams.GetValue<bool>("IsGroup");
            bool isShowAll = this.queryParams.GetValue<bool>("ShowAll");
            if (!isGroup)
                dss = OperationReportProc.P_BS_Xiwa_PBuyPhb(dbHelper, (HashObject)queryParams);
            else
            {
                dss = OperationReportProc.P_BS_Xiwa_PBuyPhbList(dbHelper, (HashObject)queryParams);
                //过滤
                DataView dv = new DataView(dss[0]);
                // Example: with cMode "P", a row whose qty and amounts are all 0 but whose giftqty
                // is 5 is kept. With any other cMode the same row is dropped, because the extra
                // clause is empty.
                string filter = (this.queryParams.GetValue<string>("cMode") == "P" || this.queryParams.GetValue<string>("cMode") == "B") ? " or qtyother<>0 or giftqty <> 0" : "";
                dv.RowFilter = "qty<>0 or total<>0 or taxtotal<>0 or tax_total<>0 or costtotal<>0 " + filter;
                // ToTable copies only the rows that pass the filter, and the result replaces the
                // first result set that is returned.
                dss[0] = dv.ToTable();
            }
            // Only the first table is filtered, and any second table is kept as doSumTable as
            // returned, on both the grouped and the ungrouped path.
            if (dss.Length > 1)
                doSumTable = dss[1];
            return dss[0];

        }

        /// <summary>
        /// Footer values are read from GetSumData. Amount columns are always added. Quantity
        /// columns are added only when the quantity footer setting is on. Assistant quantities are
        /// added only for cMode "P", and gift and other quantities for "P" or "B".
        /// </summary>
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            IHashObject datas = GetSumData();
            // Unlike DoQuery, which uses GetValue, this reads cMode through the indexer and
            // ToString, so the key needs a non-null value here.
            string queryType = this.queryParams["cMode"].ToString();
            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("qty", datas["qty"]);
                if (queryType == "P" && CommonFunc.IsShowAssistantQtyFooter())
                {
                    items.Add("fzqty1", datas["fzqty1"]);
                    items.Add("fzqty2", datas["fzqty2"]);
                }
                if (queryType == "P" || queryType == "B")
                {
                    items.Add("giftqty", datas["giftqty"]);
                    items.Add("qtyother", datas["qtyother"]);
                }
            }
            items.Add("taxtotal", datas["taxtotal"]);
            items.Add("alltotal", datas["alltotal"]);
            items.Add("total", datas["total"]);
            items.Add("tax_total", datas["tax_total"]);
            items.Add("costtotal", datas["costtotal"]);
            items.Add("feetotal", datas["feetotal"]);
            items.Add("beforetotal", datas["beforetotal"]);
        }
    }

    /// <summary>
    /// Same query as StockBuyGatherDataSource for the server-pager mode, except that no second
    /// result set is kept.
    /// </summary>
    [Serializable]
    public class StockBuyGatherDataSourceOther : BaseReportPagerSourceOther
    {

        public StockBuyGatherDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        /// <summary>
        /// Same procedure choice and zero-row filter as StockBuyGatherDataSource.DoQuery; only the
        /// first table is returned.
        /// </summary>
        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            DataTable[] dss = null;
            
            bool isGroup = this.queryParams.GetValue<bool>("IsGroup");
            bool isShowAll = this.queryParams.GetValue<bool>("ShowAll");
            if(!isGroup)
                dss= OperationReportProc.P_BS_Xiwa_PBuyPhb(dbHelper, (HashObject)queryParams);
            else
            {
                dss= OperationReportProc.P_BS_Xiwa_PBuyPhbList(dbHelper, (HashObject)queryParams);
                //过滤
                DataView dv = new DataView(dss[0]);
                string filter = (this.queryParams.GetValue<string>("cMode") == "P" || this.queryParams.GetValue<string>("cMode") == "B") ? " or qtyother<>0 or giftqty <> 0" : "";
                dv.RowFilter = "qty<>0 or total<>0 or taxtotal<>0 or tax_total<>0 or costtotal<>0 " + filter;
               
                dss[0] = dv.ToTable();
            }
            return dss[0];
        }

        /// <summary>
        /// Registers the same footer columns under the same conditions, by name only. Here qtyother
        /// is added before giftqty.
        /// </summary>
        public override void AddSummaryItems(SummaryItemCollection items)
        {
            string queryType = this.queryParams["cMode"].ToString();
            if (CommonFunc.IsShowQtyFooter())
            {
                items.Add("qty");
                if (queryType == "P" && CommonFunc.IsShowAssistantQtyFooter())
                {
                    items.Add("fzqty1");
                    items.Add("fzqty2");
                }
                if (queryType == "P" || queryType == "B")
                {
                    items.Add("qtyother");
                    items.Add("giftqty");
                }
            }
            items.Add("taxtotal");
            items.Add("alltotal");
            items.Add("total");
            items.Add("tax_total");
            items.Add("costtotal");
            items.Add("feetotal");
            items.Add("beforetotal");
        }
    }
}
