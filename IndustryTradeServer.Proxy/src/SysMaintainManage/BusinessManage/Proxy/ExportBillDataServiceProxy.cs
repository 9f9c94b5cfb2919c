/*
 * Extends the base report proxy with one call. The call nests the caller's IList under the key
 * "selectItems" and delivers the server's IHashObject reply to onSuccess.
 */
using System.Collections;

using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy
{
    public class ExportBillDataServiceProxy : CommonServer.Report.Proxy.BaseReportServiceProxy
    {
        public ExportBillDataServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.SysMaintainManage.BusinessManage.ExportBillDataService.ajax")
        { }

        public void CreateExportText(IList selectItems, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            this.Invoke<IHashObject>("CreateExportText", new HashObject(new string[]{"selectItems"}, new object[]{selectItems}), onSuccess);
        }
    }
}
