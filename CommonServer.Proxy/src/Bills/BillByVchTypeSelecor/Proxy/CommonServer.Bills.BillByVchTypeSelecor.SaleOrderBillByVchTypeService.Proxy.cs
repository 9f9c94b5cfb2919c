/*
 * Binds the inherited selector proxy to a fixed service path and adds CheckViewCost in two
 * overloads. Each boxes the int vchtype into the request's single value slot under the key
 * "vchtype".
 */
namespace CommonServer.Bills.BillByVchTypeSelecor.Proxy
{
    using Carpa.Net;
    using System.Runtime.CompilerServices;

    public class SaleOrderBillByVchTypeServiceProxy : BaseBillSelectorServiceProxy
    {
        public SaleOrderBillByVchTypeServiceProxy() : base("CommonServer/CommonServer.Bills.BillByVchTypeSelecor.SaleOrderBillByVchTypeService.ajax")
        {
        }

        public void CheckViewCost(int vchtype, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            base.Invoke<bool>("CheckViewCost", new Carpa.Collections.HashObject(new string[] { "vchtype" }, new object[] { vchtype }), onSuccess, null);
        }

        /// <summary>
        /// Returns base.Invoke's bool directly. The name and key strings are duplicated from the
        /// handler overload, so edit the two together.
        /// </summary>
        public bool CheckViewCost(int vchtype)
        {
            return base.Invoke<bool>("CheckViewCost", new Carpa.Collections.HashObject(new string[] { "vchtype" }, new object[] { vchtype }));
        }
    }
}
