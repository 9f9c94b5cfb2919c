/*
 * Serves the AtypeMtypeBalance report: GetDataSource sends the caller's parameter object under
 * "param" and gets an IList of rows back, while GetMtypeID sends one atypeId under the key
 * "atypeId" and gets a string. Each has a callback overload and a returning overload that issue
 * the same request.
 */
namespace IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.Proxy
{
    using Carpa.Collections;
    using Carpa.Net;
    using IndustryTradeServer.FAManage.Report.AssReport.Proxy;
    using System.Collections;

    public class AtypeMtypeBalanceServiceProxy : AssReportParentServiceProxy
    {
        public AtypeMtypeBalanceServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.AtypeMtypeBalanceService.ajax")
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

        /// <summary>
        /// The string result arrives via onSuccess here and as the return value in the overload
        /// below.
        /// </summary>
        public void GetMtypeID(string atypeId, WebServiceSucceedEventHandler<string> onSuccess)
        {
            base.Invoke<string>("GetMtypeID", new HashObject(new string[] { "atypeId" }, new object[] { atypeId }), onSuccess, null);
        }

        public string GetMtypeID(string atypeId)
        {
            return base.Invoke<string>("GetMtypeID", new HashObject(new string[] { "atypeId" }, new object[] { atypeId }));
        }
    }
}
