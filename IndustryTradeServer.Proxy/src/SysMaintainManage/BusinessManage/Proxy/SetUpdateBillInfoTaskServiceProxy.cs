/*
 * Proxy for a service that manages a bill-info update task for each database. GetCurrentDBTask
 * reads the task for a named database, and AddTask and ChoseAutoUpdate send changes keyed by
 * ZTName. Each call packs its arguments into a HashObject for the inherited Invoke, and nothing is
 * held between calls.
 */
using Carpa.Net;
using Carpa.Collections;
namespace IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy
{
    public class SetUpdateBillInfoTaskServiceProxy : PageServiceProxy
    {
        public SetUpdateBillInfoTaskServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.SysMaintainManage.BusinessManage.SetUpdateBillInfoTaskService.ajax")
        {

		}

		public void GetCurrentDBTask(string DBName, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			this.Invoke<IHashObject>("GetCurrentDBTask", new HashObject(new string[]{"DBName"},new object[]{DBName}), onSuccess,null );
		}

		public IHashObject GetCurrentDBTask(string DBName)
		{
			return this.Invoke<IHashObject>("GetCurrentDBTask", new HashObject(new string[]{"DBName"},new object[]{DBName}));
		}

		/// <summary>
		/// DateBetween is sent as an int and UTime as a string, both as given. The non-generic
		/// handler receives no result value.
		/// </summary>
		public void AddTask(string ZTName, int DateBetween, string UTime, WebServiceSucceedEventHandler onSuccess)
		{
			this.Invoke("AddTask", new HashObject(new string[]{"ZTName","DateBetween","UTime"},new object[]{ZTName,DateBetween,UTime}), onSuccess,null );
		}

		public void ChoseAutoUpdate(string ZTName, WebServiceSucceedEventHandler onSuccess)
		{
			this.Invoke("ChoseAutoUpdate", new HashObject(new string[]{"ZTName"},new object[]{ZTName}), onSuccess,null );
		}

    }
}
