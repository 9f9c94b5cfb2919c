/*
 * Proxy that binds its base to the task service path and adds no methods of its own.
 */
using Carpa.Net;
using Carpa.Collections;
namespace IndustryTradeServer.WorkTable.BusinessManage.Proxy
{
    public class TaskServiceProxy : PageServiceProxy
    {
        public TaskServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.WorkTable.BusinessManage.TaskService.ajax")
        {

		}

    }
}
