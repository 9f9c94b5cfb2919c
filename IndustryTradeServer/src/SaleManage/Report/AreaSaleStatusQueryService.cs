/*
 * Sets up the area sales report page and hands out its data sources. Initialize stores the
 * function number on the service and in PageParams, calls the base, then fills Context with
 * captions and the query parameters. GetGridData and GetGridDataByServerPager build the
 * client-paged and server-paged sources on AppUtils.ConnectionString.
 */
using CommonServer.Report;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.SaleManage.Report
{
    public class AreaSaleStatusQueryService : GatherReportParentService
    {
        public override void Initialize()
        {
            this.functionno = 1797;
            this.PageParams["FunNo"] = 1797;
            base.Initialize();

            this.Context["AreaSaleStatusQueryCaption"] = "地区销售报表";
            this.Context["CkNameByType"] = "显示所有地区";
            this.Context["queryParams"] = queryParams;

            // A cMode of "G" switches the four amount column captions to the alternate set; any
            // other value, including a missing one, keeps the sales captions.
            string mode = queryParams.GetValue<string>("cMode");

            this.Context["total"] = (mode == "G") ? "折后金额" : "销售收入";
            this.Context["taxtotal"] = (mode == "G") ? "税额" : "销项税额";
            this.Context["costtotal"] = (mode == "G") ? "成本金额" : "销售成本";
            this.Context["profittotal"] = (mode == "G") ? "毛利" : "销售毛利";

           
        }


        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {

            return new AreaSaleStatusPostSource(AppUtils.ConnectionString, queryParams);
        }

        public override BaseReportPagerSourceOther GetGridDataByServerPager(HashObject queryParams)
        {
            return new AreaSaleStatusPostSourceOther(AppUtils.ConnectionString, queryParams);
        }

    }
}
