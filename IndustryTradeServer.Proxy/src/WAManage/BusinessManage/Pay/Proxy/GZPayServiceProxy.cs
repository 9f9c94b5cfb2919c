/*
 * Client proxy for the GZPayService path on the page base proxy. Every call wraps its arguments in
 * a HashObject keyed by name and forwards it, with a method name, to the inherited Invoke. Lookups
 * that take a period int, or take no arguments, come in a callback form and a returning form built
 * from the same request. ReadPayData and SaveData exist only in callback form and deliver an
 * IHashObject to onSuccess.
 */
using System;
using Carpa.Net;
using Carpa.Collections;


namespace IndustryTradeServer.WAManage.BusinessManage.Pay.Proxy
{
    public class GZPayServiceProxy : PageServiceProxy
    {
        public GZPayServiceProxy() : base ("IndustryTradeServer/IndustryTradeServer.WAManage.BusinessManage.Pay.GZPayService.ajax") {}

        /// <summary>
        /// period is boxed as an int under a single key, and the start date comes back as a string
        /// rather than a DateTime.
        /// </summary>
        public void GetStartDt(int period, WebServiceSucceedEventHandler<string> onSuccess)
        {
            Invoke<string>("GetStartDt", new Carpa.Collections.HashObject(new String[] {"period" }, new object[] { period }), onSuccess);
        }

        public string GetStartDt(int period)
        {
            return Invoke<string>("GetStartDt", new Carpa.Collections.HashObject(new String[] {"period" }, new object[] { period }));
        }

        /// <summary>
        /// Mirrors GetStartDt with the same single period key and a string result, differing only
        /// in the method name.
        /// </summary>
        public void GetEndDt(int period, WebServiceSucceedEventHandler<string> onSuccess)
        {
            Invoke<string>("GetEndDt", new Carpa.Collections.HashObject(new String[] {"period" }, new object[] { period }), onSuccess);
        }

        public string GetEndDt(int period)
        {
            return Invoke<string>("GetEndDt", new Carpa.Collections.HashObject(new String[] {"period" }, new object[] { period }));
        }

        /// <summary>
        /// Takes no arguments, so an empty HashObject is sent, and the range arrives as one
        /// IHashObject rather than two separate dates.
        /// </summary>
        public void GetAccDateRange(WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            Invoke<Carpa.Collections.IHashObject>("GetAccDateRange", new Carpa.Collections.HashObject(), onSuccess);
        }

        public Carpa.Collections.IHashObject GetAccDateRange()
        {
            return Invoke<Carpa.Collections.IHashObject>("GetAccDateRange", new Carpa.Collections.HashObject());
        }

        /// <summary>
        /// Returns an int rather than a string, unlike the date lookups, and sends an empty
        /// request.
        /// </summary>
        public void GetMaxPeriod(WebServiceSucceedEventHandler<int> onSuccess)
        {
            Invoke<int>("GetMaxPeriod", new Carpa.Collections.HashObject(), onSuccess);
        }

        public int GetMaxPeriod()
        {
            return Invoke<int>("GetMaxPeriod", new Carpa.Collections.HashObject());
        }

        /// <summary>
        /// year, month, tagid and dtotal are boxed in the order of the names array, and dtotal
        /// travels as a double.
        /// </summary>
        public void ReadPayData(int year, int month, int tagid, double dtotal, WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            Invoke<Carpa.Collections.IHashObject>("ReadPayData", new Carpa.Collections.HashObject(new String[] {"year", "month", "tagid", "dtotal" }, new object[] { year, month, tagid, dtotal }), onSuccess);
        }

        public void GetGZVoucher(int period, WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            Invoke<Carpa.Collections.IHashObject>("GetGZVoucher", new Carpa.Collections.HashObject(new String[] {"period" }, new object[] { period }), onSuccess);
        }

        public Carpa.Collections.IHashObject GetGZVoucher(int period)
        {
            return Invoke<Carpa.Collections.IHashObject>("GetGZVoucher", new Carpa.Collections.HashObject(new String[] {"period" }, new object[] { period }));
        }

        /// <summary>
        /// The caller's IHashObject is nested whole under obj rather than merged, with tagid beside
        /// it as a second key.
        /// </summary>
        public void SaveData(Carpa.Collections.IHashObject obj, int tagid, WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            Invoke<Carpa.Collections.IHashObject>("SaveData", new Carpa.Collections.HashObject(new String[] {"obj", "tagid" }, new object[] { obj, tagid }), onSuccess);
        }
        
    }
}
