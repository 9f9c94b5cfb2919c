/*
 * Points BaseBillSelectorServiceProxy at the JxcOrderBillService endpoint. It adds GetDetail in a
 * callback form and a returning form, and both send the caller's queryParams unchanged under one
 * key.
 */
namespace CommonServer.Bills.BillByVchTypeSelecor.Proxy
{

    using Carpa.Net;
    using Carpa.Collections;
    using System.Collections;

    public class JxcOrderBillServiceProxy : BaseBillSelectorServiceProxy
    {
        public JxcOrderBillServiceProxy() : base("CommonServer/CommonServer.Bills.BillByVchTypeSelecor.JxcOrderBillService.ajax"){}
		public void GetDetail( IHashObject queryParams,  WebServiceSucceedEventHandler<IList> onSuccess)
        {
            this.Invoke<IList>("GetDetail", new HashObject(new string[1]{"queryParams"},new object[1]{queryParams}), onSuccess);
        }
        
		/// <summary>
		/// Builds the same request as the overload above but hands back the IList as the method's
		/// result.
		/// </summary>
		public IList GetDetail( IHashObject queryParams)
        {
            return this.Invoke<IList>("GetDetail", new HashObject(new string[1]{"queryParams"},new object[1]{queryParams}));
        }
     
    }
}
