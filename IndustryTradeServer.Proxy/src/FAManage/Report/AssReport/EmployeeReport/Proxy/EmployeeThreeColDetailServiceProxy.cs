/*
 * Employee three-column detail proxy: the constructor fixes the ajax endpoint, and GetDataSource
 * forwards a query table under the key "param" and receives a list.
 */
using Carpa.Collections;
using Carpa.Net;
using IndustryTradeServer.FAManage.Report.AssReport.Proxy;

namespace IndustryTradeServer.FAManage.Report.AssReport.EmployeeReport.Proxy
{
    public class EmployeeThreeColDetailServiceProxy : AssReportParentServiceProxy
    {
        public EmployeeThreeColDetailServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AssReport.EmployeeReport.EmployeeThreeColDetailService.ajax")
        { }

        /// <summary>
        /// Callback form: the list is delivered to onSuccess rather than returned.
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
