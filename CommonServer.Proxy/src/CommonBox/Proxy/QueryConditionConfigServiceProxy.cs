/*
 * Stub for the QueryConditionConfigService path with two callback-only calls that declare no
 * result type. SwapConditionOrder sends two ids, and SaveCustomCaption sends an IList, each with
 * the APlugInLoad flag placed first.
 */
using System.Collections;
using Carpa.Net;
using Carpa.Collections;

namespace CommonServer.CommonBox.Proxy
{
    public class QueryConditionConfigServiceProxy : PageServiceProxy
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public QueryConditionConfigServiceProxy() : base("CommonServer/CommonServer.CommonBox.QueryConditionConfigService.ajax") { }

        #region : 异步调用 :

        /// <summary>
        /// 交换查询条件顺序
        /// </summary>
        public void SwapConditionOrder(bool APlugInLoad, int Id1, int Id2, WebServiceSucceedEventHandler onSuccess)
        {
            object[] __params = { APlugInLoad, Id1, Id2 };
            // The non-generic Invoke and handler are used, so no result type is named for
            // onSuccess. Id1 and Id2 keep their positions in both arrays.
            Invoke("SwapConditionOrder", new HashObject(new string[] { "APlugInLoad", "Id1", "Id2" }, __params), onSuccess, null);
        } 

        /// <summary>
        /// 保存自定义查询条件
        /// </summary>
        public void SaveCustomCaption(bool APlugInLoad, IList ParamList, WebServiceSucceedEventHandler onSuccess)
        {
            object[] __params = { APlugInLoad, ParamList };
            Invoke("SaveCustomCaption", new HashObject(new string[] { "APlugInLoad", "ParamList" }, __params), onSuccess, null);
        } 

        #endregion

    }
}
