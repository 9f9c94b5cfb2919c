/*
 * Vendor multi-column balance page. It supplies "SDL" as the book name for the base checks and
 * adds the child-column tree after the base setup.
 */
using System;
using System.Web.UI.WebControls;
using ServerCommonLibrary.Common;
using IndustryTradeServer.FAManage.Common;
using ServerCommonLibrary;
using Galbenia.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;

namespace IndustryTradeServer.FAManage.Report.AssReport.VendorReport
{
    public class VendorMutilColBalanceQueryService : AssReportQueryParentService
    {
        public override void Initialize()
        {
            base.Initialize();
            // Runs after base.Initialize, so the base tree and queryParams are already in Context.
            this.Context["treedatasource2"] = this.GetSonColAtype();
        }
        protected override string GetBookName()
        {
            return "SDL";
        }
        protected override void AlertNotHasAss()
        {
            // Missing accounts stop initialization here with an exception.
            throw new Exception("系统没有核算供应商的会计科目。");
        }
    }
}
