/*
 * Proxy for an employee detail report built on AssReportParentServiceProxy. Its one operation,
 * GetDataSource, sends the caller's IHashObject under the key "param" and yields the rows as an
 * untyped IList.
 */
using Carpa.Collections;
using Carpa.Net;
using IndustryTradeServer.FAManage.Report.AssReport.Proxy;

namespace IndustryTradeServer.FAManage.Report.AssReport.EmployeeReport.Proxy
{
    public class AtypeEmployeeDetailServiceProxy : AssReportParentServiceProxy
    {
        public AtypeEmployeeDetailServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AssReport.EmployeeReport.AtypeEmployeeDetailService.ajax")
        { }

        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="param"></param>
        /// <param name="onSuccess"></param>
        public void GetDataSource(IHashObject param, WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
        {
            // The whole param is nested as one value rather than spread into separate keys, so the
            // server reads its fields from inside it.
            this.Invoke<System.Collections.IList>(
                "GetDataSource",
                new HashObject(new string[] { "param" }, new object[] { param }),
                onSuccess
            );
        }

        public System.Collections.IList GetDataSource(IHashObject param)
        {
            // Returning form that sends the identical single-key request and hands back the IList.
            return this.Invoke<System.Collections.IList>(
                "GetDataSource",
                new HashObject(new string[] { "param" }, new object[] { param })
            );
        }
    }
}
