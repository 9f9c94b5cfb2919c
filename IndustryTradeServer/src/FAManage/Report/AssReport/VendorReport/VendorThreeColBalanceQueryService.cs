/*
 * Vendor three-column balance query service: the query base is given the book name "SSL" and, when
 * no subject tracks vendors, an exception with the matching message.
 */
using System;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;

namespace IndustryTradeServer.FAManage.Report.AssReport.VendorReport
{
   public class VendorThreeColBalanceQueryService:AssReportQueryParentService
    {
       public override void Initialize()
       {
           base.Initialize();
       }


       

       protected override string GetBookName()
       {
           return "SSL";
       }

       protected override void AlertNotHasAss()
       {
           throw new Exception("系统没有核算供应商的会计科目。");
       }
    }
}
