/*
 * Retrieves rows for the department three-column detail report. The caller's whole parameter
 * object goes under the key "param" and the reply is a non-generic IList, delivered either through
 * onSuccess or as the return value of the second overload, which sends the identical request.
 */
namespace IndustryTradeServer.FAManage.Report.AssReport.DepartmentReport.Proxy
{
    using Carpa.Collections;
    using Carpa.Net;
    using IndustryTradeServer.FAManage.Report.AssReport.Proxy;
    using System.Collections;

    public class DepartmentThreeColDetailServiceProxy : AssReportParentServiceProxy
    {
        public DepartmentThreeColDetailServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AssReport.DepartmentReport.DepartmentThreeColDetailService.ajax")
        {
        }

        public void GetDataSource(IHashObject param, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            base.Invoke<IList>("GetDataSource", new HashObject(new string[] { "param" }, new object[] { param }), onSuccess, null);
        }

        public IList GetDataSource(IHashObject param)
        {
            return base.Invoke<IList>("GetDataSource", new HashObject(new string[] { "param" }, new object[] { param }));
        }
    }
}
