/*
 * Reuses the quality-inspection gather base report, fixing its function number and setting ShowAll
 * to 0 and cMode to "P".
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using CommonServer.Report;
using ServerCommonLibrary.Common;
using System.Web;
namespace IndustryTradeServer.BuyManage.Report
{
    public class BuyQualityInspectionGatherPService : BuyQualityInspectionGatherBaseService
    {
        public override void Initialize()
        {
            // This is set before base.Initialize, so the base sees function 2192.
            functionno = 2192;

            base.Initialize();
        }

        protected override void SetQueryParams()
        {
            base.SetQueryParams();

            queryParams["ShowAll"] = 0;
            queryParams["cMode"] = "P";
        }
    }
}
