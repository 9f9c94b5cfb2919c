/*
 * Backs a list report that differs from the base list service only by the caption string it puts
 * in Context under baseInfoCaption.
 */
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;

using CommonServer.Report;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.BasicInfo.Report
{
    public class WTypeListService : BaseListService
    {
        public override void Initialize()
        {
            base.Initialize();
            this.Context["baseInfoCaption"] = "车   间";
        }
    }
}
