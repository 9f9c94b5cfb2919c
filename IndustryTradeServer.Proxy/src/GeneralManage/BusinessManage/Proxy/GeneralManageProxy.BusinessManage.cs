/*
 * Client stub for an RP settle service. GetInfo and GetRPSettleDate take no arguments and send an
 * empty HashObject. SetRPSettleDate sends a date string under "settleDate" and yields nothing.
 * Only GetInfo and GetRPSettleDate also have a direct-return form.
 */
using System;
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.GeneralManage.BusinessManage.Proxy {
    public class RPSettleServiceProxy : PageServiceProxy {

        public RPSettleServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.GeneralManage.BusinessManage.RPSettleService.ajax") { }

        public void GetInfo(WebServiceSucceedEventHandler<IHashObject> onSuccess) {
            Invoke<IHashObject>("GetInfo", new HashObject(), onSuccess);
        }

        public IHashObject GetInfo() {
            return Invoke<IHashObject>("GetInfo", new HashObject());
        }

        /// <summary>
        /// The string is sent unchanged: this method does no parsing or checking. Its non-generic
        /// handler gets no result value.
        /// </summary>
        public void SetRPSettleDate(string settleDate, WebServiceSucceedEventHandler onSuccess) {
            Invoke("SetRPSettleDate", new HashObject(Carpa.Common.StringUtils.Split("settleDate"), settleDate), onSuccess);
        }

        public void GetRPSettleDate(WebServiceSucceedEventHandler<string> onSuccess) {
            Invoke<string>("GetRPSettleDate", new HashObject(), onSuccess);
        }

        public string GetRPSettleDate() {
            return Invoke<string>("GetRPSettleDate", new HashObject());
        }
    }
}
