/*
 * Adds a single SType call to what SummaryInfoServiceProxy inherits from
 * BaseSimpleTypeInfoServiceProxy. The six strings are sent together in one HashObject under keys
 * that match their names, and the bool result reaches the caller only through onSuccess.
 */
using Carpa;
using Carpa.Collections;
using Carpa.Net;
using CommonServer.BaseTypeInfo.Proxy;

namespace CommonServer.BaseTypeInfo.Proxy
{
    public class SummaryInfoServiceProxy : BaseSimpleTypeInfoServiceProxy
    {
        public SummaryInfoServiceProxy()
            : base("CommonServer/CommonServer.BaseTypeInfo.SummaryInfoService.ajax")
	{
	}

        public void SType(string typeid, string parid, string szAbstract, string namepy, string usercode, string cMode, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            this.Invoke<bool>("SType", new HashObject(new string[] { "typeid", "parid", "szAbstract", "namepy", "usercode", "cMode" }, new object[] { typeid, parid, szAbstract, namepy, usercode, cMode }), onSuccess, null);
        }
    }
}
