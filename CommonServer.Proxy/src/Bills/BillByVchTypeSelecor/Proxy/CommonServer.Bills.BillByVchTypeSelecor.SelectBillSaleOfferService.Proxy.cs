/*
 * Binds the inherited selector proxy to a fixed service path and adds a GetDetail pair. One
 * overload takes an onSuccess handler and the other returns the list, and both pack a single
 * queryParams entry.
 */
namespace CommonServer.Bills.BillByVchTypeSelecor.Proxy
{
    using Carpa.Collections;
    using Carpa.Net;
    using System.Collections;
    using System.Runtime.CompilerServices;

    public class SelectBillSaleOfferServiceProxy : BaseBillSelectorServiceProxy
    {
        public SelectBillSaleOfferServiceProxy() : base("CommonServer/CommonServer.Bills.BillByVchTypeSelecor.SelectBillSaleOfferService.ajax")
        {
        }

        public void GetDetail(IHashObject queryParams, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            base.Invoke<IList>("GetDetail", new HashObject(new string[] { "queryParams" }, new object[] { queryParams }), onSuccess, null);
        }

        /// <summary>
        /// Returns the list from base.Invoke rather than taking a handler. Its request must stay
        /// identical to the overload above, so the key and operation name change together.
        /// </summary>
        public IList GetDetail(IHashObject queryParams)
        {
            return base.Invoke<IList>("GetDetail", new HashObject(new string[] { "queryParams" }, new object[] { queryParams }));
        }
    }
}
