/*
 * Two page services: one only runs its base setup, while the list report service sets the caption
 * for its base-info column and exposes an Ajax method that passes an mtype id to BaseInfoProc and
 * returns its project list.
 */
using System.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.BasicInfo.Report
{
    public class StockListService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }        
    }

    public class MtypeListService : CommonServer.Report.BaseListService
    {
        /// <summary>
        /// 重写基类的Initialize
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // The caption is set after the base setup, so it replaces any value the base wrote
            // under the same key.
            this.Context["baseInfoCaption"] = "项   目";
        }

        /// <summary>
        /// 取得项目列表
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetMtypeList(string mtypeid)
        {
            return BaseInfoProc.GetMtypeList(mtypeid);
        }
    }
}
