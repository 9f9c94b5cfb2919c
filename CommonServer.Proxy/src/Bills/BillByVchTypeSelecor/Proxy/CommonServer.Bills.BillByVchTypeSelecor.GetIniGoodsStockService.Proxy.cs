/*
 * Binds the inherited selector proxy to a fixed service path and adds GetDetail in two overloads.
 * Both send one queryParams entry under the same literal operation name.
 */
namespace CommonServer.Bills.BillByVchTypeSelecor.Proxy
{
    using Carpa.Collections;
    using Carpa.Net;
    using System.Collections;
    using System.Runtime.CompilerServices;

    public class GetIniGoodsStockServiceProxy : BaseBillSelectorServiceProxy
    {
        public GetIniGoodsStockServiceProxy() : base("CommonServer/CommonServer.Bills.BillByVchTypeSelecor.GetIniGoodsStockService.ajax")
        {
        }

        public void GetDetail(IHashObject queryParams, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            base.Invoke<IList>("GetDetail", new HashObject(new string[] { "queryParams" }, new object[] { queryParams }), onSuccess, null);
        }

        /// <summary>
        /// Builds the same request as the handler overload above but returns base.Invoke's list
        /// directly. Any change to the key or operation name must be made in both overloads.
        /// </summary>
        public IList GetDetail(IHashObject queryParams)
        {
            return base.Invoke<IList>("GetDetail", new HashObject(new string[] { "queryParams" }, new object[] { queryParams }));
        }
    }
}
