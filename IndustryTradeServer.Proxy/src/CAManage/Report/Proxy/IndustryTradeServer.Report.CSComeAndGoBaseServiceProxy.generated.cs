/*
 * Abstract base that adds no calls. Subclasses inherit from GatherReportParentServiceProxy through
 * it and only supply their service path to the protected constructor.
 */
using Carpa.Collections;


using CommonServer.Report.Proxy;

namespace IndustryTradeServer.CAManage.Report.Proxy
{
    public abstract class CSComeAndGoBaseServiceProxy
            : GatherReportParentServiceProxy
    {
        #region PageServiceProxy 成员

        protected CSComeAndGoBaseServiceProxy(string servicePath)
            : base(servicePath)
        {        }

        #endregion
    }
}
