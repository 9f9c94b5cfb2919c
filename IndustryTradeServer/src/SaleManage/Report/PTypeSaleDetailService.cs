/*
 * Product sales detail page that stores the cost-view and total-edit permission results for number
 * 2211 in Context and turns GetDetailByStock into an empty override.
 */
using System.Web;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
namespace IndustryTradeServer.SaleManage.Report
{
    public class PTypeSaleDetailService : SaleDetailBaseService
    {
        public override void Initialize()
        {
            base.Initialize();

            Context["CheckViewCost"] = CheckViewCost(2211);
            Context["CheckModifyTotal"] = CheckModifyTotal(2211);
        }

        public override void GetDetailByStock(HashObject obj)
        { 

        }

    }
}
