/*
 * Bar chart page service whose only member, Initialize, defers to the base page setup; it defines
 * no web methods and no logic of its own.
 */
using System.Web;
using Galbenia.Web.Ajax;
using Galbenia.XiWa.Script;
using ServerCommonLibrary;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;
using IndustryTradeServer.FAManage.DAL.BusinessManage;
using IndustryTradeServer.FAManage.Common;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;  

namespace IndustryTradeServer.FAManage.Report
{
    public class DrawBarService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
