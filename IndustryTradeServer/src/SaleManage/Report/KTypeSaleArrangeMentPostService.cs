/*
 * Adds nothing to SellGatherBaseService: Initialize only calls the base, so all behaviour is
 * inherited.
 */
using System.Web;

using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using Carpa;
using Galbenia.Web;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.SaleManage.Report
{
    public class KTypeSaleArrangeMentPostService : SellGatherBaseService
    {
        public override void Initialize()
        {
            base.Initialize();


        }

    }
}
