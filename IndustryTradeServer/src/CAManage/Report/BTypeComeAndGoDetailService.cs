/*
 * Shows the business-unit come-and-go detail report on top of CSComeAndGoDetailBaseService.
 * Initialize adds user-defined and freedom columns for voucher type 34 after the base setup. The
 * grid is served by the shared CS detail data sources, client-paged or server-paged.
 */
using ServerCommonLibrary.Common;
using Galbenia.Web;
using Galbenia.Web.Script;
using CommonServer.Report;
using ServerCommonLibrary.Proc;
using Galbenia.Web.Ajax;
using Galbenia.XiWa.Script;

namespace IndustryTradeServer.CAManage.Report
{
    public class BTypeComeAndGoDetailService : CSComeAndGoDetailBaseService
    {
        public override void Initialize()
        {
            base.Initialize();
            // These columns are added after base.Initialize, with the arguments passed exactly as
            // written.
            AddUserDefineColumnByVchtype(34, 1, 16);
            AddFreedomColumnByVchtype(34, 0);
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new CSComeAndGoDetailDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new CSComeAndGoDetailDataSourceOther(AppUtils.ConnectionString, queryParams);
        }
    }
}
