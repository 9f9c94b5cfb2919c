/*
 * Customer balance report by account. The service maps the generic is_Xtypeid filter onto
 * is_BtypeId and fetches its rows from the customer three-column account list query.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;

using IndustryTradeServer.FAManage.DAL.Report;
using ServerCommonLibrary.Common;


namespace IndustryTradeServer.FAManage.Report.AssReport.CustomerReport
{
    /// <summary>
    /// 科目客户余额表服务类
    /// </summary>
    public class CustomerThreeColBalanceService : AssReportParentService
    {

        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void SetQueryParams()
        {
            base.SetQueryParams();
            // Copies is_Xtypeid into is_BtypeId after the base has filled PageParams.
            PageParams["is_BtypeId"] = PageParams["is_Xtypeid"];
        }


        [NeedSyncProxy]
        [WebMethod]
        public override System.Data.DataTable GetDataSource(IHashObject param)
        {
            // The param object from the client goes straight to the DAL; no reshaping happens
            // here.
            return AssReportDAL.ReportClientThreeColumnAccountList(param);
        }
    }
}
