/*
 * Serves the employee three-column balance report: before the base class builds its query, the
 * selected item id in is_Xtypeid is copied into is_EtypeId, and the grid data comes from the
 * inherited three-column data source helper.
 */
using System.Data;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;


using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.FAManage.Report.AssReport.EmployeeReport
{
    /// <summary>
    /// 职员账表三栏式余额表
    /// </summary>
    public class EmployeeThreeColBalanceService : AssReportParentService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void SetQueryParams()
        {
            base.SetQueryParams();
            // The copy runs after base.SetQueryParams, so it reads the page parameters as the base
            // step left them.
            base.PageParams["is_EtypeId"] = base.PageParams["is_Xtypeid"];
        }

        /// <summary>
        /// 从服务器取余额表数据
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public override DataTable GetDataSource(IHashObject param)
        {
            return this.GeneralThreeColDataSource(param);

        }
    }
}
