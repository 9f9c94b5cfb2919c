/*
 * Warning proxy that only supplies the CustomCreditWarningService path to
 * BaseWarningParentServiceProxy and adds no methods.
 */
using Carpa.Net;
using Carpa.Collections;
namespace IndustryTradeServer.WorkTable.BusinessManage.Warning.Proxy
{
    public class CustomCreditWarningServiceProxy : BaseWarningParentServiceProxy
    {
        public CustomCreditWarningServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.WorkTable.BusinessManage.Warning.CustomCreditWarningService.ajax")
        {

        }
   }
}
