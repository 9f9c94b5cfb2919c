using Carpa.Collections;
using Carpa.Net;

using CommonServer.Dog;

namespace CommonServer.Dog.Proxy
{
	///<summary>
	///UpValidMessage.aspx
	///</summary>
	public class UpValidMessageServiceProxy : PageServiceProxy
	{
		///<summary>
		///构造代理类
		///</summary>
		public UpValidMessageServiceProxy()
			:base("CommonServer/CommonServer.Dog.UpValidMessageService.ajax")
		{
		}
	}
}
