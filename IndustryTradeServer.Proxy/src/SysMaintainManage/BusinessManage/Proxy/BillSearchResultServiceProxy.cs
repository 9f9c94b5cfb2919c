// Proxy Source File Of BillSearchResultService.ajax

namespace IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy {
    using Carpa.Collections;
    using Carpa.Net;

    public class BillSearchResultServiceProxy : PageServiceProxy {

        public BillSearchResultServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SysMaintainManage.BusinessManage.BillSearchResultService.ajax") {
        }

        /// <summary>
        /// Count, PageIndex and the KeyWord array go out as three entries; the array is stored as
        /// one value, not spread into separate keys. The keys keep the parameters' capitalisation,
        /// and the page result arrives in onSuccess as an IHashObject.
        /// </summary>
        public void GetResult(
                int Count,
                int PageIndex,
                string[] KeyWord,
                WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess) {
            base.Invoke<Carpa.Collections.IHashObject>(
                    "GetResult",
                    new HashObject(new string[] { "Count", "PageIndex", "KeyWord" },
                        new object[] { Count, PageIndex, KeyWord }),
                    onSuccess, null);
        }
    }
}
