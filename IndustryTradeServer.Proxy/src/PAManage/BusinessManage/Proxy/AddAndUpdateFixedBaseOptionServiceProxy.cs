/*
 * Forwards fixed-asset add, update and code-check requests to one remote service. Each method
 * packs its arguments into a HashObject keyed by the server's parameter names and passes it, with
 * an operation name, to the inherited Invoke. The class declares no fields. CheckAtypeid has two
 * forms: one hands the bool to a callback, and the other returns it from the call.
 */
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.PAManage.BusinessManage.Proxy
{
    /// <summary>
    /// 添加/修改固定资产基本项 服务代理
    /// </summary>
    public class AddAndUpdateFixedBaseOptionServiceProxy : PageServiceProxy
    {
        /// <summary>
        /// Every request this class makes goes to the service named by this path.
        /// </summary>
        public AddAndUpdateFixedBaseOptionServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.PAManage.BusinessManage.AddAndUpdateFixedBaseOptionService.ajax") { }

        /// <summary>
        /// 添加固定资产
        /// </summary>
        /// <param name="param">参数字典对象</param>
        /// <returns></returns>
        public void AddFixedAsset(
            Carpa.Collections.IHashObject param,
            WebServiceSucceedEventHandler onSuccess
        ) {
            // The caller's whole dictionary is sent as a single value under the key "param". It is
            // not spread into separate keys.
            base.Invoke("AddFixedAsset", new HashObject(new string[] { "param" }, param), onSuccess, null);
        }

        /// <summary>
        /// 更新固定资产信息
        /// </summary>
        /// <param name="param">参数字典对象</param>
        /// <returns></returns>
        public void UpdateFixedAsset(
            Carpa.Collections.IHashObject param,
            WebServiceSucceedEventHandler onSuccess
        ) {
            base.Invoke("UpdateFixedAsset", new HashObject(new string[] { "param" }, param), onSuccess, null);
        }



        /// <summary>
        /// 检查固定资产编码是否已经存在
        /// </summary>
        /// <param name="atypeid">固定资产编码</param>
        /// <returns></returns>
        public void CheckAtypeid(
           
            string atypeid,
        
            WebServiceSucceedEventHandler<bool> onSuccess
        ) {
            // The callback is typed for a bool, which matches the value the direct overload below
            // returns.
            base.Invoke<bool>("CheckAtypeid", new HashObject(new string[] { "atypeid" }, atypeid), onSuccess, null);
        }

        /// <summary>
        /// 检查固定资产编码是否已经存在
        /// </summary>
        /// <param name="atypeid">固定资产编码</param>
        /// <returns></returns>
        public bool CheckAtypeid(
           string atypeid
        ) {
            return base.Invoke<bool>("CheckAtypeid", new HashObject(new string[] { "atypeid" }, atypeid));
        }


    }

}
