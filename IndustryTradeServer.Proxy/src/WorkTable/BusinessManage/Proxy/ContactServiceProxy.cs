/*
 * Proxy that binds its base to the contact service path and adds no methods of its own.
 */
using Carpa.Net;
using Carpa.Collections;
namespace IndustryTradeServer.WorkTable.BusinessManage.Proxy
{
    public class ContactServiceProxy : PageServiceProxy
    {
        public ContactServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.WorkTable.BusinessManage.ContactService.ajax")
        {

		}

    }
}
