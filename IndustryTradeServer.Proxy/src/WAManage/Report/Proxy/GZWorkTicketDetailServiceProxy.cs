using System;
using Carpa.Net;
using Carpa.Collections;

using CommonServer.Report.Proxy;

namespace IndustryTradeServer.WAManage.Report.Proxy
{
    /// <summary>
    /// Work-ticket detail report proxy; the common detail-report calls are inherited.
    /// </summary>
    public class GZWorkTicketDetailServiceProxy : DetailReportParentServiceProxy
    {
        /// <summary>
        /// Service path for the work-ticket detail report.
        /// </summary>
        public GZWorkTicketDetailServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.WAManage.Report.GZWorkTicketDetailService.ajax")
        {
        }
    
    	/// <summary> 
        /// 异步执行 服务方法。只要声明服务方法，会自动生成一个带有同样参数的同名方法。
        /// </summary>
        /// <param name="queryParams">参数 queryParams 的说明： 参数说明
        /// queryParams= 
        /// {
        ///     condition 条件= { TICKETDATE__MIN bdate,TICKETDATE__MAX edate,CUSTOMERID pid,CUSTOMERID___QUICKQUERYSEL qpsel, SALERID operator,TICKETTYPEID ctype,FULLNAME qkey,SETTLETYPEID setletype,MCJBRID dep,SETTLEACCOUNTID dzzh,ACCOUNTFLAG early, PROJECTID cproject,ACCOUNTNO qqqzh,ENDACCOUNTNO sqqzh,VERIFYMANID chk,MATERIALGROUPID qgroup,MATERIALTYPEID qptype,ACCOUNTFLAG gz,ACCOUNTFLAG ls,ACCOUNTFLAG zt,FEE1 fee11,FEE12 fee12 ,FEE2 fee21,FEE22 fee22,FEE3 fee31,FEE32 fee32,FEE4 fee41,FEE42 fee42,FEE5 fee51,FEE52 fee52,FEE6 fee61,FEE62 fee62,FEE7 fee71,FEE72 fee72,ACCOUNTWAREHOUSEID byck,CUSTOMERTYPEID ptype,MANAGERID cfrzr,BILLTYPEID billtype }
        /// }
        /// </param>
        /// <param name="onSuccess">成功时的响应委托。</param>
        public void GetGridData(Carpa.Collections.IHashObject queryParams, WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            // The condition keys inside queryParams map report fields to their input names; the
            // server reads them, so their spelling must match.
            base.Invoke<Carpa.Collections.IHashObject>("GetGridData",new HashObject(new String[]{"queryParams"}, new Object[]{queryParams}), onSuccess, null);
        }
    	
    }
}
