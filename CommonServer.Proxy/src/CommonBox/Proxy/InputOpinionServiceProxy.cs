using Carpa.Collections;
using Carpa.Net;

using CommonServer.CommonBox;

namespace CommonServer.CommonBox.Proxy
{
	///<summary>
	///InputOpinion.aspx
	///</summary>
	public class InputOpinionServiceProxy : PageServiceProxy
	{
		///<summary>
		///构造代理类
		///</summary>
		public InputOpinionServiceProxy()
			:base("CommonServer/CommonServer.CommonBox.InputOpinionService.ajax")
		{
		}
	}
}
