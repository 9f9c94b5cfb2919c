// Proxy Source File Of GZEmployeMonthPayStructService.ajax

namespace IndustryTradeServer.WAManage.Report.Proxy {
    using Carpa.Collections;
    using Carpa.Net;

    /// <summary>
    /// Adds GetGridData to the members inherited from DetailReportParentServiceProxy, which are
    /// bound to this service path.
    /// </summary>
    public class GZEmployeMonthPayStructServiceProxy : CommonServer.Report.Proxy.DetailReportParentServiceProxy {

        public GZEmployeMonthPayStructServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.WAManage.Report.GZEmployeMonthPayStructService.ajax") {
        }

        /// <summary>
        /// The caller's queryParams hash is nested whole under the single key "queryParams"; the
        /// grid data comes back to onSuccess as an IHashObject.
        /// </summary>
        public void GetGridData(
                IHashObject queryParams,
                WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess) {
            base.Invoke<Carpa.Collections.IHashObject>(
                    "GetGridData",
                    new HashObject(new string[] { "queryParams" },
                        new object[] { queryParams }),
                    onSuccess, null);
        }

    }
}
