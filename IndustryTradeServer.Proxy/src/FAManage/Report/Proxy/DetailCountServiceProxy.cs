/*
 * Client proxy for the DetailCountService ajax endpoint, exposing seven server calls that each
 * come in two overloads: one hands the typed result to a WebServiceSucceedEventHandler callback,
 * and the other returns it directly. Every overload builds a HashObject from a string array of
 * keys and a matching list of values in the same order. When a parameter is added or renamed, the
 * key array and the value list must stay aligned. The class declares no fields of its own.
 */
using System.Collections;
using Carpa.Collections;
using Carpa.Net;
using IndustryTradeServer.FAManage.Common.Proxy;

namespace IndustryTradeServer.FAManage.Report.Proxy
{
    public class DetailCountServiceProxy : FAManageServiceProxy
    {
        public DetailCountServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.DetailCountService.ajax")
        { }

        /// <summary>
        /// Sends the query table under the key queryParam and receives a list, which is delivered
        /// to onSuccess.
        /// </summary>
        public void GetSubjectDiary ( IHashObject queryParam, WebServiceSucceedEventHandler<IList> onSuccess )
        {
           this.Invoke<IList>("GetSubjectDiary", new HashObject(new string[]{"queryParam"}, queryParam), onSuccess );
        }

        public IList GetSubjectDiary ( IHashObject queryParam )
        {
           return this.Invoke<IList>("GetSubjectDiary", new HashObject(new string[]{"queryParam"}, queryParam) );
        }

        public void P_CW_GetCurrentTotal ( IHashObject param, WebServiceSucceedEventHandler<IHashObject> onSuccess )
        {
           this.Invoke<IHashObject>("P_CW_GetCurrentTotal", new HashObject(new string[]{"param"}, param), onSuccess );
        }

        public IHashObject P_CW_GetCurrentTotal ( IHashObject param )
        {
           return this.Invoke<IHashObject>("P_CW_GetCurrentTotal", new HashObject(new string[]{"param"}, param) );
        }

        /// <summary>
        /// The two values travel under the keys sDate and param. sDate is passed as a string, so
        /// the proxy does no date formatting of its own.
        /// </summary>
        public void P_CW_GetCurrDateOccur ( string sDate, IHashObject param, WebServiceSucceedEventHandler<IHashObject> onSuccess )
        {
           this.Invoke<IHashObject>("P_CW_GetCurrDateOccur", new HashObject(new string[]{"sDate", "param"}, sDate, param), onSuccess );
        }

        public IHashObject P_CW_GetCurrDateOccur ( string sDate, IHashObject param )
        {
           return this.Invoke<IHashObject>("P_CW_GetCurrDateOccur", new HashObject(new string[]{"sDate", "param"}, sDate, param) );
        }

        /// <summary>
        /// Uses the same key, queryParam, as GetSubjectDiary; only the method name string differs
        /// between the two requests.
        /// </summary>
        public void GetDataSource ( IHashObject queryParam, WebServiceSucceedEventHandler<IList> onSuccess )
        {
           this.Invoke<IList>("GetDataSource", new HashObject(new string[]{"queryParam"}, queryParam), onSuccess );
        }

        public IList GetDataSource ( IHashObject queryParam )
        {
           return this.Invoke<IList>("GetDataSource", new HashObject(new string[]{"queryParam"}, queryParam) );
        }

        public void GetLastDateTime ( string strDate, WebServiceSucceedEventHandler<string> onSuccess )
        {
           this.Invoke<string>("GetLastDateTime", new HashObject(new string[]{"strDate"}, strDate), onSuccess );
        }

        public string GetLastDateTime ( string strDate )
        {
           return this.Invoke<string>("GetLastDateTime", new HashObject(new string[]{"strDate"}, strDate) );
        }

        /// <summary>
        /// Sends atypeID and receives a string. The method-name string is what selects the server
        /// operation, so it must be kept exactly as written.
        /// </summary>
        public void GetAtypeDirction ( string atypeID, WebServiceSucceedEventHandler<string> onSuccess )
        {
           this.Invoke<string>("GetAtypeDirction", new HashObject(new string[]{"atypeID"}, atypeID), onSuccess );
        }

        public string GetAtypeDirction ( string atypeID )
        {
           return this.Invoke<string>("GetAtypeDirction", new HashObject(new string[]{"atypeID"}, atypeID) );
        }

        public void GetAtypeInfoByID ( string atypeID, WebServiceSucceedEventHandler<IHashObject> onSuccess )
        {
           this.Invoke<IHashObject>("GetAtypeInfoByID", new HashObject(new string[]{"atypeID"}, atypeID), onSuccess );
        }

        public IHashObject GetAtypeInfoByID ( string atypeID )
        {
           return this.Invoke<IHashObject>("GetAtypeInfoByID", new HashObject(new string[]{"atypeID"}, atypeID) );
        }

        /// <summary>
        /// Both arguments go into one table in the order AtypeId, ASepator, matching the order of
        /// the key array.
        /// </summary>
        public void GetAtypeFullPath ( string AtypeId, string ASepator, WebServiceSucceedEventHandler<string> onSuccess )
        {
           this.Invoke<string>("GetAtypeFullPath", new HashObject(new string[]{"AtypeId", "ASepator"}, AtypeId, ASepator), onSuccess );
        }

        public string GetAtypeFullPath ( string AtypeId, string ASepator )
        {
           return this.Invoke<string>("GetAtypeFullPath", new HashObject(new string[]{"AtypeId", "ASepator"}, AtypeId, ASepator) );
        }
    }
}
