/*
 * Abstract base for gather report services: after the base setup runs, it stores in Context the
 * result of CheckViewCost for this service's functionno, under the key CheckViewCost.
 */
using CommonServer;


using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using CommonServer.Report;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.BuyManage.Report
{
    /// <summary>
    /// 经营报表-采购入库表  
    /// </summary>
    public abstract class BuyGatherBaseService : GatherReportParentService
    {
        

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            


            Context["CheckViewCost"] = CheckViewCost(functionno);
        }
    }

    
}
