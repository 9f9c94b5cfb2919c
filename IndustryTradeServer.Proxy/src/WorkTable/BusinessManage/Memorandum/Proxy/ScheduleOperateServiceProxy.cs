/*
 * Proxy for a memorandum schedule service, built on BaseReportServiceProxy. It reads the logon
 * date, fetches data by vchcode and id, runs DataOperate for a bool, reads an int from GetVchCode,
 * and calls GetTimingCall with a hash built by the caller. Each method has a callback overload and
 * a returning overload that send the same method name and HashObject to the inherited Invoke.
 */
using System.Collections;
using Carpa.Net;
using Carpa.Collections;
using CommonServer.Report.Proxy;
namespace IndustryTradeServer.WorkTable.BusinessManage.Memorandum.Proxy
{
    public class ScheduleOperateServiceProxy : BaseReportServiceProxy
    {
        public ScheduleOperateServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.WorkTable.BusinessManage.Memorandum.ScheduleOperateService.ajax")
        {

        }

        /// <summary>
        /// The logon date comes back as a string, not a DateTime, so any parsing is up to the
        /// caller.
        /// </summary>
        public void GetLogonDate(WebServiceSucceedEventHandler<
            string> onSuccess)
        {
            this.Invoke<string>("GetLogonDate", new HashObject() { }, onSuccess, null);
        }

        public string GetLogonDate()
        {
            return this.Invoke<string>("GetLogonDate", new HashObject() { });
        }

        /// <summary>
        /// Both ints go under the keys "vchcode" and "id", in that order in both arrays.
        /// </summary>
        public void GetDataSource(int vchcode, int id, WebServiceSucceedEventHandler<
            IList> onSuccess)
        {
            this.Invoke<IList>("GetDataSource", new HashObject(new string[] { 
                "vchcode", "id" }, 
                new object[] { vchcode, id }), onSuccess, null);
        }

        public IList GetDataSource(int vchcode, int id)
        {
            return this.Invoke<IList>("GetDataSource", new HashObject(new string[] { 
                "vchcode", "id" }, 
                new object[] { vchcode, id }));
        }

        /// <summary>
        /// para is forwarded whole and the proxy never looks inside it, so the keys it must hold
        /// are decided by the remote method.
        /// </summary>
        public void DataOperate(IHashObject para, WebServiceSucceedEventHandler<
            bool> onSuccess)
        {
            this.Invoke<bool>("DataOperate", new HashObject(new string[] { 
                "para" }, 
                new object[] { para }), onSuccess, null);
        }

        public bool DataOperate(IHashObject para)
        {
            return this.Invoke<bool>("DataOperate", new HashObject(new string[] { 
                "para" }, 
                new object[] { para }));
        }

        public void GetVchCode(WebServiceSucceedEventHandler<
            int> onSuccess)
        {
            this.Invoke<int>("GetVchCode", new HashObject() { }, onSuccess, null);
        }

        public int GetVchCode()
        {
            return this.Invoke<int>("GetVchCode", new HashObject() { });
        }

        /// <summary>
        /// hs is wrapped as one value under the key "hs", and the IList result goes to onSuccess.
        /// </summary>
        public void GetTimingCall(IHashObject hs, WebServiceSucceedEventHandler<
            IList> onSuccess)
        {
            this.Invoke<IList>("GetTimingCall", new HashObject(new string[] { 
                "hs" }, 
                new object[] { hs }), onSuccess, null);
        }

        public IList GetTimingCall(IHashObject hs)
        {
            return this.Invoke<IList>("GetTimingCall", new HashObject(new string[] { 
                "hs" }, 
                new object[] { hs }));
        }

    }
}
