/*
 * Purchase detail report service that, after base setup, forces lMode to 0, publishes the SP and
 * IsGM flags, and builds a second data source for the page. IsDBToPager decides which of the two
 * source types is built. Both web methods only wrap the given hash in a new source over
 * AppUtils.ConnectionString.
 */
using System.Transactions;
using Galbenia.Web.Ajax;
using CommonServer.Report;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.BuyManage.Report
{
    public class BTypeBuyDetailService : BuyDetailBaseService
    {
      public override void Initialize()
        {
            base.Initialize();            
            bool SP = this.CheckNotCmsqHand();
            queryParams["lMode"] = 0;
            this.Context["SP"] = SP;
            // IsGM is stored as the negation of CommonFunc.IsCMSQ().
            this.Context["IsGM"] = !(ServerCommonLibrary.Common.CommonFunc.IsCMSQ());
            // The initial second source is built with a null hash; the same web methods can later
            // be called with a real parameter hash.
            if (IsDBToPager())
                this.Context["dataSource2"] = this.GetDetailByStock(null);
           else
                this.Context["dataSource2"] = this.GetDetailByStockOther(null);
            AddUserDefineColumnByVchtype(34, 1, 16);
            AddFreedomColumnByVchtype(34, 0);
        }

      [WebMethod]
      public StockBuyDetailByStockDataSource GetDetailByStock(HashObject obj)
      {
          StockBuyDetailByStockDataSource source = new StockBuyDetailByStockDataSource(AppUtils.ConnectionString, obj);
          return source;
      }

      [WebMethod]
      public StockBuyDetailByStockDataSourceOther GetDetailByStockOther(HashObject obj)
      {
          StockBuyDetailByStockDataSourceOther source = new StockBuyDetailByStockDataSourceOther(AppUtils.ConnectionString, obj);
          return source;
      }
    }
}
