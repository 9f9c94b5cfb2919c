/*
 * Binds PageServiceProxy to the remote message-control service path and declares no calls beyond
 * those it inherits.
 */
#pragma warning disable 1591

namespace IndustryTradeServer.WorkTable.BusinessManage.Proxy
{
	using Carpa.Net;
	using Carpa.Collections;
	
	public partial class MessageControlServiceProxy : PageServiceProxy
	{
		public MessageControlServiceProxy() :
				base("IndustryTradeServer/IndustryTradeServer.WorkTable.BusinessManage.MessageControlService.ajax")
		{
		}

	}

}

#pragma warning restore 1591
