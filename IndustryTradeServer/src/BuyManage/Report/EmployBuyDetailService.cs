/*
 * Sets up the employee purchase detail page. After base setup it forces lMode to 0 for detail
 * mode, flags non-CMSQ editions, puts a first by-stock data source into Context under dataSource2
 * and adds custom and freedom columns for voucher type 34. The two web methods build the same two
 * kinds of data source from parameters that the client sends.
 */
#region

using CommonServer.Report;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using Galbenia.Web.Ajax;
using Galbenia.XiWa.Script;

#endregion

namespace IndustryTradeServer.BuyManage.Report
{
    /// <summary>
    /// 职员采购明细
    /// </summary>
    public class EmployBuyDetailService : BuyDetailBaseService
    {
        public override void Initialize()
        {
            base.Initialize();
            
            bool isShow = base.CheckNotCmsqHand();
            // Set after base.Initialize, so this 0 replaces any lMode value that the base setup
            // placed.
            queryParams["lMode"] = 0;//本方式下，明细表都为0（明细方式）

            Context["IsGM"] = !CommonFunc.IsCMSQ();

            // IsDBToPager picks which of the two data-source kinds is used. Here it is built with
            // null parameters, and the client gets filled ones by calling the matching web method
            // below.
            if (IsDBToPager())
                Context["dataSource2"] = GetDetailByStock(null);
            else
                Context["dataSource2"] = GetDetailByStockOther(null);

            //加载用户自定义栏目
            AddUserDefineColumnByVchtype(34, 1, 16);
            AddFreedomColumnByVchtype(34, 0);
        }

        [WebMethod]
        public StockBuyDetailByStockDataSource GetDetailByStock(HashObject obj)
        {
            return new StockBuyDetailByStockDataSource(AppUtils.ConnectionString, obj);
        }

        [WebMethod]
        public StockBuyDetailByStockDataSourceOther GetDetailByStockOther(HashObject obj)
        {
            return new StockBuyDetailByStockDataSourceOther(AppUtils.ConnectionString, obj);
        }
    }
}
