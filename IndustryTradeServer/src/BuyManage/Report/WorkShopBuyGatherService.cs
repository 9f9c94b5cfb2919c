/*
 * Sets up the warehouse purchase summary report on top of BuyGatherBaseService. Initialize sets
 * the function number and the context values for the page title, the "show all warehouses"
 * checkbox caption, the detail permission and the employee flag. SetQueryParams clears the
 * warehouse filter. The two grid methods pass the query parameters to a client-paged data source
 * and a server-paged data source.
 */
using System.Data;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using Galbenia.Web.Script;
using CommonServer.Report;

namespace IndustryTradeServer.BuyManage.Report
{
    public class WorkShopBuyGatherService : BuyGatherBaseService
    {
         public override void Initialize()
        {
            // The function number is set before base.Initialize runs, so the base call already
            // sees 1818.
            functionno = 1818;
            base.Initialize();
            Context["TypeId"] = "etypeid";
            Context["ParTypeId"] = "ETypeId";
            string cMode = queryParams.GetValue<string>("cMode");
            Context["TitleName"] = "仓库采购汇总表";
            Context["CBKName"] = "显示所有仓库";
            Context["IsShowDetail"] = CommonFunc.GetLimit(2209);
            Context["IsEmployee"] = false;
        }
         protected override void SetQueryParams()
         {
             base.SetQueryParams();
             // Runs after the base defaults, so KTypeId starts empty whatever the base assigned.
             queryParams["KTypeId"] = "";
         }


         public override CommonServer.Report.BaseReportPagerSource GetGridData(HashObject queryParams)
         {
             return new StockBuyGatherDataSource(AppUtils.ConnectionString, queryParams);
         }

         public override CommonServer.Report.BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
         {
             return new StockBuyGatherDataSourceOther(AppUtils.ConnectionString, queryParams);
         }
    }
}
