/*
 * Client proxy for the BillBuyService path, built on the bill base proxy. Most requests come as a
 * pair of overloads that build the same HashObject of keyed arguments. One form hands a
 * WebServiceSucceedEventHandler to the inherited Invoke and returns nothing, and the other returns
 * Invoke's typed result. The key strings, not the C# parameter names, are what Invoke receives, so
 * spellings such as sourcevchvode and billData must be kept exactly as written. CheckBeforeInvoice
 * passes no result type, so even its callback form carries no value.
 */
using System;
using System.Collections.Generic;
using Carpa.Net;
using Carpa.Collections;
using System.Collections;
using CommonServer.Bills.Proxy;


namespace IndustryTradeServer.BuyManage.Bills.Proxy
{
    public class BillBuyServiceProxy : BillParentServiceProxy
    {
        public BillBuyServiceProxy() : base ("IndustryTradeServer/IndustryTradeServer.BuyManage.Bills.BillBuyService.ajax") {}
        
        /// <summary>
        /// The four ints are boxed into the values array in the same order as the four names, and
        /// the IHashObject that Invoke yields goes to onSuccess.
        /// </summary>
        public void LoadBuildData(int sourcevchvode, int sourcevchtype, int dvchtype, int cMode, WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            Invoke<Carpa.Collections.IHashObject>("LoadBuildData", new Carpa.Collections.HashObject(new String[] {"sourcevchvode", "sourcevchtype", "dvchtype", "cMode" }, new object[] { sourcevchvode, sourcevchtype, dvchtype, cMode }), onSuccess);
        }

        public Carpa.Collections.IHashObject LoadBuildData(int sourcevchvode, int sourcevchtype, int dvchtype, int cMode)
        {
            return Invoke<Carpa.Collections.IHashObject>("LoadBuildData", new Carpa.Collections.HashObject(new String[] {"sourcevchvode", "sourcevchtype", "dvchtype", "cMode" }, new object[] { sourcevchvode, sourcevchtype, dvchtype, cMode }));
        }
        
        /// <summary>
        /// Takes the bill date and code lists as strings, unlike LoadBuildData's ints, and has no
        /// returning overload, so the result is only available through the callback.
        /// </summary>
        public void LoadOtherBillData(string billDate, string vchcodes, string dlyorders, WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            Invoke<Carpa.Collections.IHashObject>("LoadOtherBillData", new Carpa.Collections.HashObject(new String[] {"billDate", "vchcodes", "dlyorders" }, new object[] { billDate, vchcodes, dlyorders }), onSuccess);
        }

        /// <summary>
        /// dlyfilter is boxed into the values array alongside the three strings, so the request
        /// carries four entries in the order of the names array.
        /// </summary>
        public void LoadBillQMCheckData(string billDate, string vchcodes, string dlyorders, bool dlyfilter, WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
        {
            Invoke<Carpa.Collections.IHashObject>("LoadBillQMCheckData", new Carpa.Collections.HashObject(new String[] {"billDate", "vchcodes", "dlyorders", "dlyfilter" }, new object[] { billDate, vchcodes, dlyorders, dlyfilter }), onSuccess);
        }

        public Carpa.Collections.IHashObject LoadBillQMCheckData(string billDate, string vchcodes, string dlyorders, bool dlyfilter)
        {
            return Invoke<Carpa.Collections.IHashObject>("LoadBillQMCheckData", new Carpa.Collections.HashObject(new String[] {"billDate", "vchcodes", "dlyorders", "dlyfilter" }, new object[] { billDate, vchcodes, dlyorders, dlyfilter }));
        }

        /// <summary>
        /// AQty is a double and goes in boxed. The six names and six values must stay the same
        /// length and in matching order, or keys and values fall out of step.
        /// </summary>
        public void GetTemplateList(int vchtype, string billData, string ktypeId, double AQty, int tempId, string btypeId, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            Invoke<IList>("GetTemplateList", new Carpa.Collections.HashObject(new String[] {"vchtype", "billData", "ktypeId", "AQty", "tempId", "btypeId" }, new object[] { vchtype, billData, ktypeId, AQty, tempId, btypeId }), onSuccess);
        }

        public IList GetTemplateList(int vchtype, string billData, string ktypeId, double AQty, int tempId, string btypeId)
        {
            return Invoke<IList>("GetTemplateList", new Carpa.Collections.HashObject(new String[] {"vchtype", "billData", "ktypeId", "AQty", "tempId", "btypeId" }, new object[] { vchtype, billData, ktypeId, AQty, tempId, btypeId }));
        }

        /// <summary>
        /// Uses the same method name and keys as BillBuyFeeListServiceProxy.GetBtypeGatheringDate,
        /// but the request goes to this class's own service path.
        /// </summary>
        public void GetBtypeGatheringDate(string btypeId, string billdate, WebServiceSucceedEventHandler<string> onSuccess)
        {
            Invoke<string>("GetBtypeGatheringDate", new Carpa.Collections.HashObject(new String[] {"btypeId", "billdate" }, new object[] { btypeId, billdate }), onSuccess);
        }

        public string GetBtypeGatheringDate(string btypeId, string billdate)
        {
            return Invoke<string>("GetBtypeGatheringDate", new Carpa.Collections.HashObject(new String[] {"btypeId", "billdate" }, new object[] { btypeId, billdate }));
        }

        /// <summary>
        /// The call takes no arguments, so an empty HashObject is sent, and the bool result reaches
        /// onSuccess.
        /// </summary>
        public void CompareVchFormat(WebServiceSucceedEventHandler<bool> onSuccess)
        {
            Invoke<bool>("CompareVchFormat", new Carpa.Collections.HashObject(), onSuccess);
        }

        public bool CompareVchFormat()
        {
            return Invoke<bool>("CompareVchFormat", new Carpa.Collections.HashObject());
        }

        /// <summary>
        /// Uses the non-generic Invoke, so the callback receives no typed result, only notice of
        /// completion.
        /// </summary>
        public void CheckBeforeInvoice(int vchtype, int vchcode, int mode, WebServiceSucceedEventHandler onSuccess)
        {
            Invoke("CheckBeforeInvoice", new Carpa.Collections.HashObject(new String[] {"vchtype", "vchcode", "mode" }, new object[] { vchtype, vchcode, mode }), onSuccess);
        }

        /// <summary>
        /// With no handler and a void return, this form gives the caller no result at all.
        /// </summary>
        public void CheckBeforeInvoice(int vchtype, int vchcode, int mode)
        {
            Invoke("CheckBeforeInvoice", new Carpa.Collections.HashObject(new String[] {"vchtype", "vchcode", "mode" }, new object[] { vchtype, vchcode, mode }));
        }
        
    }
}
