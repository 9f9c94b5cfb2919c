using System.Collections;
using System.Collections.Generic;

using Carpa.Net;
using Carpa.Collections;

namespace CommonServer.Bills.BillByVchTypeSelecor.Proxy {
    /// <summary>
    /// InvoiceBillByVchTypeService的代理类
    /// </summary>
    public class InvoiceBillByVchTypeServiceProxy : BaseBillSelectorServiceProxy {

        /// <summary>
        /// 构造函数
        /// </summary> 
        public InvoiceBillByVchTypeServiceProxy()
            : base("CommonServer/CommonServer.Bills.BillByVchTypeSelecor.InvoiceBillByVchTypeService.ajax") { }


        /// <summary>
        /// GetDetail
        /// </summary>
        /// <param name='queryParams'></param>
        public void GetDetail(Carpa.Collections.IHashObject queryParams, Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess) { base.Invoke<System.Collections.IList>("GetDetail", new Carpa.Collections.HashObject(new string[] { "queryParams" }, queryParams), onSuccess, null); }

        /// <summary>
        /// GetDetail
        /// </summary>
        /// <param name='queryParams'></param>
        public System.Collections.IList GetDetail(Carpa.Collections.IHashObject queryParams) { return base.Invoke<System.Collections.IList>("GetDetail", new Carpa.Collections.HashObject(new string[] { "queryParams" }, queryParams)); }
    }


}
