/*
 * Serves the balance report for this group: query setup copies is_Xtypeid into is_AtypeId,
 * GetDataSource delegates to the inherited GeneralAssBalanceDataSource, and a separate web method
 * passes an atypeId straight to AssReportDAL.GetMtypeID.
 */
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using IndustryTradeServer.FAManage.DAL.Report;

namespace IndustryTradeServer.FAManage.Report.AssReport.MtypeReport
{
    public class AtypeMtypeBalanceService : AssReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void SetQueryParams()
        {
            base.SetQueryParams();
            PageParams["is_AtypeId"] = PageParams["is_Xtypeid"];
        }

        [WebMethod, NeedSyncProxy]
        public override DataTable GetDataSource(IHashObject param)
        {
            return GeneralAssBalanceDataSource(param);
        }

        /// <summary>
        /// 判断是否项目科目
        /// </summary>
        /// <param name="atypeId"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public string GetMtypeID(string atypeId)
        {
            // Nothing is checked here, so a null or unknown atypeId reaches the DAL as it is, and
            // the DAL's string is returned unchanged.
            return AssReportDAL.GetMtypeID(atypeId);
        }
}
}
