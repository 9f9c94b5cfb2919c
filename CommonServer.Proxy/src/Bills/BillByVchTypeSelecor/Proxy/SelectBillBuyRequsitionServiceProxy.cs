/*
 * Proxy for a bill-selector service that exposes GetDetail. GetDetail sends a query HashObject and
 * receives an IList, either through onSuccess or as a blocking return value.
 */
using System;
using Carpa.Net;

namespace CommonServer.Bills.BillByVchTypeSelecor.Proxy
{
    public class SelectBillBuyRequsitionServiceProxy : BaseBillSelectorServiceProxy
    {

        /// <summary>
        /// 默认构造函数
        /// </summary>
        public SelectBillBuyRequsitionServiceProxy()
            : base("CommonServer/CommonServer.Bills.BillByVchTypeSelecor.SelectBillBuyRequsitionService.ajax")
        {
        }

        /// <param name="onSuccess">上报成功事件句柄</param>
        public void GetDetail(Carpa.Collections.IHashObject queryParams, WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
        {
            // The query travels as one nested value under the key queryParams.
            Invoke("GetDetail", new Carpa.Collections.HashObject(new String[] { "queryParams" }, new Object[] { queryParams }), onSuccess, null);
        }

        public System.Collections.IList GetDetail(Carpa.Collections.IHashObject queryParams)
        {
            // The strings, not the C# names, go into the request. Renaming the method or the
            // parameter alone leaves the sent name and key unchanged.
            return Invoke<System.Collections.IList>("GetDetail", new Carpa.Collections.HashObject(new String[] { "queryParams" }, new Object[] { queryParams }));
        }
    }

}
