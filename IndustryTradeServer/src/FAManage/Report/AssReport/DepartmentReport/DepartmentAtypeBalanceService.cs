/*
 * Department subject-balance report service: after the base query parameters are set it copies the
 * selected auxiliary id into the department-id key, and its data web method returns the shared
 * GeneralAssBalanceDataSource result.
 */
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using System.Data;
using Galbenia.Web.Script;
using IndustryTradeServer.FAManage.Common;

namespace IndustryTradeServer.FAManage.Report.AssReport.DepartmentReport
{
    /// <summary>
    /// 部门科目余额表服务
    /// </summary>
   public class DepartmentAtypeBalanceService:AssReportParentService
    {
       public override void Initialize()
       {
           base.Initialize();
       }

       
       //设置查询参数
       protected override void SetQueryParams()
       {
           base.SetQueryParams();
           // Runs after the base call, so the department key takes whatever is_Xtypeid holds at
           // that point.
           this.PageParams["is_DtypeId"] = this.PageParams["is_Xtypeid"];
       }


       [WebMethod]
       [NeedSyncProxy]
       public override DataTable GetDataSource(IHashObject param)
       {
           return GeneralAssBalanceDataSource(param);
       }
    }
}
