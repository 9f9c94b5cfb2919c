/*
 * Points a page proxy at the InputOfterVoucherService endpoint for the voucher-entry toolbar and
 * declares no remote calls.
 */
using Carpa.Net;

namespace IndustryTradeServer.FAManage.BusinessManage.Proxy
{
	/// <summary>
	/// 财务—》凭证输入窗口后工具条
	/// </summary>
	public class InputOfterVoucherServiceProxy : PageServiceProxy
	{
        public InputOfterVoucherServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.FAManage.BusinessManage.InputOfterVoucherService.ajax") { }

	}
}
