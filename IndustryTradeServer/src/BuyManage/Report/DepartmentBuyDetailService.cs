/*
 * Sets up the department purchase detail report on top of BuyDetailBaseService. Initialize forces
 * the query mode, flags the page context, picks one of two grid sources for the second grid, and
 * adds extra columns for voucher type 34. The two web methods build those sources from the
 * connection string and a query hash sent by the client.
 */
using CommonServer.Report;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
namespace IndustryTradeServer.BuyManage.Report
{
    /// <summary>
    /// 采购部门明细表
    /// </summary>
    public class DepartmentBuyDetailService : BuyDetailBaseService 
    {
        public override void Initialize()
        {
            base.Initialize();
            bool isIntoSql = CheckNotCmsqHand();
            IHashObject tmp = queryParams;
            // Writes lMode = 0 through tmp, which refers to queryParams, so the mode is 0 whatever
            // the client sent.
            tmp["lMode"] = 0;
            string cMode = tmp.GetValue<string>("cMode");
            Context["IsGM"] = !CommonFunc.IsCMSQ();
            // IsDBToPager decides which of the two sources the page gets; either way the initial
            // source is built with a null query hash.
            if (IsDBToPager())
                Context["dataSource2"] = GetDetailByStock(null);
            else
                Context["dataSource2"] = GetDetailByStockOther(null);
            AddUserDefineColumnByVchtype(34, 1, 16);
            AddFreedomColumnByVchtype(34, 0);
            
        }

        [WebMethodAttribute]
        public StockBuyDetailByStockDataSource GetDetailByStock(HashObject obj)
        {
            return new StockBuyDetailByStockDataSource(AppUtils.ConnectionString, obj);
        }

        [WebMethodAttribute]
        public StockBuyDetailByStockDataSourceOther GetDetailByStockOther(HashObject obj)
        {
            return new StockBuyDetailByStockDataSourceOther(AppUtils.ConnectionString, obj);
        }

    }
}
