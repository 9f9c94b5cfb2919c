/*
 * Client proxy for the workbench guide service. It checks limits for the numbered functions, reads
 * the start and end dates of the current period, fetches unread messages, and writes message read
 * status and a display flag. Every method builds a HashObject of named arguments and calls the
 * inherited Invoke with the remote method name. HasLimit, GetNoReadMessage, SetMessageRead and
 * SetSysCon exist only in handler form. CheckLimit and the two period-date calls also have a
 * direct-return overload. The period dates come back as strings, so callers must parse them.
 */
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.WorkTable.Proxy
{
    public class OAGuiderServiceProxy : Carpa.Net.PageServiceProxy
    {
        public OAGuiderServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.WorkTable.OAGuiderService.ajax")
        {
        }

        /// <summary>
        /// 检索是否存在该功能的限制
        /// </summary>
        /// <param name="functionNo">功能编码:1-常用往来单位 2-常用部门 3-常用职员 4-常用收款方式 5-常用库房 6-常用商品 7-常用详细资料 8-常用分类项目</param>
        /// <param name="onSuccess">处理方法</param>
        public void HasLimit(int functionNo, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            // functionNo is sent as a plain int and is not checked against the code table here, so
            // any number reaches the server unchanged.
            this.Invoke<Carpa.Collections.IHashObject>("HasLimit", new Carpa.Collections.HashObject(new string[] { "functionNo" }, new object[] { functionNo }), onSuccess, null);
        }

        /// <summary>
        /// 检索是否只允许最顶级的那一级存在限制
        /// </summary>
        /// <param name="functionNo">功能编码:1-常用往来单位 2-常用部门 3-常用职员 4-常用收款方式 5-常用库房 6-常用商品 7-常用详细资料 8-常用分类项目</param>
        /// <param name="onSuccess">处理方法</param>
        public void CheckLimit(int functionNo, Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess)
        {
            // CheckLimit takes the same functionNo as HasLimit but yields only a bool, where
            // HasLimit returns an IHashObject.
            this.Invoke<bool>("CheckLimit", new Carpa.Collections.HashObject(new string[] { "functionNo" }, new object[] { functionNo }), onSuccess, null);
        }
        public bool CheckLimit(int functionNo)
        {
            return this.Invoke<bool>("CheckLimit", new Carpa.Collections.HashObject(new string[] { "functionNo" }, new object[] { functionNo }));
        }

        /// <summary>
        /// 获取当前进销存会记期间的开始日期
        /// </summary>
        /// <param name="onSuccess">处理方法</param>
        public void CurrJxcPeriodToStartDate(Carpa.Net.WebServiceSucceedEventHandler<string> onSuccess)
        {
            // No arguments are sent, and the date is returned as a string in whatever format the
            // server produces.
            this.Invoke<string>("CurrJxcPeriodToStartDate", new Carpa.Collections.HashObject(), onSuccess, null);
        }
        public string CurrJxcPeriodToStartDate()
        {
            return this.Invoke<string>("CurrJxcPeriodToStartDate", new Carpa.Collections.HashObject());
        }

        /// <summary>
        /// 获取当前进销存会记期间的结束日期
        /// </summary>
        /// <param name="onSuccess">处理方法</param>
        public void CurrJxcPeriodToEndDate(Carpa.Net.WebServiceSucceedEventHandler<string> onSuccess)
        {
            this.Invoke<string>("CurrJxcPeriodToEndDate", new Carpa.Collections.HashObject(), onSuccess, null);
        }

        public string CurrJxcPeriodToEndDate()
        {
            return this.Invoke<string>("CurrJxcPeriodToEndDate", new Carpa.Collections.HashObject());
        }

        /// <summary>
        /// 提示未读信息
        /// </summary>
        /// <param name="onSuccess">处理方法</param>
        /// <param name="maxId">消息最大ID</param>
        public void GetNoReadMessage(int maxId, int callIndex, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // maxId and callIndex are sent together. callIndex is passed through untouched, and
            // this proxy gives it no meaning of its own.
            this.Invoke<IHashObject>("GetNoReadMessage", new Carpa.Collections.HashObject(new string[] { "maxId", "callIndex" }, new object[] { maxId, callIndex }), onSuccess, null);
        }

        /// <summary>
        /// 插入消息设定已读状态
        /// </summary>
        /// <param name="id">消息ID</param>
        /// <param name="onSuccess">处理方法</param>
        public void SetMessageRead(int id, WebServiceSucceedEventHandler onSuccess)
        {
            // The message id goes under the key "id", and the untyped handler gets no result.
            this.Invoke("SetMessageRead", new Carpa.Collections.HashObject(new string[] { "id" }, new object[] { id }), onSuccess, null);
        }

        /// <summary>
        /// 设置是否显示有系统消息需要处理
        /// </summary>
        /// <param name="stats">是否显示</param>
        /// <param name="onSuccess">处理方法</param>
        public void SetSysCon(bool stats, WebServiceSucceedEventHandler onSuccess)
        {
            // The bool is sent as is under the key "stats", and nothing comes back to the handler.
            this.Invoke("SetSysCon", new Carpa.Collections.HashObject(new string[] { "stats" }, new object[] { stats }), onSuccess, null);
        } 
    }
}
