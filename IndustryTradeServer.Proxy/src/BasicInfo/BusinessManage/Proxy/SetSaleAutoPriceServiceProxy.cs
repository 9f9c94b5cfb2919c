/*
 * Wraps remote calls to a sale auto-price service. Each method passes a method name and a
 * HashObject of named arguments to the inherited Invoke. CheckBillDetailLimit comes in a callback
 * form and a returning form, while GetAutoSalePrice and SetFormula are callback-only.
 */
using System.Collections;
using Carpa.Net;
using Carpa.Collections;
namespace IndustryTradeServer.BasicInfo.BusinessManage.Proxy
{
    public class SetSaleAutoPriceServiceProxy : PageServiceProxy
    {
        /// <summary>
        /// The service path given to the base is this proxy's namespace without ".Proxy", then the
        /// service class name, then ".ajax".
        /// </summary>
        public SetSaleAutoPriceServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.BasicInfo.BusinessManage.SetSaleAutoPriceService.ajax")
        {

		}

		public void CheckBillDetailLimit(WebServiceSucceedEventHandler<bool> onSuccess)
		{
			// A call with no arguments still sends an empty HashObject, not null.
			this.Invoke<bool>("CheckBillDetailLimit", new HashObject() { }, onSuccess,null );
		}

		public bool CheckBillDetailLimit()
		{
			return this.Invoke<bool>("CheckBillDetailLimit", new HashObject() { });
		}

		public void GetAutoSalePrice(WebServiceSucceedEventHandler<IList> onSuccess)
		{
			this.Invoke<IList>("GetAutoSalePrice", new HashObject() { }, onSuccess,null );
		}

		public void SetFormula(IHashObject saveObject, WebServiceSucceedEventHandler onSuccess)
		{
			this.Invoke("SetFormula", new HashObject(new string[]{"saveObject"},new object[]{saveObject}), onSuccess,null );
		}

    }
}
