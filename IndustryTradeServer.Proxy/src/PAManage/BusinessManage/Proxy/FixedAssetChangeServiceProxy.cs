/*
 * Wraps the fixed-asset change service with isdel and CheckNextPeriod, each in a callback form and
 * a direct form. Both operations send only the record id, under the key "id", through the Invoke
 * inherited from FixedAssetBaseServiceProxy. The class declares no fields.
 */
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.PAManage.BusinessManage.Proxy
{
    /// <summary>
    /// 固定资产变动单 服务代理
    /// </summary>
    public class FixedAssetChangeServiceProxy : FixedAssetBaseServiceProxy
    {
        public FixedAssetChangeServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.PAManage.BusinessManage.FixedAssetChangeService.ajax") { }

        /// <summary>
        /// isdel
        /// </summary>
        /// <param name="id"></param>
        /// <param name="onSuccess"></param>
        /// <returns></returns>
        public void isdel(
           
            int id,
        
            WebServiceSucceedEventHandler<bool> onSuccess
        ) {
            base.Invoke<bool>("isdel", new HashObject(new string[] { "id" }, id), onSuccess, null);
        }

        /// <summary>
        /// isdel
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool isdel(
           int id
        ) {
            // Returns the server's bool straight from Invoke instead of passing it to a callback.
            return base.Invoke<bool>("isdel", new HashObject(new string[] { "id" }, id));
        }


        /// <summary>
        /// CheckNextPeriod
        /// </summary>
        /// <param name="id"></param>
        /// <param name="onSuccess"></param>
        /// <returns></returns>
        public void CheckNextPeriod(
           
            int id,
        
            WebServiceSucceedEventHandler onSuccess
        ) {
            // The handler here is untyped, so no typed result value reaches the caller.
            base.Invoke("CheckNextPeriod", new HashObject(new string[] { "id" }, id), onSuccess, null);
        }

        /// <summary>
        /// CheckNextPeriod
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public void CheckNextPeriod(
           int id
        ) {
            // This direct form returns void, so the caller gets no result back from it.
            base.Invoke("CheckNextPeriod", new HashObject(new string[] { "id" }, id));
        }




    }

}
