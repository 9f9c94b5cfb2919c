/*
 * Provides the price picker for commissioned-processing stock. The service ignores the query
 * parameters it is given and builds its pager source from PageParams. The pager source groups
 * stock quantities with their cost rows by price, job number, factory-out date and goods order.
 * cMode selects which page key supplies the work-center prefix.
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;


namespace CommonServer.Selector
{
    public class SelectPriceSCService : BaseSelectorService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        public override BaseSelectorPagerSource GetGridData(HashObject queryParams)
        {
            // The incoming queryParams are replaced by the page parameters, so the grid always
            // queries with the values the page was opened with.
            queryParams = (HashObject)PageParams;
            return new SelectPriceSCPagerSource(AppUtils.ConnectionString, queryParams);
        }
    }

    /// <summary>
    /// 客户仓位库存价格选择界面数据提供类
    /// </summary>
    [Serializable]
    public class SelectPriceSCPagerSource : BaseSelectorPagerSource
    {
        public SelectPriceSCPagerSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;            
        }

        protected override System.Data.DataTable DoQuery(DbHelper dbHelper)
        {
            string sql;
            // Mode "S" filters the work center with the WTypeId key, and mode "W" uses WBtypeId.
            // Both modes run the same query.
            if (this.queryParams.GetValue<string>("cMode") == "S")
            {
                // Stock rows are joined to cost rows on product and goods order. The work-center
                // id is matched as a prefix, so child work centers are included. Total is the
                // price times the summed quantity.
                sql = @"Select Sum(g.Qty) as Qty, c.Price, c.Price * Sum(g.Qty) as Total, c.JobNumber, c.OutFactoryDate, c.GoodsOrder as GoodsOrder From GoodsStocksSC g, GoodsStocksSCCost c Where g.PtypeID = c.PtypeID and g.GoodsOrder = c.GoodsOrder and c.PtypeID = @PtypeId and g.WtypeID like @WtypeId + '%' Group By c.Price, c.JobNumber, c.OutFactoryDate, c.GoodsOrder  Order By GoodsOrder";
                dbHelper.AddParameter("@PtypeId", this.queryParams.GetValue<string>("PTypeId") ?? "");
                dbHelper.AddParameter("@WtypeId", this.queryParams.GetValue<string>("WTypeId") ?? "");
                return dbHelper.ExecuteSQL(sql);
            }
            else if (this.queryParams.GetValue<string>("cMode") == "W")
            {
                sql = @"Select Sum(g.Qty) as Qty, c.Price, c.Price * Sum(g.Qty) as Total, c.JobNumber, c.OutFactoryDate, c.GoodsOrder as GoodsOrder From GoodsStocksSC g, GoodsStocksSCCost c Where g.PtypeID = c.PtypeID and g.GoodsOrder = c.GoodsOrder and c.PtypeID = @PtypeId and g.WtypeID like @WtypeId + '%' Group By c.Price, c.JobNumber, c.OutFactoryDate, c.GoodsOrder  Order By GoodsOrder";                
                dbHelper.AddParameter("@PtypeId", this.queryParams.GetValue<string>("PTypeId") ?? "");
                dbHelper.AddParameter("@WtypeId", this.queryParams.GetValue<string>("WBtypeId") ?? "");
                return dbHelper.ExecuteSQL(sql);
            }
            else
            {
                // Any other cMode, including a missing one, returns null instead of a table.
                return null;
            }
        }
    }
}
