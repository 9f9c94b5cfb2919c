/*
 * Extends BaseSimpleTypeInfoServiceProxy with two calls to the GPTypeInfoService endpoint, and
 * each call sends the caller's object whole under the key "hashObject".
 */
namespace CommonServer.BaseTypeInfo.Proxy
{

    using Carpa.Net;
    using Carpa.Collections;
    public class GPTypeInfoServiceProxy : BaseSimpleTypeInfoServiceProxy
    {
        public GPTypeInfoServiceProxy() : base("CommonServer/CommonServer.BaseTypeInfo.GPTypeInfoService.ajax"){}
		public void InsertGP( IHashObject hashObject,  WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            this.Invoke<IHashObject>("InsertGP", new HashObject(new string[1]{"hashObject"},new object[1]{hashObject}), onSuccess);
        }
        
		/// <summary>
		/// Uses the non-generic Invoke and handler, so the caller learns that the call succeeded
		/// but gets no value back, unlike InsertGP, which yields an IHashObject.
		/// </summary>
		public void UpdateGP( IHashObject hashObject,  WebServiceSucceedEventHandler onSuccess)
        {
            this.Invoke("UpdateGP", new HashObject(new string[1]{"hashObject"},new object[1]{hashObject}), onSuccess);
        }
     
    }
}
