/*
 * Client proxy for the basic-data mapping setup service at its own .ajax path. It reads basic-data
 * fields and saves mappings through three save calls. Each save wraps a caller-built hash under
 * the key "param" and returns no value. OtherFormulaExist sends four arguments and returns a hash
 * result. Every method reports only through its onSuccess callback.
 */
using System.Collections;
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy
{
    /// <summary>
    /// 建立基础关联对照服务SetUpBasicSelectService类的代理
    /// </summary>
    public class SetUpBasicSelectServiceProxy : PageServiceProxy
    {
        /// <summary>
        /// 构造代理
        /// </summary>
        public SetUpBasicSelectServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SysMaintainManage.BusinessManage.SetUpBasicSelectService.ajax") { }

        /// <summary>
        /// 读取基础资料
        /// </summary>
        /// <param name="basicType">(int)单据分类（1、供应商，2、客户）</param>
        /// <param name="onSuccess">回调方法</param>
        public void ReadBasicFields(int basicType,
             WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // Same request shape as SetRelationBasicServiceProxy.ReadBasicFields, but it goes to
            // this proxy's endpoint.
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
            // Uses non-generic Invoke, so onSuccess receives no result. The whole caller hash
            // travels as one value under "param".
            this.Invoke("SaveVchType", new HashObject(new string[] { "param" }, new object[]{ param }),
                onSuccess,null);
        }

        /// <summary>
        /// 保存供应商对应
        /// </summary>
        /// <param name="param">HashObject</param>
        /// <param name="onSuccess">回调方法</param>
        public void SaveAllVchtype(IHashObject param,
             WebServiceSucceedEventHandler onSuccess)
        {
            // Built the same way as SaveVchType; only the remote method name differs.
            this.Invoke("SaveAllVchtype", new HashObject(new string[] { "param" }, new object[]{ param }),
                onSuccess,null);
        }

        /// <summary>
        /// 保存客户对应
        /// </summary>
        /// <param name="param">HashObject</param>
        /// <param name="onSuccess">回调方法</param>
        public void SaveOtherVchtype(IHashObject param,
             WebServiceSucceedEventHandler onSuccess)
        {
            // Built the same way as SaveVchType; only the remote method name differs.
            this.Invoke("SaveOtherVchtype", new HashObject(new string[] { "param" }, new object[]{ param }),
                onSuccess,null);
        }

        /// <summary>
        /// 其他对应是否存在
        /// </summary>
        /// <param name="vchtype">cInvMove</param>
        /// <param name="freeitem">单据类型</param>
        /// <param name="freeName">(int)当前选中自定义字段的索引</param>
        /// <param name="dataarea">(int)数据来源</param>
        /// <param name="onSuccess">回调方法</param>
        public void OtherFormulaExist(string vchtype, int freeitem, string freeName, int dataarea,
             WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // The four keys pair by index with the values: "vchtype" and "freeName" are strings,
            // and "freeitem" and "dataarea" are ints. The result is one IHashObject, not a list.
            this.Invoke<IHashObject>("OtherFormulaExist", new HashObject(new string[] { "vchtype", "freeitem", "freeName", "dataarea" }, new object[] { vchtype, freeitem, freeName, dataarea }),
                onSuccess, null);
        }
    }
}
