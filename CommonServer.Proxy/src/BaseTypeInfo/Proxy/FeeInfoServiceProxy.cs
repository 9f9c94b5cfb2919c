/*
 * Forwards three calls to the FeeInfoService endpoint named in the constructor. Each call wraps
 * its single argument in a HashObject keyed by the parameter name, then hands the result type and
 * success handler to the inherited Invoke. Only callback forms exist here, so results come back
 * through onSuccess, never as a return value.
 */
namespace CommonServer.BaseTypeInfo.Proxy
{

    using System;
    using Carpa.Net;
    using Carpa.Collections;
    using System.Collections;
    public class FeeInfoServiceProxy : PageServiceProxy
    {
        public FeeInfoServiceProxy() : base("CommonServer/CommonServer.BaseTypeInfo.FeeInfoService.ajax"){}
		public void AddOrModify( IHashObject param,  WebServiceSucceedEventHandler<Boolean> onSuccess)
        {
            this.Invoke<Boolean>("AddOrModify", new HashObject(new string[1]{"param"},new object[1]{param}), onSuccess);
        }
        
		public void BindDDL( String tablename,  WebServiceSucceedEventHandler<IList> onSuccess)
        {
            this.Invoke<IList>("BindDDL", new HashObject(new string[1]{"tablename"},new object[1]{tablename}), onSuccess);
        }
        
		public void GetVchName( Int32 vchtype,  WebServiceSucceedEventHandler<String> onSuccess)
        {
            this.Invoke<String>("GetVchName", new HashObject(new string[1]{"vchtype"},new object[1]{vchtype}), onSuccess);
        }
     
    }
}
