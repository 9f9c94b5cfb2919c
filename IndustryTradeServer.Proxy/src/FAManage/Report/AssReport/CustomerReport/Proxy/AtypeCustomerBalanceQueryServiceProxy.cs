/*
 * Client stub for one remote customer-balance report service. The constructor fixes the service
 * path that is handed to the base class. Both CheckAtypeAsstacnt overloads send atypeId under the
 * key "atypeId" to the same remote operation and yield a bool.
 */
using System;
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.FAManage.Report.AssReport.CustomerReport.Proxy {
    public class AtypeCustomerBalanceQueryServiceProxy : IndustryTradeServer.FAManage.Report.AssReport.Proxy.AssReportQueryParentServiceProxy {

        public AtypeCustomerBalanceQueryServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AssReport.CustomerReport.AtypeCustomerBalanceQueryService.ajax") { }

        /// <summary>
        /// Callback form: the bool goes to onSuccess instead of being returned, so this call gives
        /// the caller no value.
        /// </summary>
        public void CheckAtypeAsstacnt(string atypeId, WebServiceSucceedEventHandler<bool> onSuccess) {
            Invoke<bool>("CheckAtypeAsstacnt", new HashObject(Carpa.Common.StringUtils.Split("atypeId"), atypeId), onSuccess);
        }

        /// <summary>
        /// Direct form: it returns the bool from Invoke, using the same operation name and key as
        /// the callback overload.
        /// </summary>
        public bool CheckAtypeAsstacnt(string atypeId) {
            return Invoke<bool>("CheckAtypeAsstacnt", new HashObject(Carpa.Common.StringUtils.Split("atypeId"), atypeId));
        }
    }
}
