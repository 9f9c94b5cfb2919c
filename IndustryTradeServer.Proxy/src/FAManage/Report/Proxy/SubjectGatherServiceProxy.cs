/*
 * Client proxy for SubjectGatherService built on FAManageServiceProxy. Each server operation has a
 * callback overload and a blocking overload that build identical HashObject arguments. Operations
 * without inputs, such as GetCurrentYearDateEnds and HasDetailRight, send an empty HashObject.
 * GetDataSource returns a list, and the other value-returning calls return hash tables.
 */
using System.Collections;
using Carpa.Collections;
using Carpa.Net;
using IndustryTradeServer.FAManage.Common.Proxy;

namespace IndustryTradeServer.FAManage.Report.Proxy
{
    public class SubjectGatherServiceProxy : FAManageServiceProxy
    {
        public SubjectGatherServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.SubjectGatherService.ajax")
        { }

        public void GetDataSource ( IHashObject param, WebServiceSucceedEventHandler<IList> onSuccess )
        {
           this.Invoke<IList>("GetDataSource", new HashObject(new string[]{"param"}, param), onSuccess );
        }

        public IList GetDataSource ( IHashObject param )
        {
           return this.Invoke<IList>("GetDataSource", new HashObject(new string[]{"param"}, param) );
        }

        public void GetCurrentYearDateEnds ( WebServiceSucceedEventHandler<IHashObject> onSuccess )
        {
           this.Invoke<IHashObject>("GetCurrentYearDateEnds", new HashObject(), onSuccess );
        }

        public IHashObject GetCurrentYearDateEnds (  )
        {
           return this.Invoke<IHashObject>("GetCurrentYearDateEnds", new HashObject() );
        }

        public void GetPeriodDateEnds ( int nPeriod, WebServiceSucceedEventHandler<IHashObject> onSuccess )
        {
           // nPeriod is sent as an int under the key nPeriod; the proxy passes it through without
           // a range check.
           this.Invoke<IHashObject>("GetPeriodDateEnds", new HashObject(new string[]{"nPeriod"}, nPeriod), onSuccess );
        }

        public IHashObject GetPeriodDateEnds ( int nPeriod )
        {
           return this.Invoke<IHashObject>("GetPeriodDateEnds", new HashObject(new string[]{"nPeriod"}, nPeriod) );
        }

        public void GetAtypeByUserCode ( string usercode, WebServiceSucceedEventHandler<IHashObject> onSuccess )
        {
           this.Invoke<IHashObject>("GetAtypeByUserCode", new HashObject(new string[]{"usercode"}, usercode), onSuccess );
        }

        public IHashObject GetAtypeByUserCode ( string usercode )
        {
           return this.Invoke<IHashObject>("GetAtypeByUserCode", new HashObject(new string[]{"usercode"}, usercode) );
        }

        /// <summary>
        /// Takes the non-generic WebServiceSucceedEventHandler, unlike the other callback overloads
        /// here.
        /// </summary>
        public void HasDetailRight ( WebServiceSucceedEventHandler onSuccess )
        {
           this.Invoke("HasDetailRight", new HashObject(), onSuccess );
        }

        /// <summary>
        /// Calls the same server method as the callback form but declares no return value.
        /// </summary>
        public void HasDetailRight (  )
        {
           this.Invoke("HasDetailRight", new HashObject() );
        }

        /// <summary>
        /// The key here is queryParams, plural, unlike the param and queryParam keys used
        /// elsewhere, and the reply is a hash table rather than a list.
        /// </summary>
        public void SubjectGatherData ( IHashObject queryParams, WebServiceSucceedEventHandler<IHashObject> onSuccess )
        {
           this.Invoke<IHashObject>("SubjectGatherData", new HashObject(new string[]{"queryParams"}, queryParams), onSuccess );
        }

        public IHashObject SubjectGatherData ( IHashObject queryParams )
        {
           return this.Invoke<IHashObject>("SubjectGatherData", new HashObject(new string[]{"queryParams"}, queryParams) );
        }
    }
}
