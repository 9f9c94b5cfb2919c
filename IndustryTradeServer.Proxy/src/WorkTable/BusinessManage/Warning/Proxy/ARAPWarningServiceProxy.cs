/*
 * Warning proxy that inherits everything from BaseWarningParentServiceProxy and only supplies the
 * ARAPWarningService path.
 */
using Carpa.Net;
using Carpa.Collections;
namespace IndustryTradeServer.WorkTable.BusinessManage.Warning.Proxy
{
    public class ARAPWarningServiceProxy : BaseWarningParentServiceProxy
    {
        public ARAPWarningServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.WorkTable.BusinessManage.Warning.ARAPWarningService.ajax")
        {

        }
   }
}
