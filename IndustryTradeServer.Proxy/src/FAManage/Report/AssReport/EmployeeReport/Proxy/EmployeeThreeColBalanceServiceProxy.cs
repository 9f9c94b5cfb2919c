/*
 * Proxy for the employee three-column balance report, extending AssReportParentServiceProxy with
 * GetDataSource. That method places the whole param object as one value under the key param and
 * hands it with the method name to the inherited Invoke. The IList result goes either to onSuccess
 * or straight back to the caller.
 */
namespace IndustryTradeServer.FAManage.Report.AssReport.EmployeeReport.Proxy
{
    using System.Collections;
    using Carpa.Collections;
    using Carpa.Net;
    using IndustryTradeServer.FAManage.Report.AssReport.Proxy;

    public class EmployeeThreeColBalanceServiceProxy : AssReportParentServiceProxy
    {
        public EmployeeThreeColBalanceServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AssReport.EmployeeReport.EmployeeThreeColBalanceService.ajax")
        {
        }

        public void GetDataSource(IHashObject param, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            string methodName = "GetDataSource";
            string[] names = new string[] { "param" };
            object[] args = new object[] { param };
            this.Invoke<IList>(methodName, new HashObject(names, args), onSuccess, null);
        }

        /// <summary>
        /// Blocking form in which the caller waits for the list.
        /// </summary>
        public IList GetDataSource(IHashObject param)
        {
            string methodName = "GetDataSource";
            string[] names = new string[] { "param" };
            object[] args = new object[] { param };
            return this.Invoke<IList>(methodName, new HashObject(names, args));
        }
    }
}
