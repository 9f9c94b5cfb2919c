// Proxy Source File Of GZPeriodTaxRateGroupSetEditService.ajax

namespace IndustryTradeServer.WAManage.BusinessManage.Setting.Proxy {

    using System;
    using Carpa.Collections;
    using Carpa.Net;

    /// <summary>
    /// Exposes one call in two forms, and both send the same three-entry HashObject.
    /// </summary>
    public class GZPeriodTaxRateGroupSetEditServiceProxy : PageServiceProxy {

        public GZPeriodTaxRateGroupSetEditServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.WAManage.BusinessManage.Setting.GZPeriodTaxRateGroupSetEditService.ajax") {
        }

        /// <summary>
        /// rec, period and grouprec are sent as int entries in that order, and the Int32 result
        /// reaches onSuccess through the handler.
        /// </summary>
        public void SavePeriodTaxRateGroup(
                int rec,
                int period,
                int grouprec,
                WebServiceSucceedEventHandler<System.Int32> onSuccess) {
            base.Invoke<System.Int32>(
                    "SavePeriodTaxRateGroup",
                    new HashObject(new string[] { "rec", "period", "grouprec" },
                        new object[] { rec, period, grouprec }),
                    onSuccess, null);
        }

        /// <summary>
        /// Sends the identical request but returns the Int32 directly instead of through a handler.
        /// </summary>
        public int SavePeriodTaxRateGroup(
                int rec,
                int period,
                int grouprec) {
            return base.Invoke<System.Int32>(
                    "SavePeriodTaxRateGroup",
                    new HashObject(new string[] { "rec", "period", "grouprec" },
                        new object[] { rec, period, grouprec }));
        }

    }
}
