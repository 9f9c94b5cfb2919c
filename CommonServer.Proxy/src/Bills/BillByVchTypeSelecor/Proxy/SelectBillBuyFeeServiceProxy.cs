/*
 * Points BaseBillSelectorServiceProxy at the SelectBillBuyFeeService endpoint. Its only addition
 * is GetDetail, offered with a success handler or with a direct IList result.
 */
namespace CommonServer.Bills.BillByVchTypeSelecor.Proxy
{

    using Carpa.Net;
    using Carpa.Collections;
    using System.Collections;

    public class SelectBillBuyFeeServiceProxy : BaseBillSelectorServiceProxy
    {
        public SelectBillBuyFeeServiceProxy() : base("CommonServer/CommonServer.Bills.BillByVchTypeSelecor.SelectBillBuyFeeService.ajax"){}
		public void GetDetail( IHashObject queryParams,  WebServiceSucceedEventHandler<IList> onSuccess)
        {
            this.Invoke<IList>("GetDetail", new HashObject(new string[1]{"queryParams"},new object[1]{queryParams}), onSuccess);
        }
        
		/// <summary>
		/// Returns the list instead of calling a handler; the key "queryParams" and the argument
		/// match the callback form.
		/// </summary>
		public IList GetDetail( IHashObject queryParams)
        {
            return this.Invoke<IList>("GetDetail", new HashObject(new string[1]{"queryParams"},new object[1]{queryParams}));
        }
     
    }
}
