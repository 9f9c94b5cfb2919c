/*
 * Declares two report services that take all their behaviour from WaterAcountBaseService. Each
 * Initialize override only calls the base, so any setup for one report alone would go in that
 * override.
 */
using Galbenia.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using CommonServer.Report;
using Galbenia.XiWa.Script;

namespace IndustryTradeServer.ReportManage.Report
{
    /// <summary> 往来账报表 </summary>
    public class KTypeWaterAcountService : WaterAcountBaseService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }

    /// <summary> 客户往来账报表 </summary>
    public class BTypeWaterAcountService : WaterAcountBaseService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
