/*
 * Proxy for the FixedAssetChangeHistroyService path that inherits the fixed-asset base calls and
 * adds one delete call keyed by an int code.
 */
using Carpa.Collections;
using Carpa.Net;
namespace IndustryTradeServer.PAManage.Report.Proxy {
    public class FixedAssetChangeHistroyServiceProxy : IndustryTradeServer.PAManage.BusinessManage.Proxy.FixedAssetBaseServiceProxy {
         public FixedAssetChangeHistroyServiceProxy()
        : base("IndustryTradeServer/IndustryTradeServer.PAManage.Report.FixedAssetChangeHistroyService.ajax") {
        }
		
		/// <summary>
		/// Uses the non-generic Invoke and handler, so no result value is produced; the handler is
		/// called without a result, and the blocking overload below also returns nothing.
		/// </summary>
		public void DeleteChangeHistroy(int code, Carpa.Net.WebServiceSucceedEventHandler onSuccess)
		{
			this.Invoke("DeleteChangeHistroy", (Carpa.Collections.IHashObject)new Carpa.Collections.HashObject(new string[]{"code"}, new object[]{code}), onSuccess, null);
		}

		 public void DeleteChangeHistroy (int code)
		{
			this.Invoke("DeleteChangeHistroy", (Carpa.Collections.IHashObject)new Carpa.Collections.HashObject(new string[]{"code"}, new object[]{code}));
		}

    }
}
