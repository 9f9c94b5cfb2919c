using Carpa.Collections;
using Carpa.Net;

using CommonServer.Selector;

namespace CommonServer.Selector.Proxy
{
	///<summary>
	///配方选择窗口
	///</summary>
	public class FSelectorServiceProxy : BaseSelectorServiceProxy
	{
		///<summary>
		///构造代理类
		///</summary>
		public FSelectorServiceProxy()
			:base("CommonServer/CommonServer.Selector.FSelectorService.ajax")
		{
		}
	}
}
