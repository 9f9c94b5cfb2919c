/*
 * Client proxy for the GZPersonTaxCalcService path on the page base proxy. Requests build a
 * HashObject from names and values in matching order and pass it, with a method name, to the
 * inherited Invoke. Most requests have a callback form and a returning form that send identical
 * requests. Group and rate lists come back as IList, while updates, saves and the delete yield an
 * int. The delete is available only in callback form.
 */
using System;
using System.Collections.Generic;
using Carpa.Net;
using Carpa.Collections;
using System.Collections;


namespace IndustryTradeServer.WAManage.BusinessManage.Setting.Proxy
{
    public class GZPersonTaxCalcServiceProxy : PageServiceProxy
    {
        public GZPersonTaxCalcServiceProxy() : base ("IndustryTradeServer/IndustryTradeServer.WAManage.BusinessManage.Setting.GZPersonTaxCalcService.ajax") {}

        public void GetTaxRateGroup(WebServiceSucceedEventHandler<IList> onSuccess)
        {
            Invoke<IList>("GetTaxRateGroup", new Carpa.Collections.HashObject(), onSuccess);
        }

        public IList GetTaxRateGroup()
        {
            return Invoke<IList>("GetTaxRateGroup", new Carpa.Collections.HashObject());
        }

        /// <summary>
        /// AGroupRec is the single key, and the rates for that group come back as an IList.
        /// </summary>
        public void GetTaxRateListByGroup(int AGroupRec, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            Invoke<IList>("GetTaxRateListByGroup", new Carpa.Collections.HashObject(new String[] {"AGroupRec" }, new object[] { AGroupRec }), onSuccess);
        }

        public IList GetTaxRateListByGroup(int AGroupRec)
        {
            return Invoke<IList>("GetTaxRateListByGroup", new Carpa.Collections.HashObject(new String[] {"AGroupRec" }, new object[] { AGroupRec }));
        }

        /// <summary>
        /// ATaxStart is a double and is boxed into the values array after ARec, matching the order
        /// of the names.
        /// </summary>
        public void UpdateTaxRateGroup(int ARec, double ATaxStart, WebServiceSucceedEventHandler<int> onSuccess)
        {
            Invoke<int>("UpdateTaxRateGroup", new Carpa.Collections.HashObject(new String[] {"ARec", "ATaxStart" }, new object[] { ARec, ATaxStart }), onSuccess);
        }

        public int UpdateTaxRateGroup(int ARec, double ATaxStart)
        {
            return Invoke<int>("UpdateTaxRateGroup", new Carpa.Collections.HashObject(new String[] {"ARec", "ATaxStart" }, new object[] { ARec, ATaxStart }));
        }

        /// <summary>
        /// AData is passed as the whole IList value of one key, not spread into separate entries.
        /// </summary>
        public void SaveTaxRateList(int ARec, IList AData, WebServiceSucceedEventHandler<int> onSuccess)
        {
            Invoke<int>("SaveTaxRateList", new Carpa.Collections.HashObject(new String[] {"ARec", "AData" }, new object[] { ARec, AData }), onSuccess);
        }

        public int SaveTaxRateList(int ARec, IList AData)
        {
            return Invoke<int>("SaveTaxRateList", new Carpa.Collections.HashObject(new String[] {"ARec", "AData" }, new object[] { ARec, AData }));
        }

        /// <summary>
        /// The key here is lower-case rec, unlike ARec in the update and save calls. The key string
        /// is what Invoke receives, so it must not be renamed to match.
        /// </summary>
        public void DeleteTaxGroupByRec(int rec, WebServiceSucceedEventHandler<int> onSuccess)
        {
            Invoke<int>("DeleteTaxGroupByRec", new Carpa.Collections.HashObject(new String[] {"rec" }, new object[] { rec }), onSuccess);
        }
        
    }
}
