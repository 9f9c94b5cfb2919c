/*
 * Stubs for a task report service built on BaseReportServiceProxy. They read exigence types, run
 * the IsDelete check for a vchcode and number, and fetch the partakers of a bill. Each call has
 * two overloads that build the same key and value arrays. One passes the result to onSuccess, and
 * the other returns it, or, for IsDelete, returns nothing.
 */
using System.Collections;
using Carpa.Collections;
using Carpa.Net;
using CommonServer.Report.Proxy;

namespace IndustryTradeServer.WorkTable.Report.Proxy
{
    public class TaskReportServiceProxy : BaseReportServiceProxy
    {
        public TaskReportServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.WorkTable.Report.TaskReportService.ajax") { }

        #region 查询系统设定中的值
        public void GetExigenceType(IHashObject hs, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            string st = "GetExigenceType";
            // The caller's hs map is nested under the single key hs.
            string[] sn = { "hs" };
            object[] sv = { hs };
            Invoke<IList>(st, new HashObject(sn, sv), onSuccess);
        }
        public IList GetExigenceType(IHashObject hs)
        {
            string st = "GetExigenceType";
            string[] sn = { "hs" };
            object[] sv = { hs };
            return Invoke<IList>(st, new HashObject(sn, sv));
        }
        #endregion

        #region 判断本身门有没有被加入流程
        /// <summary>
        /// Neither IsDelete overload hands back a typed value: this one takes a non-generic
        /// handler, and the other returns void.
        /// </summary>
        public void IsDelete(int vchcode, string number, WebServiceSucceedEventHandler onSuccess)
        {
            string st = "IsDelete";
            string[] sn = { "vchcode", "number" };
            object[] sv = { vchcode, number };
            Invoke(st, new HashObject(sn, sv), onSuccess);
        }
        public void IsDelete(int vchcode, string number)
        {
            string st = "IsDelete";
            string[] sn = { "vchcode", "number" };
            object[] sv = { vchcode, number };
            Invoke(st, new HashObject(sn, sv));
        }
        #endregion

        #region 获取业务介入人情况
        /// <summary>
        /// 获取业务介入人情况
        /// </summary>
        /// <param name="Vchcode">单据编号</param>
        /// <param name="PartakerType">PartakerType:= 1-被通知人 ,2-跟进人;</param>
        /// <param name="onSuccess"></param>
        public void GetPartaker(int Vchcode, int PartakerType, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            string st = "GetPartaker";
            // Vchcode and PartakerType are boxed ints. For example, GetPartaker(5, 2, h) sends
            // Vchcode 5 and PartakerType 2 and hands the resulting list to h.
            string[] sn = { "Vchcode", "PartakerType" };
            object[] sv = { Vchcode, PartakerType };
            Invoke<IList>(st, new HashObject(sn, sv), onSuccess);
        }

        /// <summary>
        /// 获取业务介入人情况
        /// </summary>
        /// <param name="Vchcode">单据编号</param>
        /// <param name="PartakerType">PartakerType:= 1-被通知人 ,2-跟进人;</param>
        public IList GetPartaker(int Vchcode, int PartakerType)
        {
            // Builds the same two-key request as the handler overload above and returns the list
            // directly to the caller.
            string st = "GetPartaker";
            string[] sn = { "Vchcode", "PartakerType" };
            object[] sv = { Vchcode, PartakerType };
            return Invoke<IList>(st, new HashObject(sn, sv));
        }

        #endregion
    }
}
