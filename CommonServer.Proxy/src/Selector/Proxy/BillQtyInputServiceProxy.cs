using Carpa.Collections;
using Carpa.Net;

namespace CommonServer.Selector.Proxy
{
	/// <summary>代理类:Selector.BillQtyInputService</summary>
	/// <remarks>CommonServer.Selector.BillQtyInputService.cs(类型:CommonServer.Selector.BillQtyInputService)</remarks>
	public class BillQtyInputServiceProxy : Carpa.Net.PageServiceProxy
	{
		/// <summary>构造Selector.BillQtyInputService代理实例</summary>
		public BillQtyInputServiceProxy() : base("CommonServer/CommonServer.Selector.BillQtyInputService.ajax") {}
	}
}
