/*
 * Drives the commission cost gather report page. Initialize puts four cost-column keys into the
 * page context and sets them to "***" when the view-cost check for code 1694 fails. SetQueryParams
 * adds fixed mode values to the query hash. The two factory methods wrap that hash in the
 * client-paged or server-paged data source, and GetLimit exposes a separate check for code 1695.
 */
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using Galbenia.XiWa;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using Galbenia.Web.Ajax;
using CommonServer.Report;

namespace IndustryTradeServer.SaleManage.Report.Commission
{
    public class CommissionCostGatherService : GatherReportParentService
    {
        

        public override void Initialize()
        {
            base.Initialize();
            bool showCost = CommonFunc.CheckViewCost(1694);
            
            // Every cost key starts as an empty string, so a user who passes the check gets no
            // mask. The key names match the cost columns that both data sources summarise.
            base.Context["qcsendcosttotal"] = "";
            base.Context["sendcosttotal"] = "";
            base.Context["jscosttotal"] = "";
            base.Context["backsendcosttotal"] = "";
            if (!showCost)
            {
                base.Context["qcsendcosttotal"] = "***";
                base.Context["sendcosttotal"] = "***";
                base.Context["jscosttotal"] = "***";
                base.Context["backsendcosttotal"] = "***";
            }
          
        }

        protected override void SetQueryParams()
        {
            // The base method runs first, so the fixed values below overwrite any keys of the same
            // name that it set.
            base.SetQueryParams();

            // These four entries are set the same way for every query, whatever the page supplies.
            queryParams["cMode"] = "S";
            queryParams["costMode"] = "C";
            queryParams["lMode"] = "G";
            queryParams["PTypeId"] = "00000";
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new CommissionCostGatherDataSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new CommissionCostGatherDataSourceOther(AppUtils.ConnectionString, queryParams);
        }

        /// <summary>
        /// Exposed as a web method. It returns the CommonFunc.GetLimit result for code 1695
        /// unchanged.
        /// </summary>
        [WebMethod]
        public bool GetLimit()
        {
            return CommonFunc.GetLimit(1695);
        }

    }
}
