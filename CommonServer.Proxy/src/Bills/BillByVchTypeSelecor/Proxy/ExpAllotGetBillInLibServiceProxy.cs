/*
 * Proxy for another bill-selector service on BaseBillSelectorServiceProxy, adding a detail-list
 * query in callback and direct-return forms. The caller's queryParams is wrapped whole under the
 * key "queryParams", and the answer is an untyped IList whose element type this class does not
 * fix.
 */
using System.Collections;
using Carpa.Net;
using Carpa.Collections;

namespace CommonServer.Bills.BillByVchTypeSelecor.Proxy
{
    public class ExpAllotGetBillInLibServiceProxy : BaseBillSelectorServiceProxy
    {
        public ExpAllotGetBillInLibServiceProxy()
            : base("CommonServer/CommonServer.Bills.BillByVchTypeSelecor.ExpAllotGetBillInLibService.ajax")
        {
        }

        /// <summary>
        /// The operation name here is "GetDetailList", not "GetDetail" as in the sibling selector
        /// proxy, so copying code between the two must keep each name.
        /// </summary>
        public void GetDetailList(IHashObject queryParams, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            base.Invoke<IList>("GetDetailList", new HashObject(new string[] { "queryParams" }, new object[] { queryParams }), onSuccess, null);
        }

        public IList GetDetailList(IHashObject queryParams)
        {
            return base.Invoke<IList>("GetDetailList", new HashObject(new string[] { "queryParams" }, new object[] { queryParams }));
        }
    }
}
