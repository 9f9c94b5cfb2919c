/*
 * A list page service. Its setup adds a fixed caption to the page context after the base list
 * setup. It has one web method that returns BaseInfoProc's result for the given jtypeid.
 */
using CommonServer.Report;
using ServerCommonLibrary.Common;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.BasicInfo.Report
{
    public class JtypeListService : BaseListService
    {
        public override void Initialize()
        {
            base.Initialize();
            this.Context["baseInfoCaption"] = "结算方式设置";
        }
        [NeedSyncProxyAttribute, WebMethod]
        public IHashObject GetJtypeList(string jtypeid)
        {
            return BaseInfoProc.GetJtypeList(jtypeid);
        }

    }
}
