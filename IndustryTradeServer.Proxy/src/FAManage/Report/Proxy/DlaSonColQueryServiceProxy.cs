/*
 * Extends AccountQueryBaseServiceProxy with two calls to the DlaSonColQueryService endpoint.
 * GetSonColAtype sends a parameter table and gets a table back, and getCurrencyId sends a currency
 * name and gets an int. Each call has a callback overload and a blocking overload.
 */
using Carpa.Collections;
using Carpa.Net;
using IndustryTradeServer.FAManage.Common.Proxy;

namespace IndustryTradeServer.FAManage.Report.Proxy
{
    public class DlaSonColQueryServiceProxy : AccountQueryBaseServiceProxy
    {
        public DlaSonColQueryServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.DlaSonColQueryService.ajax")
        { }

        public void GetSonColAtype ( IHashObject param, WebServiceSucceedEventHandler<IHashObject> onSuccess )
        {
           this.Invoke<IHashObject>("GetSonColAtype", new HashObject(new string[]{"param"}, param), onSuccess );
        }

        public IHashObject GetSonColAtype ( IHashObject param )
        {
           return this.Invoke<IHashObject>("GetSonColAtype", new HashObject(new string[]{"param"}, param) );
        }

        public void getCurrencyId ( string CurrencyName, WebServiceSucceedEventHandler<int> onSuccess )
        {
           this.Invoke<int>("getCurrencyId", new HashObject(new string[]{"CurrencyName"}, CurrencyName), onSuccess );
        }

        /// <summary>
        /// The int comes straight from the server reply; this proxy does no lookup or check of its
        /// own on CurrencyName.
        /// </summary>
        public int getCurrencyId ( string CurrencyName )
        {
           return this.Invoke<int>("getCurrencyId", new HashObject(new string[]{"CurrencyName"}, CurrencyName) );
        }
    }
}
