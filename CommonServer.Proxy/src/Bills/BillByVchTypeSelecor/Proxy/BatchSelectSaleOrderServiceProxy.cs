using System.Collections;
using System.Collections.Generic;

using Carpa.Net;
using Carpa.Collections;

namespace CommonServer.Bills.BillByVchTypeSelecor.Proxy {
    /// <summary>
    /// BatchSelectSaleOrderService的代理类
    /// </summary>
    public class BatchSelectSaleOrderServiceProxy : BaseBillSelectorServiceProxy {

        /// <summary>
        /// 构造函数
        /// </summary> 
        public BatchSelectSaleOrderServiceProxy()
            : base("CommonServer/CommonServer.Bills.BillByVchTypeSelecor.BatchSelectSaleOrderService.ajax") { }


        /// <summary>
        /// 检查是否查看成本
        /// </summary>
        /// <param name='vchtype'></param>
        public void CheckViewCost(int vchtype, Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess) { base.Invoke<bool>("CheckViewCost", new Carpa.Collections.HashObject(new string[] { "vchtype" }, vchtype), onSuccess, null); }

        /// <summary>
        /// 检查是否查看成本
        /// </summary>
        /// <param name='vchtype'></param>
        public bool CheckViewCost(int vchtype) { return base.Invoke<bool>("CheckViewCost", new Carpa.Collections.HashObject(new string[] { "vchtype" }, vchtype)); }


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
