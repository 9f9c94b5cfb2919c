/*
 * Queries a selector service through the endpoint set in the constructor. Its one auxiliary call,
 * HaveSons, sends a type id and returns the bool answer either through a callback or directly.
 */
using Carpa.Collections;
using Carpa.Net;
namespace CommonServer.Selector.Proxy
{
    public class WPSelectorServiceProxy : BaseSelectorServiceProxy
    {
        public WPSelectorServiceProxy()
            : base("CommonServer/CommonServer.Selector.WPSelectorService.ajax")
        {
        }
        #region (-)存货参照附属功能
        /// <summary>
        /// 判断存货类型下是否有具体存货
        /// </summary>
        public void HaveSons(string typeId, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            // The id is sent under the key "typeId", which must match the remote parameter name
            // exactly, including case.
            this.Invoke<bool>("HaveSons", new HashObject(new string[]{"typeId"}, new object[]{typeId}), onSuccess);
        }
        /// <summary>
        /// 判断存货类型下是否有具体存货
        /// </summary>
        public bool HaveSons(string typeId)
        {
            return this.Invoke<bool>("HaveSons", new HashObject(new string[]{"typeId"}, new object[]{typeId}));
        }
        #endregion
    }
}
