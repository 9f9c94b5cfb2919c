/*
 * Proxy for group settings of a stock distribution query, giving each remote operation both a
 * callback overload and a blocking overload. GetGroups and SetGroup send the same five values
 * under the same keys. GetAllGroupConfig reads the whole configuration, and SaveAllGroupConfig
 * writes it back as one xml string. ExistPtype checks a single typeId. The class adds no fields of
 * its own, so the calls do not depend on one another here.
 */
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.StockManage.Report.Proxy
{
    public class StockDistributingMyQueryServiceProxy : PageServiceProxy
    {
        public StockDistributingMyQueryServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.StockDistributingMyQueryService.ajax") { }

        public void GetGroups( string cmode, string lmode, string fullname, string typeid, int groupid, WebServiceSucceedEventHandler<System.Collections.IList> onSuccess )
        {
            // groupid is an int and is boxed into the values array; the other four keys carry
            // strings, each at the same index as its key.
            base.Invoke<System.Collections.IList>("GetGroups", new HashObject( new string[]{ "cmode","lmode","fullname","typeid","groupid" },new object[]{ cmode,lmode,fullname,typeid,groupid } ), onSuccess, null);
        }

        /// <summary>
        /// Blocking twin of the overload above that builds an identical HashObject, so a change to
        /// a key must be made in both.
        /// </summary>
        public System.Collections.IList GetGroups( string cmode, string lmode, string fullname, string typeid, int groupid )
        {
            return base.Invoke<System.Collections.IList>("GetGroups", new HashObject( new string[]{ "cmode","lmode","fullname","typeid","groupid" },new object[]{ cmode,lmode,fullname,typeid,groupid } ));
        }

        /// <summary>
        /// Shares its whole argument list and keys with GetGroups but expects an int result instead
        /// of a list.
        /// </summary>
        public void SetGroup( string cmode, string lmode, string fullname, string typeid, int groupid, WebServiceSucceedEventHandler<int> onSuccess )
        {
            base.Invoke<int>("SetGroup", new HashObject( new string[]{ "cmode","lmode","fullname","typeid","groupid" },new object[]{ cmode,lmode,fullname,typeid,groupid } ), onSuccess, null);
        }

        /// <summary>
        /// Blocking form that returns the int from Invoke directly.
        /// </summary>
        public int SetGroup( string cmode, string lmode, string fullname, string typeid, int groupid )
        {
            return base.Invoke<int>("SetGroup", new HashObject( new string[]{ "cmode","lmode","fullname","typeid","groupid" },new object[]{ cmode,lmode,fullname,typeid,groupid } ));
        }

        public void GetAllGroupConfig( WebServiceSucceedEventHandler<System.Collections.IList> onSuccess )
        {
            // Takes no arguments, so an empty HashObject is sent.
            base.Invoke<System.Collections.IList>("GetAllGroupConfig", new HashObject(), onSuccess, null);
        }

        public System.Collections.IList GetAllGroupConfig(  )
        {
            return base.Invoke<System.Collections.IList>("GetAllGroupConfig", new HashObject());
        }

        /// <summary>
        /// Uses the non-generic Invoke and WebServiceSucceedEventHandler, so no typed result is
        /// requested.
        /// </summary>
        public void SaveAllGroupConfig( string saveDataXml, WebServiceSucceedEventHandler onSuccess )
        {
            base.Invoke("SaveAllGroupConfig", new HashObject( new string[]{ "saveDataXml" },new object[]{ saveDataXml } ), onSuccess, null);
        }

        /// <summary>
        /// Blocking form with no return value; it returns once the non-generic Invoke returns.
        /// </summary>
        public void SaveAllGroupConfig( string saveDataXml )
        {
            base.Invoke("SaveAllGroupConfig", new HashObject( new string[]{ "saveDataXml" },new object[]{ saveDataXml } ));
        }

        public void ExistPtype( string typeId, WebServiceSucceedEventHandler<bool> onSuccess )
        {
            // The key is spelled "typeId" with a capital I, unlike the lowercase "typeid" used by
            // GetGroups and SetGroup, so keep that casing when editing.
            base.Invoke<bool>("ExistPtype", new HashObject( new string[]{ "typeId" },new object[]{ typeId } ), onSuccess, null);
        }

        public bool ExistPtype( string typeId )
        {
            return base.Invoke<bool>("ExistPtype", new HashObject( new string[]{ "typeId" },new object[]{ typeId } ));
        }
    }
}
