using Carpa.Collections;
using Carpa.Net;

using CommonServer.BaseTypeInfo;

namespace CommonServer.BaseTypeInfo.Proxy
{
	///<summary>
	///发货地信息
	///</summary>
	public class RtypeInfoServiceProxy : BaseSimpleTypeInfoServiceProxy
	{
		///<summary>
		///构造代理类
		///</summary>
		public RtypeInfoServiceProxy()
			:base("CommonServer/CommonServer.BaseTypeInfo.RtypeInfoService.ajax")
		{
		}
	}
}
