/*
 * Provides grid data for the customer reconciliation report on top of
 * CSComeAndGoDetailBaseService. After base setup it adds user-defined and freedom columns for
 * voucher type 11. Both grid overrides return the same CSComeAndGoDetailGrid2 sources as the other
 * reconciliation report.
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
    /// 客户来往对账
    /// </summary>
    public class CtypeComeAndGoCheckAccountService : CSComeAndGoDetailBaseService 
    {
        public override void Initialize()
        {
            base.Initialize();
            AddUserDefineColumnByVchtype(11, 1, 16);
            AddFreedomColumnByVchtype(11, 0);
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
