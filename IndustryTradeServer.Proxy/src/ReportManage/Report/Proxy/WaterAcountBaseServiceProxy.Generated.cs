using Carpa.Net;
using Carpa.Collections;
using System.Collections;
using CommonServer.Report.Proxy;

namespace IndustryTradeServer.ReportManage.Report.Proxy
{
    /// <summary>
    /// [生成]流水账基类服务
    /// </summary>
    public abstract class WaterAcountBaseServiceProxy : DetailReportParentServiceProxy
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WaterAcountBaseServiceProxy"/> class. 
        /// </summary>
        protected WaterAcountBaseServiceProxy(string servicePath)
            : base(servicePath)
        {
        }

        /// <summary>
        /// 获得单据类型
        /// </summary>
        /// <param name="onSuccess"></param>
		public void GetVchTypes(WebServiceSucceedEventHandler<IList> onSuccess)
        {
			// The result comes back as an untyped IList, so callers must cast its elements
			// themselves.
			base.Invoke<IList>("GetVchTypes", new HashObject(), onSuccess, null);
		}

        /// <summary>
        /// 获得单据类型
        /// </summary>
		public IList GetVchTypes()
        {
			// This is the blocking form of the same call, returning the same untyped IList.
			return base.Invoke<IList>("GetVchTypes", new HashObject()); 
		}
    }
}
