/*
 * Proxy for editing groups. AddGroup and UpdateGroup each send one IHashObject under the key
 * "param" and give an int result only through onSuccess. They differ only in the remote method
 * name.
 */
using Carpa.Net;
using Carpa.Collections;
namespace IndustryTradeServer.WorkTable.BusinessManage.OABaseInfo.Proxy
{
    public class GroupEditServiceProxy : PageServiceProxy
    {
        public GroupEditServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.WorkTable.BusinessManage.OABaseInfo.GroupEditService.ajax")
        {

		}

		public void AddGroup(IHashObject param, WebServiceSucceedEventHandler<int> onSuccess)
		{
			this.Invoke<int>("AddGroup", new HashObject(new string[]{"param"},new object[]{param}), onSuccess,null );
		}

		public void UpdateGroup(IHashObject param, WebServiceSucceedEventHandler<int> onSuccess)
		{
			this.Invoke<int>("UpdateGroup", new HashObject(new string[]{"param"},new object[]{param}), onSuccess,null );
		}

    }
}
