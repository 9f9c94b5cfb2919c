/*
 * Client proxy for the pending-task document service, built on the shared report proxy base. It
 * gets urgency levels, the participants of a document, and a bool judgement for a document. Every
 * operation has a callback overload and a returning overload that send the same HashObject. Each
 * key must match the remote parameter name exactly, including case: "Vchcode" in GetPartaker but
 * "vchcode" in DoJudge.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using CommonServer.Report.Proxy;
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.WorkTable.Report.Proxy
{
    /// <summary>
    /// 获取代办任务单据明细服务TaskBillStateListService类的代理
    /// </summary>
    public class GetTaskBillServiceProxy : BaseReportServiceProxy
    {
        /// <summary>
        /// 构造代理
        /// </summary>
        public GetTaskBillServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.WorkTable.Report.GetTaskBillService.ajax") { }

        /// <summary>
        /// 获取紧急程度
        /// </summary>
        /// <param name="hs">HashObject</param>
        /// <param name="onSuccess">回调方法</param>
        public void GetExigenceType(IHashObject hs,
             WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // The caller's hash is sent nested under the single key "hs", and the IList result
            // goes to onSuccess.
            this.Invoke<IList>("GetExigenceType", new HashObject(new string[] { "hs" }, new object[]{ hs }),
                onSuccess,null);
        }
        /// <summary>
        /// 获取紧急程度
        /// </summary>
        /// <param name="hs">HashObject</param>
        public IList GetExigenceType(IHashObject hs)
        {
            // Sends the same request and returns the list.
            return this.Invoke<IList>("GetExigenceType", new HashObject(new string[] { "hs" }, new object[] { hs }));
        }


        /// <summary>
        ///获取参与人信息
        /// </summary>
        /// <param name="Vchcode">单据标识</param>
        /// <param name="PartakerType">单据参与类型([cVchParticType])</param>
        /// <param name="onSuccess">回调方法</param>
        public void GetPartaker(int Vchcode, int PartakerType,
             WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // "Vchcode" and "PartakerType" pair by position with the two int arguments.
            this.Invoke<IList>("GetPartaker", new HashObject(new string[] { "Vchcode", "PartakerType" }, new object[] { Vchcode, PartakerType }),
                onSuccess, null);
        }
        /// <summary>
        /// 获取参与人信息
        /// </summary>
        /// <param name="Vchcode">单据标识</param>
        /// <param name="PartakerType">单据参与类型([cVchParticType])</param>
        public IList GetPartaker(int Vchcode, int PartakerType)
        {
            // Sends the same request and returns the participant list.
            return this.Invoke<IList>("GetPartaker", new HashObject(new string[] { "Vchcode", "PartakerType" }, new object[] { Vchcode, PartakerType }));
        }


        /// <summary>
        ///执行判断
        /// </summary>
        public void DoJudge(int vchcode, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            // The document id is sent under lowercase "vchcode", and the bool result goes to
            // onSuccess.
            this.Invoke<bool>("DoJudge", new HashObject(new string[] { "vchcode" }, new object[] { vchcode }),
                onSuccess,null);
        }
        ///<summary>
        ///执行判断
        ///</summary>
        public bool DoJudge(int vchcode)
        {
               // Sends the same request and returns the bool from Invoke.
               return this.Invoke<bool>("DoJudge", new HashObject(new string[] { "vchcode" }, new object[] { vchcode }));
        }

    }
}
