using System.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.Web.Data.Schema;
using Carpa.Data;
using Carpa.Data.Command;
using Carpa.Data.Common.Query;
using Carpa.Data.Linq.Entity;
using CommonServer;
using CommonServer.Report;
using Carpa.Data.Schema;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using Carpa.Language;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Data.Schema.Models.Sc;

namespace IndustryTradeServer.SaleManage.Report
{
    /// <summary>
    /// Adds nothing to SellGatherBaseService; the Initialize override only calls the base.
    /// </summary>
    public class ETypeSaleArrangeMentPostService : SellGatherBaseService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
