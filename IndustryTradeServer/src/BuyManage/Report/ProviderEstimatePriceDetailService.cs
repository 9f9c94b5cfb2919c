/*
 * Serves the provider estimated-price stock-in detail report. It sets function number 1720 before
 * base setup, so the base works with it, then puts the title and a non-CMSQ flag into Context and
 * adds freedom columns for voucher type 161. Its factories return the detail data source for the
 * client-paged grid or for the server-paged grid.
 */
#region

using CommonServer.Report;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Proc;
using Galbenia.XiWa.Script;

#endregion

namespace IndustryTradeServer.BuyManage.Report
{
    /// <summary>
    /// 供应商估价入库明细表服务端
    /// </summary>
    public class ProviderEstimatePriceDetailService : DetailReportParentService
    {
        public override void Initialize()
        {
            functionno = 1720;
            base.Initialize();
            Context["Title"] = "供应商估价入库明细表";
            Context["IsGM"] = !CommonFunc.IsCMSQ();
            AddFreedomColumnByVchtype(161, 0);
        }       

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new EstimatePriceDetailDataSource(AppUtils.ConnectionString, queryParams);
        }
        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new EstimatePriceDetailDataSourceOther(AppUtils.ConnectionString, queryParams);
        }

    }    
}
