/*
 * Client proxy for a received-task report service, derived from BaseReportServiceProxy. It deletes
 * tasks, lists urgency types, lists the participants of a bill, and asks whether a bill may be
 * submitted for instruction. Each method calls the inherited Invoke with a remote method name and
 * a HashObject of named arguments. Each operation has both a handler overload and a direct-return
 * overload.
 */
using System.Collections;
using Carpa.Collections;
using Carpa.Net;
using CommonServer.Report.Proxy;

namespace IndustryTradeServer.WorkTable.Report.Proxy
{
    public class InceptTaskBillServiceProxy : BaseReportServiceProxy
    {
        public InceptTaskBillServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.WorkTable.Report.InceptTaskBillService.ajax")
        {
        }
        #region 删除任务
        /// <summary>
        /// 删除任务
        /// </summary>
        /// <param name="hs">条件对象</param>
        /// <param name="onSuccess">处理方法</param>
        public  void DeleteTask(IHashObject hs,WebServiceSucceedEventHandler onSuccess)
        {
            // The condition object is nested under the key "hs" rather than merged. The task to
            // delete is identified by whatever the caller put in it.
            this.Invoke("DeleteTask",new HashObject(new string[] { "hs" }, new object[] { hs }),onSuccess,null);
        }

        public void DeleteTask(IHashObject hs)
        {
            this.Invoke("DeleteTask", new HashObject(new string[] { "hs" }, new object[] { hs }));
        }
        #endregion

        #region 紧急类型
        /// <summary>
        /// 紧急类型
        /// </summary>
        /// <param name="hs">查询条件对象</param>
        /// <param name="onSuccess">处理方法</param>
        public void GetExigenceType(IHashObject hs, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // Uses the same "hs" nesting as DeleteTask but gets back the list of urgency types.
            this.Invoke<IList>("GetExigenceType", new HashObject(new string[] { "hs" }, new object[] { hs }), onSuccess, null);
        }

        public IList GetExigenceType(IHashObject hs)
        {
            return this.Invoke<IList>("GetExigenceType", new HashObject(new string[] { "hs" }, new object[] { hs }));
        }
        #endregion

        /// <summary>
        /// 获取参与者
        /// </summary>
        /// <param name="Vchcode">vchcode</param>
        /// <param name="PartakerType">参与类型</param>
        /// <param name="onSuccess">处理方法</param>
        public void GetPartaker(int Vchcode, int PartakerType, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // The keys "Vchcode" and "PartakerType" are capitalised and paired by position with
            // the two int values.
            this.Invoke<IList>("GetPartaker", new HashObject(new string[] { "Vchcode", "PartakerType" }, new object[] { Vchcode, PartakerType }), onSuccess, null);
        }

        public IList GetPartaker(int Vchcode, int PartakerType)
        {
            return this.Invoke<IList>("GetPartaker", new HashObject(new string[] { "Vchcode", "PartakerType" }, new object[] { Vchcode, PartakerType }));
        }

        /// <summary>
        /// 判断能否请示，将要操作的条件
        /// </summary>
        /// <param name="vchcode">单据编号</param>
        /// <param name="onSuccess">处理方法</param>
        public void DoJudge(int vchcode, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            // The key here is lowercase "vchcode", unlike "Vchcode" in GetPartaker, and the answer
            // is typed as bool.
            this.Invoke<bool>("DoJudge", new HashObject(new string[] { "vchcode" }, new object[] { vchcode }), onSuccess, null);
        }
        public bool DoJudge(int vchcode)
        {
            return this.Invoke<bool>("DoJudge", new HashObject(new string[] { "vchcode" }, new object[] { vchcode }));
        }

    }
}
