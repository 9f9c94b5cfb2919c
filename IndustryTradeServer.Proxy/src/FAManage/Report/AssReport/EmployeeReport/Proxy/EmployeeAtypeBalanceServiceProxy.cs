/*
 * Proxy for an employee balance report built on AssReportParentServiceProxy. GetDataSource sends
 * the caller's IHashObject under the key "param" and yields the rows as an untyped IList.
 */
using System.Collections.Generic;

using Carpa.Collections;
using Carpa.Net;
using IndustryTradeServer.FAManage.Report.AssReport.Proxy;

namespace IndustryTradeServer.FAManage.Report.AssReport.EmployeeReport.Proxy
{
    public class EmployeeAtypeBalanceServiceProxy:IndustryTradeServer.FAManage.Report.AssReport.Proxy.AssReportParentServiceProxy
    {
        public EmployeeAtypeBalanceServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AssReport.EmployeeReport.EmployeeAtypeBalanceService.ajax")
        { }
                /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="param"></param>
        /// <param name="onSuccess"></param>
        public void GetDataSource(IHashObject param, WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
        {
            // Callback form: the IList reaches onSuccess, and nothing is returned to the caller.
            this.Invoke<System.Collections.IList>("GetDataSource", new HashObject(new string[] { "param" }, new object[] { param }), onSuccess);
        }

        public System.Collections.IList GetDataSource(IHashObject param)
        {
            // Returning form of the same request; callers cast the list elements themselves, since
            // the list is untyped.
            return this.Invoke<System.Collections.IList>("GetDataSource", new HashObject(new string[] { "param" }, new object[] { param }));
        }
    }
}
