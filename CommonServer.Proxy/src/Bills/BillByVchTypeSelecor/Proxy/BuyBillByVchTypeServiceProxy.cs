/*
 * Forwards a query object to the remote GetDetail method of the purchase-bill-by-voucher-type
 * service. The result comes back as an IList, either through a callback or as a return value.
 */
using System.Collections;
using System.Collections.Generic;
using Carpa.Collections;
using Carpa.Net;
namespace CommonServer.Bills.BillByVchTypeSelecor.Proxy
{
    public class BuyBillByVchTypeServiceProxy : BaseBillSelectorServiceProxy
    {
        public BuyBillByVchTypeServiceProxy()
            : base("CommonServer/CommonServer.Bills.BillByVchTypeSelecor.BuyBillByVchTypeService.ajax")
        {
        }
        /// <summary>
        /// 获取单据主体
        /// </summary>
        public void GetDetail(IHashObject queryParams, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // The key "queryParams" is the name the remote method receives, so it must keep
            // matching the server's parameter name.
            this.Invoke<IList>("GetDetail", new HashObject(new string[]{"queryParams"}, new object[]{queryParams}), onSuccess);
        }
        /// <summary>
        /// 获取单据主体
        /// </summary>
        public IList GetDetail(IHashObject queryParams)
        {
            return this.Invoke<IList>("GetDetail", new HashObject(new string[]{"queryParams"}, new object[]{queryParams}));
        }
    }
}
