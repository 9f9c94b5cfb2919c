/*
 * Settings page service for tax-rate groups. It loads data from GZDbHelp.GetPeriodTaxRateGroup
 * into the initial page context and again on each GetDataSource call.
 */
namespace IndustryTradeServer.WAManage.BusinessManage.Setting
{
    using Galbenia.Web.Ajax;
    using System.Data;
using ServerCommonLibrary.Common;
    using System.Web;

    public class GZPeriodTaxRateGroupSetService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            this.Context["DataSource"] = GZDbHelp.GetPeriodTaxRateGroup();
        }

        [WebMethod]
        public DataTable GetDataSource()
        {
            return GZDbHelp.GetPeriodTaxRateGroup();
        }
    }
}
