// Proxy Source File Of ExigenceTypeService.ajax

namespace IndustryTradeServer.WorkTable.BusinessManage.OABaseInfo.Proxy {
    using Carpa.Collections;
    using Carpa.Net;

    /// <summary>
    /// Exposes a single call, DelExigenceType, on this service path.
    /// </summary>
    public class ExigenceTypeServiceProxy : PageServiceProxy {

        public ExigenceTypeServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.WorkTable.BusinessManage.OABaseInfo.ExigenceTypeService.ajax") {
        }

        /// <summary>
        /// The param hash is nested whole under the key "param"; the non-generic handler reports
        /// completion without a result value.
        /// </summary>
        public void DelExigenceType(
                IHashObject param,
                WebServiceSucceedEventHandler onSuccess) {
            base.Invoke(
                    "DelExigenceType",
                    new HashObject(new string[] { "param" },
                        new object[] { param }),
                    onSuccess, null);
        }

    }
}
