/*
 * Customer multi-column balance report service: the auxiliary-report query base is given the book
 * name "CDL" and the error raised when no subject tracks customers, and initialization adds
 * child-column subjects from GetSonColAtype to the context.
 */
using System;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;
using IndustryTradeServer.FAManage.DAL.Report;
using IndustryTradeServer.FAManage.Common;

namespace IndustryTradeServer.FAManage.Report.AssReport.CustomerReport
{   
    /// <summary>
    /// 客户多栏余额表服务
    /// </summary>
   public class CustomerMutilColBalanceQueryService:AssReportQueryParentService
    {
       public override void Initialize()
       {
           base.Initialize();
           //子科目
           this.Context["treedatasource2"] = this.GetSonColAtype();
       }

       protected override string GetBookName()
       {
           return "CDL";
       }

       protected override void AlertNotHasAss()
       {
           throw new Exception("系统没有核算客户的会计科目。");
       }
    }
}
