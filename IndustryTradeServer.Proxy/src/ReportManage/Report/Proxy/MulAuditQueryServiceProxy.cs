/*
 * Proxy for the MulAuditQueryService path built on DetailReportParentServiceProxy, adding two list
 * queries. Both exist only in the handler form, so results arrive through the callback and there
 * is no blocking overload.
 */
using System.Collections;
using System.Collections.Generic;
using Carpa.Collections;
using Carpa.Net;


namespace IndustryTradeServer.ReportManage.Report.Proxy
{
    public class MulAuditQueryServiceProxy : CommonServer.Report.Proxy.DetailReportParentServiceProxy
    {
        public MulAuditQueryServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.ReportManage.Report.MulAuditQueryService.ajax")
        {
			
        }

		/// <summary>
		/// The whole hashObject is nested under the single key "hashObject" rather than spread into
		/// separate arguments.
		/// </summary>
		public void GetAuditDetail (Carpa.Collections.IHashObject hashObject, Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
		{
			this.Invoke<System.Collections.IList>("GetAuditDetail", (Carpa.Collections.IHashObject)new Carpa.Collections.HashObject(new string[]{"hashObject"}, new object[]{hashObject}), onSuccess, null);
		}

		
		/// <summary>
		/// vchtype and vchcode are paired by position with their keys, and the result comes back as
		/// a non-generic IList.
		/// </summary>
		public void GetAuditLeveal (int vchtype, int vchcode, Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
		{
			this.Invoke<System.Collections.IList>("GetAuditLeveal", (Carpa.Collections.IHashObject)new Carpa.Collections.HashObject(new string[]{"vchtype","vchcode"}, new object[]{vchtype,vchcode}), onSuccess, null);
		}

    }
}
