/*
 * Client-side proxy that asks the remote service to run its DeDepreciation operation, either
 * through a callback or as a blocking call that returns an int.
 */
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.PAManage.BusinessManage.Proxy
{
    public class FixedAssetDeDepreciationServiceProxy : FixedAssetBaseServiceProxy
    {
        public FixedAssetDeDepreciationServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.PAManage.BusinessManage.FixedAssetDeDepreciationService.ajax") { }

        /// <summary>
        /// Sends an empty HashObject because the operation takes no arguments; the int result is
        /// handed to onSuccess.
        /// </summary>
        public void DeDepreciation( WebServiceSucceedEventHandler<int> onSuccess )
        {
            base.Invoke<int>("DeDepreciation", new HashObject(), onSuccess, null);
        }

        /// <summary>
        /// Sends the same request as the callback overload, but the int comes back as the return
        /// value.
        /// </summary>
        public int DeDepreciation()
        {
            return base.Invoke<int>("DeDepreciation", new HashObject());
        }
    }
}
