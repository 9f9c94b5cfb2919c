/*
 * Proxy for the customer three-column balance ajax endpoint, adding one GetDataSource call on top
 * of AssReportParentServiceProxy. Both forms wrap the query table under the key "param" and
 * receive a list.
 */
using Carpa.Collections;
using Carpa.Net;
using IndustryTradeServer.FAManage.Report.AssReport.Proxy;

namespace IndustryTradeServer.FAManage.Report.AssReport.CustomerReport.Proxy
{
    public class CustomerThreeColBalanceServiceProxy : AssReportParentServiceProxy
    {
        public CustomerThreeColBalanceServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AssReport.CustomerReport.CustomerThreeColBalanceService.ajax")
        { }

        public void GetDataSource ( IHashObject param, WebServiceSucceedEventHandler<System.Collections.IList> onSuccess )
        {
           this.Invoke<System.Collections.IList>("GetDataSource", new HashObject(new string[]{"param"}, param), onSuccess );
        }

        /// <summary>
        /// Blocking form: the list comes back as the return value.
        /// </summary>
        public System.Collections.IList GetDataSource ( IHashObject param )
        {
           return this.Invoke<System.Collections.IList>("GetDataSource", new HashObject(new string[]{"param"}, param) );
        }
    }
}
