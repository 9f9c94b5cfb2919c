/*
 * Initialize sets the function number, the title and an IsGM flag in Context, and adds columns for
 * vchtype 161. GetGridData hands the query parameters to EstimatePriceDetailDataSource, and
 * GetGridDataByServerPager hands them to EstimatePriceDetailDataSourceOther. Both use
 * AppUtils.ConnectionString.
 */
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary;
using CommonServer.Report;
using Galbenia.XiWa.Script;


namespace IndustryTradeServer.BuyManage.Report
{
    public class PTypeEstimatePriceDetailService : DetailReportParentService
    {
        public override void Initialize()
        {
            // Assigned before base.Initialize() so the value is already in place while the base
            // initialization runs.
            this.functionno = 1718;
            base.Initialize();
            this.Context["Title"] = "存货估价入库明细表";
            // IsGM is the negation of CommonFunc.IsCMSQ().
            this.Context["IsGM"] = !CommonFunc.IsCMSQ();
            AddFreedomColumnByVchtype(161, 0);
        }

        public override BaseReportPagerSource GetGridData(Galbenia.Web.Script.HashObject queryParams)
        {
            return new EstimatePriceDetailDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new EstimatePriceDetailDataSourceOther(AppUtils.ConnectionString, queryParams);
        }
    }
}
