/*
 * Proxy for a department report service that derives from AssReportParentServiceProxy and adds
 * GetDataSource. GetDataSource sends the page's IHashObject under one key and yields the rows as
 * an untyped IList.
 */
using System.Collections.Generic;

using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.FAManage.Report.AssReport.DepartmentReport.Proxy
{
    public class DepartmentAtypeBalanceServiceProxy : IndustryTradeServer.FAManage.Report.AssReport.Proxy.AssReportParentServiceProxy
    {
        public DepartmentAtypeBalanceServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AssReport.DepartmentReport.DepartmentAtypeBalanceService.ajax")
        { }

        /// <summary>
        /// 获取数据，把一个部门的某科目余额情况返回给客户端
        /// </summary>
        /// <param name="param">从页面传递的相应参数</param>
        /// <param name="onSuccess">成功回调函数</param>
        public void GetDataSource(IHashObject param, WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
        {
            // param travels whole as one value under "param"; its inner fields are not checked
            // here.
            this.Invoke<System.Collections.IList>("GetDataSource", new HashObject(new string[] { "param" }, new object[] { param }), onSuccess);
        }

        public System.Collections.IList GetDataSource(IHashObject param)
        {
            // Returning form of the same request; the caller gets the IList directly instead of
            // through onSuccess.
            return this.Invoke<System.Collections.IList>("GetDataSource", new HashObject(new string[] { "param" }, new object[] { param }));
        }
    }
}
