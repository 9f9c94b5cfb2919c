/*
 * Wraps two operations on the BeginCashSetService path. GetGridData sends a hash of query
 * parameters and hands an IList to its callback, and SaveCashSet sends an IList of form data to a
 * non-generic handler. Both have only the callback form, with no overload that returns a value.
 */
namespace IndustryTradeServer.GeneralManage.BusinessManage.Proxy
{
	using System;
	using Carpa.Collections;
	using Carpa.Net;

	public class BeginCashSetServiceProxy : PageServiceProxy
	{
		public BeginCashSetServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.GeneralManage.BusinessManage.BeginCashSetService.ajax")
		{
		}
		/// <summary>
		/// GetGridData
		/// </summary>
		/// <param name="queryParams">查询参数</param>
		public void GetGridData(global::Carpa.Collections.IHashObject queryParams, WebServiceSucceedEventHandler<global::System.Collections.IList> onSuccess)
		{
			this.Invoke<global::System.Collections.IList>(
				"GetGridData",
				new HashObject(new String[] {"queryParams"}, new Object[] {queryParams}),
				onSuccess,
				null);
		}
		/// <summary>
		/// SaveCashSet
		/// </summary>
		/// <param name="formData">表单数据</param>
		public void SaveCashSet(global::System.Collections.IList formData, WebServiceSucceedEventHandler onSuccess)
		{
			// Uses the non-generic Invoke because no result type is declared for this operation.
			this.Invoke(
				"SaveCashSet",
				new HashObject(new String[] {"formData"}, new Object[] {formData}),
				onSuccess,
				null);
		}
	}
}
