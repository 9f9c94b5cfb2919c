/*
 * Service for the inventory quantity detail report. It checks access by report name for the
 * current user, looks up a product's cost mode on request, and sets its function number before
 * base initialization runs.
 */
namespace IndustryTradeServer.StockManage.Report
{
    using CommonServer.Report;
    using ServerCommonLibrary.Common;
    using ServerCommonLibrary.Proc;
    using System.Runtime.CompilerServices;
    using Galbenia.Web;
    using Galbenia.Web.Ajax;
    using Galbenia.Web.Script;
    using Galbenia.XiWa;

    public class StockListDetailService : StockDetailBaseService
    {
        [NeedSyncProxy, WebMethod]
        public override bool CheckFun()
        {
            string tvName = "库存数量明细表";
            string userid = ServerCommonLibrary.Common.CurrentUser.GetCurrentUserId();
            return CommonFunc.CheckFunction(tvName, userid);
        }

        [WebMethod, NeedSyncProxy]
        public string GetPtypeCostMode(string ptypeid)
        {
            IHashObject baseInfo = CommonFunc.GetBaseInfo("P", ptypeid);
            // Returns an empty string when the product's base info has no costmode key.
            return (baseInfo.ContainsKey("costmode") ? baseInfo["costmode"].ToString() : "");
        }

        public override void Initialize()
        {
            // Assigned before base.Initialize is called, so the base setup runs with this value
            // already set.
            this.functionno = 0x6ad;
            base.Initialize();
        }
    }
}
