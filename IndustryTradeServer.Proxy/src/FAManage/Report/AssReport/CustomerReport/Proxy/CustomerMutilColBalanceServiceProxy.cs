/*
 * Client-side proxy that sends GetDataSource requests to the customer multi-column balance service
 * at the ajax path given to the base constructor. Both overloads build the same one-entry argument
 * table keyed "param".
 */
using Carpa.Collections;
using Carpa.Net;
using IndustryTradeServer.FAManage.Report.AssReport.Proxy;

namespace IndustryTradeServer.FAManage.Report.AssReport.CustomerReport.Proxy
{
    public class CustomerMutilColBalanceServiceProxy : AssReportParentServiceProxy
    {
        public CustomerMutilColBalanceServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AssReport.CustomerReport.CustomerMutilColBalanceService.ajax")
        { }

        /// <summary>
        /// Hands the result list to onSuccess instead of returning it.
        /// </summary>
        public void GetDataSource ( IHashObject param, WebServiceSucceedEventHandler<System.Collections.IList> onSuccess )
        {
           this.Invoke<System.Collections.IList>("GetDataSource", new HashObject(new string[]{"param"}, param), onSuccess );
        }

        public System.Collections.IList GetDataSource ( IHashObject param )
        {
           return this.Invoke<System.Collections.IList>("GetDataSource", new HashObject(new string[]{"param"}, param) );
        }
    }
}
