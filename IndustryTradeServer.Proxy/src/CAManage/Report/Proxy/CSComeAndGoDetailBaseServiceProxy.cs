/*
 * Abstract base for proxies that differ only in service path. Subclasses pass their path through
 * the protected constructor and inherit DuiZhang alongside the detail-report calls.
 */
using System;
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.CAManage.Report.Proxy
{
    public abstract class CSComeAndGoDetailBaseServiceProxy : CommonServer.Report.Proxy.DetailReportParentServiceProxy
    {
		protected CSComeAndGoDetailBaseServiceProxy(String servicePath) : base(servicePath)
		{
		}

		/// <summary>
		/// The six arguments go under keys spelled as the parameters and are paired by array
		/// position. The Boolean reply arrives only through onSuccess.
		/// </summary>
		public void DuiZhang(String dbname, Int32 wldz, Int32 vchtype, Int32 vchcode, Int32 usedtype, Int32 dlyorder, WebServiceSucceedEventHandler<Boolean> onSuccess)
		{
			Invoke<Boolean>("DuiZhang", new HashObject(new String[] { "dbname", "wldz", "vchtype", "vchcode", "usedtype", "dlyorder" }, new Object[] { dbname, wldz, vchtype, vchcode, usedtype, dlyorder }), onSuccess, null);
		}
	}
}
