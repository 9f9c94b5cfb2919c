/*
 * Client proxy for the basic-data mapping service. ReadBasicFields loads fields for a numeric
 * basic-data category, and SaveVchType sends a caller-built HashObject to be saved. Both report
 * only through callbacks.
 */
using System.Collections;
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy
{
    /// <summary>
    /// 设置基础资料关联对照服务SetRelationBasicService类的代理
    /// </summary>
    public class SetRelationBasicServiceProxy : PageServiceProxy
    {
        /// <summary>
        /// 构造代理
        /// </summary>
        public SetRelationBasicServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SysMaintainManage.BusinessManage.SetRelationBasicService.ajax") { }

        /// <summary>
        /// 读取基础资料
        /// </summary>
        /// <param name="basicType">(int)单据分类（1、供应商，2、客户）</param>
        /// <param name="onSuccess">回调方法</param>
        public void ReadBasicFields(int basicType,
             WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // The category number is sent under "basicType", and the field list arrives as an
            // IList.
            this.Invoke<IList>("ReadBasicFields", new HashObject(new string[] { "basicType" }, new object[]{ basicType }),
                onSuccess,null);
        }


        /// <summary>
        /// 保存单据对应信息
        /// </summary>
        /// <param name="param">HashObject</param>
        /// <param name="onSuccess">回调方法</param>
        public void SaveVchType(IHashObject param,
             WebServiceSucceedEventHandler onSuccess)
        {
            // Uses the non-generic Invoke and handler, so no result value comes back. The caller's
            // hash is sent nested under the single key "param", not merged into the request.
            this.Invoke("SaveVchType", new HashObject(new string[] { "param" }, new object[]{ param }),
                onSuccess,null);
        }

    }
}
