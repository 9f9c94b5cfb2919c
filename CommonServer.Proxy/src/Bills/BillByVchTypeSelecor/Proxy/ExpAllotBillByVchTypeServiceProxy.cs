/*
 * Proxy for a bill-selector service with one remote operation, GetDetailList, which takes a query
 * HashObject and yields an IList. It is offered both with a success callback and as a blocking
 * call.
 */
using System;
using Carpa.Net;
using Carpa.Collections;

namespace CommonServer.Bills.BillByVchTypeSelecor.Proxy
{
    public class ExpAllotBillByVchTypeServiceProxy : BaseBillSelectorServiceProxy
    {

        /// <summary>
        /// 默认构造函数
        /// </summary>
        public ExpAllotBillByVchTypeServiceProxy()
            : base("CommonServer/CommonServer.Bills.BillByVchTypeSelecor.ExpAllotBillByVchTypeService.ajax")
        {
        }

        /// <param name="onSuccess">上报成功事件句柄</param>
        public void GetDetailList(Carpa.Collections.IHashObject queryParams, WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
        {
            // The query object is nested whole under the key queryParams rather than merged into
            // the payload, so its own keys sit one level down.
            Invoke("GetDetailList", new Carpa.Collections.HashObject(new String[] { "queryParams" }, new Object[] { queryParams }), onSuccess, null);
        }

        public System.Collections.IList GetDetailList(Carpa.Collections.IHashObject queryParams)
        {
            // Blocking form: it sends the same payload and returns the IList.
            return Invoke<System.Collections.IList>("GetDetailList", new Carpa.Collections.HashObject(new String[] { "queryParams" }, new Object[] { queryParams }));
        }
    }

}
