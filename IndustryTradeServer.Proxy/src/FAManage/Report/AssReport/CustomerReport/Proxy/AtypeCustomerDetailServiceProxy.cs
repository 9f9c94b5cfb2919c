/*
 * Client stub for a customer detail report service built on AssReportParentServiceProxy. Both
 * GetDataSource overloads forward a caller-built IHashObject and yield an IList.
 */
using System;
using System.Collections;
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.FAManage.Report.AssReport.CustomerReport.Proxy {

    public class AtypeCustomerDetailServiceProxy : IndustryTradeServer.FAManage.Report.AssReport.Proxy.AssReportParentServiceProxy {

        public AtypeCustomerDetailServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AssReport.CustomerReport.AtypeCustomerDetailService.ajax") { }

        /// <summary>
        /// The whole param object is nested under the single key "param" and not merged, so the
        /// remote side reads its fields from that one entry.
        /// </summary>
        public void GetDataSource(IHashObject param, WebServiceSucceedEventHandler<IList> onSuccess) {
            Invoke<IList>("GetDataSource", new HashObject(Carpa.Common.StringUtils.Split("param"), param), onSuccess);
        }

        public IList GetDataSource(IHashObject param) {
            return Invoke<IList>("GetDataSource", new HashObject(Carpa.Common.StringUtils.Split("param"), param));
        }
    }
}
