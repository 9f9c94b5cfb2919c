/*
 * Proxy built on AccountQueryBaseServiceProxy that exposes four remote operations of the detail
 * count query service, each in a callback form and a returning form. Every call packs its
 * arguments into a HashObject whose key strings repeat the parameter names. The key strings, not
 * the C# parameter names, are what Invoke receives, so renaming a parameter changes nothing sent,
 * while editing a key string changes the request.
 */
namespace IndustryTradeServer.FAManage.Report.Proxy
{
    using System.Collections;
    using Carpa.Collections;
    using Carpa.Net;
    using IndustryTradeServer.FAManage.Common.Proxy;
    
    public class DetailCountQueryServiceProxy : AccountQueryBaseServiceProxy
    {
        public DetailCountQueryServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.DetailCountQueryService.ajax")
        {
        }
        
        public void GetOneAtype(string as_FiltStr, bool ab_Class, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // The key array and the value array pair up by position, so as_FiltStr stays first and
            // ab_Class second in both arrays.
            Invoke<IList>("GetOneAtype", new HashObject(new string[] { "as_FiltStr", "ab_Class" }, new object[] { as_FiltStr, ab_Class }), onSuccess);
        }
        
        public IList GetOneAtype(string as_FiltStr, bool ab_Class)
        {
            return Invoke<IList>("GetOneAtype", new HashObject(new string[] { "as_FiltStr", "ab_Class" }, new object[] { as_FiltStr, ab_Class }));
        }
        
        public void GetFirstAtype(IHashObject param, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            Invoke<IList>("GetFirstAtype", new HashObject(new string[] { "param" }, new object[] { param }), onSuccess);
        }
        
        public IList GetFirstAtype(IHashObject param)
        {
            return Invoke<IList>("GetFirstAtype", new HashObject(new string[] { "param" }, new object[] { param }));
        }
        
        /// <summary>
        /// Unlike the list-returning calls, this operation yields a single IHashObject, and the
        /// begin and end ids travel under separate keys.
        /// </summary>
        public void GetAtypeSortId(string atypeBeginId, string atypeEndId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            Invoke<IHashObject>("GetAtypeSortId", new HashObject(new string[] { "atypeBeginId", "atypeEndId" }, new object[] { atypeBeginId, atypeEndId }), onSuccess);
        }
        
        public IHashObject GetAtypeSortId(string atypeBeginId, string atypeEndId)
        {
            return Invoke<IHashObject>("GetAtypeSortId", new HashObject(new string[] { "atypeBeginId", "atypeEndId" }, new object[] { atypeBeginId, atypeEndId }));
        }
        
        /// <summary>
        /// The operation name keeps its lowercase first letter as written, and both overloads send
        /// that same string.
        /// </summary>
        public void getCurrencyId(string CurrencyName, WebServiceSucceedEventHandler<int> onSuccess)
        {
            Invoke<int>("getCurrencyId", new HashObject(new string[] { "CurrencyName" }, new object[] { CurrencyName }), onSuccess);
        }
        
        /// <summary>
        /// The result comes back through Invoke&lt;int&gt; already typed as int.
        /// </summary>
        public int getCurrencyId(string CurrencyName)
        {
            return Invoke<int>("getCurrencyId", new HashObject(new string[] { "CurrencyName" }, new object[] { CurrencyName }));
        }
    }
}
