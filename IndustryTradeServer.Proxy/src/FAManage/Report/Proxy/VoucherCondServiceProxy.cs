/*
 * Binds a FinancialParentServiceProxy subclass to the VoucherCondService path and adds
 * LoadVoucherType, a callback-only call with no inputs.
 */
using Carpa.Net;
using Carpa.Collections;
using IndustryTradeServer.FAManage.Report.Proxy;
using System.Collections;

namespace IndustryTradeServer.FAManage.Report.Proxy
{

	/// <summary>
	/// Interface Proxy class implementation.
	/// </summary>
	public class VoucherCondServiceProxy : FinancialParentServiceProxy
	{
		public VoucherCondServiceProxy(): base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.VoucherCondService.ajax")
		{
		}
		
		#region LoadVoucherType
		
		/// <summary>
		/// Commonly
		/// </summary>
		public void LoadVoucherType( WebServiceSucceedEventHandler<IList> onSuccess ) 
		{
			// An empty HashObject stands for no parameters, and the IList result arrives through
			// onSuccess.
			this.Invoke<IList>("LoadVoucherType", new HashObject(), onSuccess, null);
		}

		#endregion
	}
}
