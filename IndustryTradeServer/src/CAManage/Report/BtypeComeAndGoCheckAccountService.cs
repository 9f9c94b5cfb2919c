/*
 * Provides grid data for a contact reconciliation report on top of CSComeAndGoDetailBaseService.
 * After base setup it adds user-defined and freedom columns for voucher type 34. Both grid
 * overrides return the shared CSComeAndGoDetailGrid2 sources, so it differs from the customer
 * variant only in that voucher type.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary;
using ServerCommonLibrary.Common;
using CommonServer.Report;

namespace IndustryTradeServer.CAManage.Report
{
    /// <summary>
    /// 来往对账记录服务
    /// </summary>
    public class BtypeComeAndGoCheckAccountService : CSComeAndGoDetailBaseService 
    {
        public override void Initialize()
        {
            base.Initialize();
            AddUserDefineColumnByVchtype(34,1,16);
            AddFreedomColumnByVchtype(34,0);
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new CSComeAndGoDetailGrid2DataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new CSComeAndGoDetailGrid2DataSourceOther(AppUtils.ConnectionString, queryParams);
        }
    }
}
