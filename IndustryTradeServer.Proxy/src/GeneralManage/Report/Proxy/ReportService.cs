/*
 * Three proxies share this file, each in its own namespace and each bound to one service path.
 * BankDuiZhangCondServiceProxy offers period and date lookups. LockRPServiceProxy has a single
 * LockRP call. TallyBookServiceProxy loads rows and sets a sort flag. All three build a HashObject
 * of named arguments and call the inherited Invoke. Four callback calls pass an extra null after
 * onSuccess, while the others end at onSuccess.
 */
using System.Collections.Generic;

using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.GeneralManage.Report.Proxy
{
    /// <summary>
    /// Mixes callback-only calls, GetPeriodDates and GetRPBalance, with operations that also have a
    /// returning form.
    /// </summary>
    public class BankDuiZhangCondServiceProxy : PageServiceProxy
    {
        public BankDuiZhangCondServiceProxy() :
            base("IndustryTradeServer/IndustryTradeServer.GeneralManage.Report.BankDuiZhangCondService.ajax")
        { }
        //通过月份返回当前月的年、月、日期
        public void GetPeriodDates(int period, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // period is sent as an int under "period". Unlike GetInfo, this call passes a trailing
            // null to Invoke after the handler.
            this.Invoke<IHashObject>("GetPeriodDates", new HashObject(new string[] { "period" }, new object[] { period }), onSuccess, null);
        }

        public void GetInfo(WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // No arguments, so an empty HashObject is sent and the IHashObject reply goes to
            // onSuccess.
            this.Invoke<IHashObject>("GetInfo", new HashObject(), onSuccess);
        }

        public IHashObject GetInfo()
        {
            return this.Invoke<IHashObject>("GetInfo", new HashObject());
        }
        /// <summary>
        /// 根据传入参数获取银行科目余额
        /// </summary>
        /// <param name="param">atypeId：科目id,period会计期间,startDate:起始日期,endDate：结束日期</param>
        /// <param name="onSuccess"></param>
        public void GetRPBalance(IHashObject param, WebServiceSucceedEventHandler<double> onSuccess)
        {
            // The keys listed above live inside param, which travels as one value. The reply is a
            // double, so amounts compared for equality can differ by floating-point rounding.
            this.Invoke<double>("GetRPBalance", new HashObject(new string[] { "param" }, new object[] { param }), onSuccess, null);
        }
        /// <summary>
        /// 通过日期获取对应会计期间
        /// </summary>
        /// <param name="date">日期</param>
        /// <param name="onSuccess">结果函数</param>
        public void GetDateToPeriod(string date, WebServiceSucceedEventHandler<int> onSuccess)
        {
            // date is sent as a string without parsing here, so the caller decides its format; the
            // int reply goes to onSuccess.
            this.Invoke<int>("GetDateToPeriod", new HashObject(new string[] { "date" }, new object[] { date }), onSuccess);
        }

        public int GetDateToPeriod(string date)
        {
            return this.Invoke<int>("GetDateToPeriod", new HashObject(new string[] { "date" }, new object[] { date }));
        }
        /// <summary>
        /// 获取当前登陆时的登陆日期（着眼于session）
        /// </summary>
        /// <param name="onSuccess">结果函数</param>
        public void GetCurrentLogOnDate(WebServiceSucceedEventHandler<string> onSuccess)
        {
            // An empty HashObject is sent; the string reply carries the date as text, not as a
            // DateTime.
            this.Invoke<string>("GetCurrentLogOnDate", new HashObject(), onSuccess);
        }

        public string GetCurrentLogOnDate()
        {
            return this.Invoke<string>("GetCurrentLogOnDate", new HashObject());
        }
    }
}

namespace IndustryTradeServer.GeneralManage.BusinessManage.Proxy 
{
    /// <summary>
    /// Holds one call, LockRP, which sends an empty HashObject and has only a callback form with
    /// the non-generic handler.
    /// </summary>
    public class LockRPServiceProxy : PageServiceProxy
    {
        public LockRPServiceProxy() :
            base("IndustryTradeServer/IndustryTradeServer.GeneralManage.BusinessManage.LockRPService.ajax")
        { }

        public void LockRP(WebServiceSucceedEventHandler onSuccess)
        {
            this.Invoke("LockRP", new HashObject(), onSuccess);
        }
    }
}


namespace IndustryTradeServer.FAManage.Report.Proxy
{
    /// <summary>
    /// Unlike the other two proxies in this file, this one derives from FAManageServiceProxy. Each
    /// of its two operations has a callback form and a form without a handler.
    /// </summary>
    public class TallyBookServiceProxy : IndustryTradeServer.FAManage.Common.Proxy.FAManageServiceProxy
    {
        public TallyBookServiceProxy() :
            base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.TallyBookService.ajax")
        { }

        public void LoadTallyBook(IHashObject param, WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
        {
            // Sends the whole param under one key and gets the rows as an untyped IList, passing a
            // trailing null after onSuccess.
            this.Invoke<System.Collections.IList>("LoadTallyBook", new HashObject(new string[] { "param" }, new object[] { param }), onSuccess, null);
        }

        public System.Collections.IList LoadTallyBook(IHashObject param)
        {
            return this.Invoke<System.Collections.IList>("LoadTallyBook", new HashObject(new string[] { "param" }, new object[] { param }));
        }

        /// <summary>
        /// The flag travels under the key "isSortVoucherType". Neither form returns a value, and
        /// this form passes a trailing null like LoadTallyBook.
        /// </summary>
        public void SetSortVoucherType(bool isSortVoucherType, WebServiceSucceedEventHandler onSuccess)
        {
            this.Invoke("SetSortVoucherType", new HashObject(new string[] { "isSortVoucherType" }, new object[] { isSortVoucherType }), onSuccess, null);
        }

        public void SetSortVoucherType(bool isSortVoucherType)
        {
            this.Invoke("SetSortVoucherType", new HashObject(new string[] { "isSortVoucherType" }, new object[] { isSortVoucherType }));
        }
    }
}
