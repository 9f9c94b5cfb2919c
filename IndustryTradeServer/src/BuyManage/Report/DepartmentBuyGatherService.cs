/*
 * Configures the department purchase summary report. Initialize assigns functionno 1817 before
 * base.Initialize runs, then stores GetLimit(2209) as IsShowDetail. SetQueryParams clears the
 * DTypeId filter after the base defaults are set. The grid overrides return the plain or the
 * server-paged summary source.
 */
using CommonServer.Report;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using Galbenia.Web.Ajax;
namespace IndustryTradeServer.BuyManage.Report
{
    /// <summary>
    /// 采购部门汇总
    /// </summary>
    public class DepartmentBuyGatherService : BuyGatherBaseService
    {
        public override void Initialize()
        {
          
            functionno = 1817;
            base.Initialize();
            Context["IsShowDetail"] = CommonFunc.GetLimit(2209);
        }

        protected override void SetQueryParams()
        {
            base.SetQueryParams();
            // Runs after the base call, so the empty value replaces any DTypeId the base put
            // there.
            queryParams["DTypeId"] = "";
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new StockBuyGatherDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new StockBuyGatherDataSourceOther(AppUtils.ConnectionString, queryParams);
        }
    }
}
