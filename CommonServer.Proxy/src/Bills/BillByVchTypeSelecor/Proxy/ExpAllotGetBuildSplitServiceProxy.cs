/*
 * Client proxy that forwards one remote operation, GetDetailList, to the service at the .ajax URL
 * passed to the base constructor. Its two overloads build the same request and differ only in how
 * the result comes back.
 */
using System.Collections.Generic;
using Carpa.Collections;
using Carpa.Net;
using System.Collections;

namespace CommonServer.Bills.BillByVchTypeSelecor.Proxy
{
	/// <summary>代理类:BillByVchTypeSelecor.ExpAllotGetBuildSplitService</summary>
	/// <remarks>CommonServer.Bills.BillByVchTypeSelecor.ExpAllotGetBuildSplitService.cs(类型:CommonServer.Bills.BillByVchTypeSelecor.ExpAllotGetBuildSplitService)</remarks>
	public class ExpAllotGetBuildSplitServiceProxy : BaseBillSelectorServiceProxy
	{
		/// <summary>构造BillByVchTypeSelecor.ExpAllotGetBuildSplitService代理实例</summary>
		public ExpAllotGetBuildSplitServiceProxy() : base("CommonServer/CommonServer.Bills.BillByVchTypeSelecor.ExpAllotGetBuildSplitService.ajax") {}
		
		/// <summary>方法:GetDetailList</summary>
		/// <remarks>加载明细数据
		/// </remarks>
		public void GetDetailList(Carpa.Collections.IHashObject queryParams, Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
		{
			// The result reaches onSuccess as an IList instead of being returned. The wrapped
			// argument is sent under the key "queryParams", and null fills the last Invoke
			// argument.
			base.Invoke<System.Collections.IList>("GetDetailList", new Carpa.Collections.HashObject(new string[] {"queryParams"}, new object[] {queryParams}), onSuccess, null);
		}
		
		/// <summary>方法:GetDetailList</summary>
		/// <remarks>加载明细数据
		/// </remarks>
		public System.Collections.IList GetDetailList(Carpa.Collections.IHashObject queryParams)
		{
			// This is the same request in returning form. The string "queryParams", not the C#
			// parameter name, is what gets sent.
			return base.Invoke<System.Collections.IList>("GetDetailList", new Carpa.Collections.HashObject(new string[] {"queryParams"}, new object[] {queryParams}));
		}
	}
}
