/*
 * Configures the employee purchase summary report. It sets function number 1713 before base setup,
 * then fills Context with the id field names used for grouping, the title, the checkbox caption,
 * the detail permission from limit 2209 and an employee flag. SetQueryParams clears ETypeId, and
 * the two factories return summary data sources for either paging mode.
 */
using CommonServer.Report;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.BuyManage.Report
{
    /// <summary>
    /// 职员采购汇总(汇总与服务端互交)
    /// </summary>
    public class EmployBuyGatherService : BuyGatherBaseService
    {              
        public override void Initialize()
        {
            // Assigned before base.Initialize, so the base setup runs with this report's function
            // number.
            functionno = 1713;
            base.Initialize();

            Context["TypeId"] = "etypeid";
            Context["ParTypeId"] = "ETypeId";
            string cmode = queryParams.GetValue<string>("cMode");
            Context["TitleName"] = "职员采购汇总表";
            Context["CBKName"] = "显示所有职员";
            // The result of CommonFunc.GetLimit(2209) is passed to the client as IsShowDetail.
            Context["IsShowDetail"] =  CommonFunc.GetLimit(2209);
            Context["IsEmployee"] = true;
        }

        protected override void SetQueryParams()
        {
            base.SetQueryParams();
            // Runs after base.SetQueryParams, so this empty ETypeId replaces any value the base
            // placed.
            queryParams["ETypeId"] = "";
        }
        
        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new StockBuyGatherDataSource(AppUtils.ConnectionString,queryParams);
        }
        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new StockBuyGatherDataSourceOther(AppUtils.ConnectionString, queryParams);
        }
    }
}
