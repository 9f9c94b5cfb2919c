/*
 * Client proxy for the FixedAssetBeLess service, adding grid loading and four boolean checks to
 * FixedAssetBaseServiceProxy. Most remote methods come in two forms: one takes an onSuccess
 * handler, and the other returns the value straight from Invoke. Each call wraps its arguments in
 * a new HashObject, and the key strings pair by position with the values, so each key must match
 * the name the server method reads. The class keeps no state of its own between calls.
 */
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.PAManage.BusinessManage.Proxy
{
    public class FixedAssetBeLessServiceProxy : FixedAssetBaseServiceProxy
    {
        /// <summary>
        /// The address passed to the base constructor names the server-side FixedAssetBeLess
        /// service these calls go to.
        /// </summary>
        public FixedAssetBeLessServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.PAManage.BusinessManage.FixedAssetBeLessService.ajax") { }

        /// <summary>
        /// (删除固定资产单据)【方法描述】GetGridData
        /// </summary>
        /// <param name="param">参数：IHashObject类型。</param>
        /// <param name="onSuccess">委托参数：IHashObject类型。</param>
        public void GetGridData(IHashObject param, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // The whole param object is nested under the single key "param" instead of being
            // spread into separate keys.
            this.Invoke<IHashObject>("GetGridData", new HashObject(new string[] { "param" }, param), onSuccess);
        }

        public IHashObject GetGridData(IHashObject param)
        {
            // Builds the same request as the handler overload, but the result comes back as the
            // return value of Invoke.
            return this.Invoke<IHashObject>("GetGridData", new HashObject(new string[] { "param" }, param));
        }

        /// <summary>
        /// (删除固定资产单据)【ID已核对】CheckJZ
        /// </summary>
        /// <param name="id">参数：int类型。</param>
        /// <param name="onSuccess">委托参数：bool类型。</param>
        public void CheckJZ(int id, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            this.Invoke<bool>("CheckJZ", new HashObject(new string[] { "id" }, id), onSuccess);
        }

        /// <summary>
        /// (删除固定资产单据)【ID已核对】CheckJZ
        /// </summary>
        /// <param name="id">参数：int类型。</param>
        public bool CheckJZ(int id)
        {
            return this.Invoke<bool>("CheckJZ", new HashObject(new string[] { "id" }, id));
        }

        /// <summary>
        /// (删除固定资产单据)【ID已核对】CheckSH
        /// </summary>
        /// <param name="vchcode">参数：int类型。</param>
        /// <param name="onSuccess">委托参数：bool类型。</param>
        public void CheckSH(int vchcode, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            // CheckSH and CheckCNQZ send their argument under the key "vchcode", while CheckJZ
            // uses "id". Changing a key changes which server parameter receives the value.
            this.Invoke<bool>("CheckSH", new HashObject(new string[] { "vchcode" }, vchcode), onSuccess);
        }

        /// <summary>
        /// (删除固定资产单据)【ID已核对】CheckSH
        /// </summary>
        /// <param name="vchcode">参数：int类型。</param>
        public bool CheckSH(int vchcode)
        {
            return this.Invoke<bool>("CheckSH", new HashObject(new string[] { "vchcode" }, vchcode));
        }

        /// <summary>
        /// (删除固定资产单据)【ID已核对】CheckCNQZ
        /// </summary>
        /// <param name="vchcode">参数：int类型。</param>
        /// <param name="onSuccess">委托参数：bool类型。</param>
        public void CheckCNQZ(int vchcode, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            this.Invoke<bool>("CheckCNQZ", new HashObject(new string[] { "vchcode" }, vchcode), onSuccess);
        }

        /// <summary>
        /// (删除固定资产单据)【ID已核对】CheckCNQZ
        /// </summary>
        /// <param name="vchcode">参数：int类型。</param>
        public bool CheckCNQZ(int vchcode)
        {
            return this.Invoke<bool>("CheckCNQZ", new HashObject(new string[] { "vchcode" }, vchcode));
        }

        /// <summary>
        /// (删除固定资产单据)【ID已核对】CheckFixDelExists
        /// </summary>
        /// <param name="code">参数：int类型。</param>
        /// <param name="onSuccess">委托参数：bool类型。</param>
        public void CheckFixDelExists(int code, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            // CheckFixDelExists sends its int under the key "code", and its direct-return twin
            // below builds an identical request.
            this.Invoke<bool>("CheckFixDelExists", new HashObject(new string[] { "code" }, code), onSuccess);
        }

        public bool CheckFixDelExists(int code)
        {
            return this.Invoke<bool>("CheckFixDelExists", new HashObject(new string[] { "code" }, code));
        }
    }
}
