/*
 * Employee subject-balance report service: after the base query parameters are set it copies
 * is_Xtypeid into is_EtypeId, and its data web method returns the shared
 * GeneralAssBalanceDataSource result.
 */
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using System.Data;
using Galbenia.Web.Script;

namespace IndustryTradeServer.FAManage.Report.AssReport.EmployeeReport
{
    /// <summary>
    /// 职员科目余额表服务
    /// </summary>
   public class EmployeeAtypeBalanceService:AssReportParentService
    {
       public override void Initialize()
       {
           base.Initialize();
       }

       
       //设置查询参数
       protected override void SetQueryParams()
       {
           base.SetQueryParams();
           this.PageParams["is_EtypeId"] = this.PageParams["is_Xtypeid"];
       }


       [WebMethod]
       [NeedSyncProxy]
       public override DataTable GetDataSource(IHashObject param)
       {
           return GeneralAssBalanceDataSource(param);
       }
    }
}
