using System.Collections;
using System.Collections.Generic;

using Carpa.Net;
using Carpa.Collections;

namespace CommonServer.Bills.BillByVchTypeSelecor.Proxy {
    /// <summary>
    /// PayMentGetBillByVchTypeService的代理类
    /// </summary>
    public class PayMentGetBillByVchTypeServiceProxy : WLGetBillByVchTypeParentServiceProxy {

        /// <summary>
        /// 构造函数
        /// </summary> 
        public PayMentGetBillByVchTypeServiceProxy()
            : base("CommonServer/CommonServer.Bills.BillByVchTypeSelecor.PayMentGetBillByVchTypeService.ajax") { }


        /// <summary>
        /// GetDetailData
        /// </summary>
        /// <param name='param'></param>
        public void GetDetailData(Carpa.Collections.IHashObject param, Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess) { base.Invoke<System.Collections.IList>("GetDetailData", new Carpa.Collections.HashObject(new string[] { "param" }, param), onSuccess, null); }

        /// <summary>
        /// GetDetailData
        /// </summary>
        /// <param name='param'></param>
        public System.Collections.IList GetDetailData(Carpa.Collections.IHashObject param) { return base.Invoke<System.Collections.IList>("GetDetailData", new Carpa.Collections.HashObject(new string[] { "param" }, param)); }
    }


}
