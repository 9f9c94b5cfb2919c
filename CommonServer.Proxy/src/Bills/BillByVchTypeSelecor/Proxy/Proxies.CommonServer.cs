/*
 * Two bill selector proxies that send their own .ajax paths to BaseBillSelectorServiceProxy and
 * add calls through the inherited Invoke. Both declare the same GetDetail pair: a callback form,
 * and one returning the IList directly, each sending queryParams as a single entry.
 * GetBillQMCheckServiceProxy also declares SaveSelectBillAdditional, which uses the untyped Invoke
 * and so gives back no value.
 */
namespace CommonServer.Bills.BillByVchTypeSelecor.Proxy
{
	
	public class SelectBillBuySendCheckServiceProxy : CommonServer.Bills.BillByVchTypeSelecor.Proxy.BaseBillSelectorServiceProxy
	{
		
		public SelectBillBuySendCheckServiceProxy():base("CommonServer/CommonServer.Bills.BillByVchTypeSelecor.SelectBillBuySendCheckService.ajax")
		{
		}
		/// <summary>
		/// queryParams is sent whole under one key and is not split into its entries.
		/// </summary>
		public void GetDetail(Carpa.Collections.IHashObject queryParams, Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
		{
			this.Invoke<System.Collections.IList>("GetDetail", new Carpa.Collections.HashObject(new string[] {
				"queryParams"
			}, new object[] {
				queryParams
			}), onSuccess);
		}
		public System.Collections.IList GetDetail(Carpa.Collections.IHashObject queryParams)
		{
			return this.Invoke<System.Collections.IList>("GetDetail", new Carpa.Collections.HashObject(new string[] {
				"queryParams"
			}, new object[] {
				queryParams
			}));
		}
	}
	
	public class GetBillQMCheckServiceProxy : CommonServer.Bills.BillByVchTypeSelecor.Proxy.BaseBillSelectorServiceProxy
	{
		
		public GetBillQMCheckServiceProxy():base("CommonServer/CommonServer.Bills.BillByVchTypeSelecor.GetBillQMCheckService.ajax")
		{
		}
		/// <summary>
		/// Sends vchtype and the flag under the keys vchtype and value, and the non-generic handler
		/// carries no typed result.
		/// </summary>
		public void SaveSelectBillAdditional(int vchtype, bool value, Carpa.Net.WebServiceSucceedEventHandler onSuccess)
		{
			this.Invoke("SaveSelectBillAdditional", new Carpa.Collections.HashObject(new string[] {
				"vchtype",
				"value"
			}, new object[] {
				vchtype,
				value
			}), onSuccess);
		}
		/// <summary>
		/// Makes the same request without a handler and returns nothing to the caller.
		/// </summary>
		public void SaveSelectBillAdditional(int vchtype, bool value)
		{
			this.Invoke("SaveSelectBillAdditional", new Carpa.Collections.HashObject(new string[] {
				"vchtype",
				"value"
			}, new object[] {
				vchtype,
				value
			}));
		}
		public void GetDetail(Carpa.Collections.IHashObject queryParams, Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
		{
			this.Invoke<System.Collections.IList>("GetDetail", new Carpa.Collections.HashObject(new string[] {
				"queryParams"
			}, new object[] {
				queryParams
			}), onSuccess);
		}
		public System.Collections.IList GetDetail(Carpa.Collections.IHashObject queryParams)
		{
			return this.Invoke<System.Collections.IList>("GetDetail", new Carpa.Collections.HashObject(new string[] {
				"queryParams"
			}, new object[] {
				queryParams
			}));
		}
	}
}
