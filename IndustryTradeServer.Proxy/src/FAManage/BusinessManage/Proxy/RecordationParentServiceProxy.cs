/*
 * Abstract base that adds voucher-type and voucher-data reads on top of FAManageServiceProxy.
 * Subclasses only supply their service path through the protected constructor. GetVoucherType has
 * a callback form only, while GetVoucherData also has a returning form.
 */
using System.Collections.Generic;

using Carpa.Collections;
using Carpa.Net;
using IndustryTradeServer.FAManage.Common.Proxy;

namespace IndustryTradeServer.FAManage.BusinessManage.Proxy
{
    public abstract class RecordationParentServiceProxy : FAManageServiceProxy
    {
        protected RecordationParentServiceProxy(string servicePath) : base(servicePath)
        { }

        public void GetVoucherType(WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
        {
            // No arguments are needed, so an empty HashObject is sent and the list goes to
            // onSuccess.
            this.Invoke<System.Collections.IList>("GetVoucherType", new HashObject(), onSuccess);
        }

        public void GetVoucherData(string operatorId, WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
        {
            // operatorId is sent under the key "operatorId". The reply is an untyped IList whose
            // element type callers must know.
            this.Invoke<System.Collections.IList>("GetVoucherData", new HashObject(new string[] { "operatorId" }, new object[] { operatorId }), onSuccess);
        }

        public System.Collections.IList GetVoucherData(string operatorId)
        {
            return this.Invoke<System.Collections.IList>("GetVoucherData", new HashObject(new string[] { "operatorId" }, new object[] { operatorId }));
        }
    }
}
