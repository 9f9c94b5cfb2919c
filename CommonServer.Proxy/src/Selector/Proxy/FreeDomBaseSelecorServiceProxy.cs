/*
 * Calls FreeDomBaseSelecorService with three operations. GetFreeDomSelect sends vchtype, DataArea
 * and fieldName, GetCustomSelect sends vchtype and datatype, and GetSelecorResult sends a
 * caller-built param object and yields a string. GetCustomSelect has only a callback form; the
 * other two also have forms that return their result.
 */
namespace CommonServer.Selector.Proxy
{

    using System;
    using Carpa.Net;
    using Carpa.Collections;

    public class FreeDomBaseSelecorServiceProxy : PageServiceProxy
    {
        public FreeDomBaseSelecorServiceProxy() : base("CommonServer/CommonServer.Selector.FreeDomBaseSelecorService.ajax"){}
		/// <summary>
		/// The second key is "DataArea" with a capital D, unlike "dataArea" in
		/// SelectBillCommonServiceProxy, and each key is sent exactly as written.
		/// </summary>
		public void GetFreeDomSelect( Int32 vchtype,  Int32 DataArea,  String fieldName,  WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            this.Invoke<IHashObject>("GetFreeDomSelect", new HashObject(new string[3]{"vchtype","DataArea","fieldName"},new object[3]{vchtype,DataArea,fieldName}), onSuccess);
        }
        
		public IHashObject GetFreeDomSelect( Int32 vchtype,  Int32 DataArea,  String fieldName)
        {
            return this.Invoke<IHashObject>("GetFreeDomSelect", new HashObject(new string[3]{"vchtype","DataArea","fieldName"},new object[3]{vchtype,DataArea,fieldName}));
        }
     
		/// <summary>
		/// The only call in this class without a returning overload, so its IHashObject arrives
		/// solely through onSuccess.
		/// </summary>
		public void GetCustomSelect( Int32 vchtype,  Int32 datatype,  WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            this.Invoke<IHashObject>("GetCustomSelect", new HashObject(new string[2]{"vchtype","datatype"},new object[2]{vchtype,datatype}), onSuccess);
        }
        
		/// <summary>
		/// The caller fills param; the proxy wraps it under the key "param" and expects a String
		/// back.
		/// </summary>
		public void GetSelecorResult( IHashObject param,  WebServiceSucceedEventHandler<String> onSuccess)
        {
            this.Invoke<String>("GetSelecorResult", new HashObject(new string[1]{"param"},new object[1]{param}), onSuccess);
        }
        
		public String GetSelecorResult( IHashObject param)
        {
            return this.Invoke<String>("GetSelecorResult", new HashObject(new string[1]{"param"},new object[1]{param}));
        }
     
    }
}
