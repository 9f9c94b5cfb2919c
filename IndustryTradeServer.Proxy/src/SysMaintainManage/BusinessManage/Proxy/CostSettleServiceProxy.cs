/*
 * Client proxy for the CostSettleService endpoint, built on DetailReportParentServiceProxy. It
 * adds GetVchtypes in a callback form and a returning form.
 */
using CommonServer.Report.Proxy;
using Carpa.Net;
using Carpa.Collections;
using System.Collections;

namespace  IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy
{
    public class CostSettleServiceProxy : DetailReportParentServiceProxy
    {
        public CostSettleServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SysMaintainManage.BusinessManage.CostSettleService.ajax")
        {
            
        }
        public void GetVchtypes(WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // An empty HashObject is sent, so no arguments go with the call; the returning
            // overload below yields the same IList directly.
            Invoke<IList>("GetVchtypes", new HashObject(),onSuccess);
        }
        public IList GetVchtypes()
        {
            return Invoke<IList>("GetVchtypes", new HashObject());
        }
    }
}
