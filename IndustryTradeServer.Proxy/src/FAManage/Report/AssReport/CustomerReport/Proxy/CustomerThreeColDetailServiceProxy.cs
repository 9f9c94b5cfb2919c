/*
 * Adds GetDataSource to AssReportParentServiceProxy for the customer three-column detail endpoint
 * named in the constructor. The callback and blocking forms send an identical HashObject keyed
 * "param" and get a list.
 */
using Carpa.Collections;
using Carpa.Net;
using IndustryTradeServer.FAManage.Report.AssReport.Proxy;

namespace IndustryTradeServer.FAManage.Report.AssReport.CustomerReport.Proxy
{
    public class CustomerThreeColDetailServiceProxy : AssReportParentServiceProxy
    {
        public CustomerThreeColDetailServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AssReport.CustomerReport.CustomerThreeColDetailService.ajax")
        { }

        /// <summary>
        /// The result list reaches the caller only through onSuccess.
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
