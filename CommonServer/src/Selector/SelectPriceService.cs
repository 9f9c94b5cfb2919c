/*
 * Drives a price-selection dialog for one stock item. cMode decides the title and which data
 * source fills the grid. "P" selects preset price details, "G" shows batch costs up to EndDate,
 * and any other mode lists current cost lots. Initialize also looks up display names for the item
 * and the warehouse. It passes a cloned parameter set, carrying the resolved IsViewCost flag, to
 * the client. Each data source runs its query lazily through XWDbPagerDataSource.DoQuery.
 */
using System;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;

namespace CommonServer.Selector
{
    public class SelectPriceService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            // Working on a clone keeps the IsViewCost write below out of PageParams.
            var queryParam = PageParams.Clone();
            string cMode = queryParam.GetValue<string>("cMode");
            bool IsViewCost = false;
            // IsViewCost ends up true only when the caller asks for it and GetLimit(1519) also
            // returns true. Otherwise it stays false.
            if (queryParam.GetValue<bool>("IsViewCost"))
                IsViewCost = CommonFunc.GetLimit(1519);
            string title = "";
            if (cMode == "S")
                title = "请为存货选择一种价格";
            else if (cMode == "G")
                title = "批次详情";
            else if (cMode == "P")
                title = "请选择预设价格";
            Context["title"] = title;
            
            // In mode "G" the grid is view-only (NotSelect).
            Context["NotSelect"] = cMode == "G";
            string pType = queryParam.GetValue<string>("PTypeId");
            string kType = queryParam.GetValue<string>("KTypeId");
            Context["IsShowKType"] = (cMode == "S");
            // Example: "P" gives SelectPrice2DataSource and "G" gives the batch source. "S", an
            // empty value or any other code falls through to SelectPriceDataSource.
            if (cMode == "P")
                Context["dataSource"] = GetPriceDetail((HashObject)queryParam);
            else if (cMode == "G")
                Context["dataSource"] = GetGoodsStacksPrice((HashObject)queryParam);
            else
                Context["dataSource"] = GetGridData((HashObject)queryParam);
            // Both lookups run for every mode. A missing id simply yields an empty name.
            Context["pfullname"] = GetFullName("ptype", pType);
            Context["kfullname"] = GetFullName("stock", kType);
            Context["ShowPrice"] = cMode == "P";
            
            queryParam["IsViewCost"] = IsViewCost;
            Context["queryparam"] = queryParam;
            // The same source object is published under two context keys.
            Context["Data"] = Context["dataSource"];
            if(cMode=="G")
                Context["EndDate"] = queryParam.GetValue<string>("EndDate");
            // PriceCol 1 labels the column as unit price. Any other value, including a missing
            // one, labels it as tax-inclusive unit price.
            Context["PriceCaption"] = queryParam.GetValue<int>("PriceCol", 0) == 1 ? "单价" : "含税单价";
        }

        private string GetFullName(string tablename,string typeid)
        {
            // The table name is formatted into the SQL text and the id is bound as a parameter.
            // This file only ever calls it with the literals "ptype" and "stock".
            string sql = string.Format("select fullname from {0} where typeid=@typeid", tablename);
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@typeid", typeid);
                var info=dbHelper.ExecuteScalerSQL(sql);
                // A null scalar (no matching row) becomes an empty string.
                if (info != null)
                    return info.ToString();
                return "";
            }
        }

        public XWDbPagerDataSource GetGridData(HashObject obj)
        {
            return new SelectPriceDataSource(AppUtils.ConnectionString, obj);
        }

        public XWDbPagerDataSource GetGoodsStacksPrice(HashObject obj)
        {
            return new SelectGoodsStacksPriceDataSource(AppUtils.ConnectionString, obj);
        }

        public XWDbPagerDataSource GetPriceDetail(HashObject obj)
        {
            return new SelectPrice2DataSource(AppUtils.ConnectionString, obj);
        }

    }

    [Serializable]
    public class SelectPriceDataSource : XWDbPagerDataSource
    {
        public SelectPriceDataSource(string value, HashObject queryParams)
            : base(value) { this.queryParams = queryParams; }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            string pType = queryParams.GetValue<string>("PTypeId");
            string kType = queryParams.GetValue<string>("KTypeId");
            string cMode = queryParams.GetValue<string>("cMode");
            string sql = "";
            // A warehouse id of "00000" or empty lists every cost lot of the item with nonzero
            // quantity. Any other id switches to stock actually held in that warehouse.
            if (kType == "00000" || string.IsNullOrEmpty(kType))
            {
                sql = @"Select Qty, Price,total, JobNumber, OutFactoryDate, GoodsOrder
            From GoodsStocksCost Where PtypeID = @PTypeId and abs(qty)>0 Order By GoodsOrder";
                dbHelper.AddParameter("@PTypeId", pType);
            }
            else
            {
                // KtypeID uses a prefix match. For example, KTypeId "001" matches "001" and
                // "00102". Quantities are summed across those warehouses per lot, and Total is the
                // lot price times the summed quantity.
                sql = @"Select Sum(g.Qty) as Qty, c.Price, c.Price * Sum(g.Qty) as Total, c.JobNumber, c.OutFactoryDate, c.GoodsOrder as GoodsOrder 
            From GoodsStocks g, GoodsStocksCost c Where g.PtypeID = c.PtypeID and g.GoodsOrder = c.GoodsOrder and c.PtypeID = @PTypeId and g.KtypeID like @KTypeId + '%'
            Group by c.price, c.jobnumber, c.outfactorydate, c.GoodsOrder  Order By GoodsOrder";
                dbHelper.AddParameter("@PTypeId", pType);
                dbHelper.AddParameter("@KTypeId", kType);
            }
            return dbHelper.ExecuteSQL(sql);
        }
    }

    [Serializable]
    public class SelectGoodsStacksPriceDataSource : XWDbPagerDataSource
    {
        public SelectGoodsStacksPriceDataSource(string value, HashObject queryParams) : base(value) { this.queryParams = queryParams; }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            string pTypeID = queryParams.GetValue<string>("PTypeId");
            string endDate = queryParams.GetValue<string>("EndDate");
            // Per batch, adds opening cost rows to dated sale, buy and other rows up to EndDate,
            // giving quantity and total. Price is total divided by quantity. When summed quantity
            // is below 0.000001, including any negative sum, Price is 0: qty 10 with total 55
            // gives 5.5, and qty -2 gives 0. Groups where both sums are zero are dropped. Opening
            // rows have no date filter. pdetail 2 rows and the listed voucher types are excluded,
            // and types 174/184 add PlanTotal into their total.
            string sql = @"SELECT JobNumber,OutFactoryDate, GoodsOrder, ptypeid ,  
                SUM(ISNULL(QTY,0)) as QTY, SUM(ISNULL(TOTAL,0)) TOTAL, 
                CASE WHEN SUM(ISNULL(QTY,0))<0.000001 THEN 0 ELSE SUM(ISNULL(TOTAL,0))/SUM(ISNULL(QTY,0)) END AS Price FROM 
                (SELECT QTY, TOTAL, JobNumber,OutFactoryDate, GoodsOrder, ptypeid  
                FROM IniGoodsStocksCost  
                WHERE Ptypeid =@PTypeId 
                UNION ALL  
                SELECT QTY,costtotal,blockno,ProDate,Goodsno,PtypeID  
                FROM DlySale  
                WHERE [date] <= @EndDate 
                AND pdetail<>2  
                AND Ptypeid =@PTypeId 
                UNION ALL 
                SELECT QTY,ISNULL(CostTotal, 0)+ ISNULL(PlanTotal, 0) AS TOTAL,blockno, 
                ProDate, Goodsno,PtypeID 
                FROM DlyBuy 
                WHERE [date] <= @EndDate 
                AND vchtype <> 38  
                AND pdetail<>2 
                AND Ptypeid =@PTypeId 
                UNION ALL 
                SELECT QTY,case when vchtype in(174,184) then costtotal + plantotal else costtotal end as TOTAL, blockno, 
                ProDate,Goodsno,PtypeID 
                FROM dlyother  
                WHERE [date] <= @EndDate 
                AND pdetail<>2  
                AND vchtype not in(175,187)  
                AND Ptypeid =@PTypeId) del 
                GROUP BY ptypeid,GoodsOrder,JobNumber,OutFactoryDate 
                HAVING SUM(ISNULL(QTY,0)) <> 0 OR SUM(ISNULL(TOTAL,0)) <> 0 ";
            dbHelper.AddParameter("@PTypeId",pTypeID);
            // EndDate is bound as a string and compared against each table's [date] column, so its
            // format must be one the database can compare against that column.
            dbHelper.AddParameter("@EndDate", endDate);
            return dbHelper.ExecuteSQL(sql);

        }
    }

}
