/*
 * Serves the provider estimated-price stock-in summary report. When the page is opened with
 * NoQuery set to true, it fills a default date range for the current year before base setup. It
 * then sets the title. SetQueryParams roots the product and provider type ids at "00000" and adds
 * the detail permission string for function 1719.
 */
#region

using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using CommonServer.Report;
using ServerCommonLibrary.Common;

#endregion

namespace IndustryTradeServer.BuyManage.Report
{
    /// <summary>
    /// 供应商估价入库汇总表汇总报表服务端
    /// </summary>
    public class ProviderEstimatePriceGatherService : GatherReportParentService
    {
        public override void Initialize()
        {
            functionno = 1719;
            // ContainsKey is checked before reading the value, so a page opened without NoQuery
            // keeps its own dates. The dates are written before base.Initialize so the base setup
            // sees them.
            if (PageParams.ContainsKey("NoQuery") && PageParams.GetValue<bool>("NoQuery"))
            {
                PageParams["BeginDate"] = CommonFunc.GetYearStartDate();
                PageParams["EndDate"] = CommonFunc.GetYearEndDate();
                // QueryParamStr joins the two dates with "--", giving the form begin--end.
                PageParams["QueryParamStr"] = string.Format("{0}--{1}", PageParams["BeginDate"], PageParams["EndDate"]);
            }
            base.Initialize();
            Context["Title"] = "供应商估价入库汇总表";           
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new EstimatePriceGatherDataSource(AppUtils.ConnectionString, queryParams);
        }
        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new EstimatePriceGatherDataSourceOther(AppUtils.ConnectionString, queryParams);
        }

        protected override void SetQueryParams()
        {
            base.SetQueryParams();
            // Both type ids are set to "00000" after the base defaults, so these values replace
            // any the base set.
            queryParams["PTypeId"] = "00000";
            queryParams["STypeId"] = "00000";
            // The detail permission string comes from the same function number that Initialize
            // assigned.
            queryParams["powerdetail"] = CommonFunc.GetDetailLimitString(functionno);
        }
    }
}
