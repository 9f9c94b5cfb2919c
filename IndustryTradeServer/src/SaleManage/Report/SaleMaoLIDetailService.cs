/*
 * Report service for the sales gross-margin detail table. It puts the form caption and query
 * parameters into the page context and creates the two data sources.
 */
using System.Web;

using Galbenia.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using System.Web.Services;

using Carpa;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using CommonServer.Report;
using System.Data.SqlClient;


namespace IndustryTradeServer.SaleManage.Report
{
    public class SaleMaoLIDetailService : DetailReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();

            Context["FormCaption"] = "销售毛利明细表";
            Context["queryParams"] = queryParams;
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            // Both factories pass PageParams, not their queryParams argument, together with the
            // application connection string.
            return new SaleMaoLIDetailDataSource(AppUtils.ConnectionString, (HashObject)PageParams);
        }


        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new SaleMaoLIDetailDataSourceOther(AppUtils.ConnectionString, (HashObject)PageParams);
        }

    }
}
