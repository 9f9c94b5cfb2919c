/*
 * Proxy for a service that adds, updates and copies rights groups. All three calls send the same
 * name, comment and mode character, and only GroupUpdate and GroupCopy also send an int Id.
 * Results reach the caller only as an int through onSuccess.
 */
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy
{
	public class BaseRightsGroupAddServiceProxy : PageServiceProxy
	{
		public BaseRightsGroupAddServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SysMaintainManage.BusinessManage.BaseRightsGroupAddService.ajax")
		{
		}

		public void GroupAdd(string szName, string szComment, char cMode, WebServiceSucceedEventHandler<int> onSuccess)
		{
			Invoke<int>("GroupAdd", new HashObject(new string[]{"szName", "szComment", "cMode"}, szName, szComment, cMode), onSuccess, null);
		}

		public void GroupUpdate(string szName, string szComment, char cMode, int Id, WebServiceSucceedEventHandler<int> onSuccess)
		{
			Invoke<int>("GroupUpdate", new HashObject(new string[]{"szName", "szComment", "cMode", "Id"}, szName, szComment, cMode, Id), onSuccess, null);
		}

		public void GroupCopy(string szName, string szComment, char cMode, int Id, WebServiceSucceedEventHandler<int> onSuccess)
		{
			// GroupCopy sends exactly the same keys and values as GroupUpdate, so only the method
			// name string tells the service which operation to run.
			Invoke<int>("GroupCopy", new HashObject(new string[]{"szName", "szComment", "cMode", "Id"}, szName, szComment, cMode, Id), onSuccess, null);
		}
	}
}
