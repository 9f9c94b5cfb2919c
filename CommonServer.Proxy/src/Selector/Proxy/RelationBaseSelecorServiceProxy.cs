/*
 * Calls RelationBaseSelecorService with GetRelationData, which has only a callback form. It sends
 * vchtype, sourcedatatype and typeid under keys of the same names, and the IList reaches the
 * caller only through onSuccess.
 */
namespace CommonServer.Selector.Proxy
{

    using System;
    using Carpa.Net;
    using Carpa.Collections;
    using System.Collections;

    public class RelationBaseSelecorServiceProxy : PageServiceProxy
    {
        public RelationBaseSelecorServiceProxy() : base("CommonServer/CommonServer.Selector.RelationBaseSelecorService.ajax"){}
		public void GetRelationData( Int32 vchtype,  Int32 sourcedatatype,  String typeid,  WebServiceSucceedEventHandler<IList> onSuccess)
        {
            this.Invoke<IList>("GetRelationData", new HashObject(new string[3]{"vchtype","sourcedatatype","typeid"},new object[3]{vchtype,sourcedatatype,typeid}), onSuccess);
        }
    }
}
