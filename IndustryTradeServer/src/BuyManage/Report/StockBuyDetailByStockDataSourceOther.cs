/*
 * Report data source that returns the goods detail of one stock purchase bill. It copies the query
 * parameters, puts the value of BillNumber1 under the Number key, runs P_Xiwa_GoodsDetail and
 * returns the first table, or an empty table when no parameters exist.
 */
using System.Data;
using Galbenia.Web.Script;
using CommonServer.Report;
using ServerCommonLibrary.Proc;


namespace IndustryTradeServer.BuyManage.Report
{
    [System.Serializable]
    public class StockBuyDetailByStockDataSourceOther : BaseReportPagerSourceOther
    {
        public StockBuyDetailByStockDataSourceOther(string value, Galbenia.Web.Script.HashObject queryParams)
            : base(value, queryParams)
        {
            base.queryParams = queryParams;
        }

        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            if (base.queryParams == null)
                return new DataTable();
            // Work on a clone so that adding Number leaves the shared queryParams unchanged. A
            // missing BillNumber1 becomes an empty string.
            IHashObject newQueryParams = base.queryParams.Clone();
            newQueryParams["Number"] = base.queryParams.GetValue("BillNumber1", "");
            DataTable[] dts = OperationReportProc.P_Xiwa_GoodsDetail(dbHelper, (HashObject)newQueryParams);
            return dts[0];
        }
    }
}
