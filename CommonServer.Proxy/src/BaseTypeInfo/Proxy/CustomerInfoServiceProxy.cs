using Carpa.Collections;
using Carpa.Net;

using CommonServer.BaseTypeInfo;

namespace CommonServer.BaseTypeInfo.Proxy
{
	///<summary>
	///客户信息
	///</summary>
	public class CustomerInfoServiceProxy : BaseSimpleTypeInfoServiceProxy
	{
		///<summary>
		///构造代理类
		///</summary>
		public CustomerInfoServiceProxy()
			:base("CommonServer/CommonServer.BaseTypeInfo.CustomerInfoService.ajax")
		{
		}
	}
}
