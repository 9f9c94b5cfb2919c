/*
 * Proxy that inherits the voucher reads of RecordationParentServiceProxy and adds SaveAudit.
 * SaveAudit sends the caller's IHashObject under the single key "saveParams" and hands an
 * IHashObject result to onSuccess. It has no returning overload.
 */
using System;

using Carpa.Collections;
using Carpa.Net;
using IndustryTradeServer.FAManage.Common.Proxy;

namespace IndustryTradeServer.FAManage.BusinessManage.Proxy
{
    public class RecordationAuditServiceProxy : RecordationParentServiceProxy
    {
        public RecordationAuditServiceProxy() :
            base("IndustryTradeServer/IndustryTradeServer.FAManage.BusinessManage.RecordationAuditService.ajax")
        { }

        public void SaveAudit(IHashObject saveParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            this.Invoke<IHashObject>(
                "SaveAudit",
                new HashObject(new String[] { "saveParams" }, new object[] { saveParams }),
                onSuccess
            );
        }
    }
}
