/*
 * Client proxy for BuyAndSaleDetailBillConfigService on a PageServiceProxy base, offering only
 * callback forms. GetConfig fetches a list with no arguments, and SaveAllConfig sends a whole list
 * back under the key dataSource.
 */
using System.Collections;
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.ReportManage.Report.Proxy
{
    public class BuyAndSaleDetailBillConfigServiceProxy : PageServiceProxy
    {

        public BuyAndSaleDetailBillConfigServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.ReportManage.Report.BuyAndSaleDetailBillConfigService.ajax")
        { }

        public void GetConfig(WebServiceSucceedEventHandler<IList> onSuccess)
        {
            this.Invoke<IList>("GetConfig", new HashObject(), onSuccess);
        }

        public void SaveAllConfig(IList dataSource, WebServiceSucceedEventHandler onSuccess)
        {
            this.Invoke("SaveAllConfig", new HashObject(new string[] { "dataSource" }, dataSource), onSuccess);
        }

    }

}
