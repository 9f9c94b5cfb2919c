/*
 * Proxy for one bill-selector service, built on BaseBillSelectorServiceProxy, that adds a single
 * detail query in callback and direct-return forms. Both forms nest the caller's queryParams as
 * one value under the key "queryParams" instead of merging its entries, and the result comes back
 * as a non-generic IList.
 */
using System.Collections;
using Carpa.Net;
using Carpa.Collections;

namespace CommonServer.Bills.BillByVchTypeSelecor.Proxy
{
    public class CommissionJSSelectCommissionServiceProxy : BaseBillSelectorServiceProxy
    {
        public CommissionJSSelectCommissionServiceProxy()
            : base("CommonServer/CommonServer.Bills.BillByVchTypeSelecor.CommissionJSSelectCommissionService.ajax")
        {
        }

        /// <summary>
        /// The callback form passes null as Invoke's last argument and hands the IList only to
        /// onSuccess.
        /// </summary>
        public void GetDetail(IHashObject queryParams, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            base.Invoke<IList>("GetDetail", new HashObject(new string[] { "queryParams" }, new object[] { queryParams }), onSuccess, null);
        }

        public IList GetDetail(IHashObject queryParams)
        {
            return base.Invoke<IList>("GetDetail", new HashObject(new string[] { "queryParams" }, new object[] { queryParams }));
        }
    }
}
