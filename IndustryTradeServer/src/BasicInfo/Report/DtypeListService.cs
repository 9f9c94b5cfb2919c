/*
 * Reuses the shared list page service for departments, adding only the caption stored under
 * baseInfoCaption after base initialization.
 */
using Galbenia.Web;
using Galbenia.Web.Script;
using Galbenia.XiWa;
using Galbenia.XiWa.Script;
using ServerCommonLibrary;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.BasicInfo.Report
{
    /// <summary>
    /// 部门列表
    /// </summary>
    public class DtypeListService : CommonServer.Report.BaseListService
    {
        public override void Initialize()
        {
            base.Initialize();

            Context["baseInfoCaption"] = "部   门";
        }
    }
}
