/*
 * Proxy for the foreign-currency service used by a selector: it loads rate data, checks whether a
 * currency may be deleted, inserts a record, and deletes by a set of conditions. All four calls
 * have only a callback form. Three of them take an int and a string as two values under their own
 * keys, while Delete takes one IHashObject of conditions.
 */
using System.Collections.Generic;
using Carpa.Net;
using Carpa.Collections;
using System.Collections;

namespace CommonServer.Selector.Proxy
{
    public class UseForeignCurrencyServiceProxy: PageServiceProxy
    {
        public UseForeignCurrencyServiceProxy()
            : base("CommonServer/CommonServer.Selector.UseForeignCurrencyService.ajax")
        {
        }

        /// <summary>
        /// 加载备选资料数据
        /// </summary>
        /// <param name="foreid">外币代码</param>
        /// <param name="name">选中外币的登录名</param>
        /// <param name="onSuccess"></param>
        public void GetWBRateData(int foreid, string name, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // foreid and name are sent under "foreid" and "name" in that order; the rows come back
            // as an untyped IList.
            this.Invoke<IList>("GetWBRateData", new HashObject(new string[] { "foreid", "name" }, new object[] { foreid, name }), onSuccess, null);
        }
        
        /// <summary>
        /// 判断是否能删除自定义外币
        /// </summary>
        /// <param name="id">外币代码</param>
        /// <param name="name">外币名称</param>
        /// <param name="onSuccess"></param>
        public void CheckIsWbDelete(int id, string name, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            // Keys here are "id" and "name", not "foreid", so the same currency number is keyed
            // differently than in the load and insert calls.
            this.Invoke<bool>("CheckIsWbDelete", new HashObject(new string[] { "id", "name" }, new object[] { id, name }), onSuccess, null);
        }

        /// <summary>
        /// 新增外币记录
        /// </summary>
        /// <param name="foreid">外币代码</param>
        /// <param name="name">外币资料</param>
        /// <param name="onSuccess"></param>
        public void InsertWBRateData(int foreid, string name, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            this.Invoke<IList>("InsertWBRateData", new HashObject(new string[] { "foreid", "name" }, new object[] { foreid, name }), onSuccess, null);
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="pram">删除条件值hashObject</param>
        /// <param name="onSuccess"></param>
        public void Delete(IHashObject pram, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            // The condition object is nested whole under the key "pram", spelled as written; the
            // bool result arrives through onSuccess.
            this.Invoke<bool>("Delete", new HashObject(new string[] { "pram" }, new object[] { pram }), onSuccess, null);
        }
    }
}
