/*
 * Calls the DogRegisterService endpoint, and every operation here has both a callback overload and
 * an overload that returns its result. Calls without arguments still pass an empty HashObject, so
 * each Invoke here receives a parameter set. The operations read key and certificate data, test
 * whether the service is online, read a registration result, verify a serial code, save
 * registration data, check the key and update validity. This proxy imposes no order among them;
 * any sequence is left to callers and the service.
 */
namespace CommonServer.Dog.Proxy
{

    using System;
    using Carpa.Net;
    using Carpa.Collections;
    public class DogRegisterServiceProxy : PageServiceProxy
    {
        public DogRegisterServiceProxy() : base("CommonServer/CommonServer.Dog.DogRegisterService.ajax"){}
		/// <summary>
		/// The flag is sent as given under the key "needUpValid", and the proxy adds no logic
		/// around it, so its effect depends entirely on the service.
		/// </summary>
		public void GetHaspKey( Boolean needUpValid,  WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            this.Invoke<IHashObject>("GetHaspKey", new HashObject(new string[1]{"needUpValid"},new object[1]{needUpValid}), onSuccess);
        }
        
		public IHashObject GetHaspKey( Boolean needUpValid)
        {
            return this.Invoke<IHashObject>("GetHaspKey", new HashObject(new string[1]{"needUpValid"},new object[1]{needUpValid}));
        }
     
		/// <summary>
		/// Passes a new empty HashObject instead of null, which matches every other argument-free
		/// call in this class.
		/// </summary>
		public void GetCertInfo( WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            this.Invoke<IHashObject>("GetCertInfo", new HashObject(), onSuccess);
        }
        
		public IHashObject GetCertInfo()
        {
            return this.Invoke<IHashObject>("GetCertInfo", new HashObject());
        }
     
		/// <summary>
		/// TestOnline reports only a Boolean; the proxy itself does no connectivity check.
		/// </summary>
		public void TestOnline( WebServiceSucceedEventHandler<Boolean> onSuccess)
        {
            this.Invoke<Boolean>("TestOnline", new HashObject(), onSuccess);
        }
        
		public Boolean TestOnline()
        {
            return this.Invoke<Boolean>("TestOnline", new HashObject());
        }
     
		public void GetRegResult( WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            this.Invoke<IHashObject>("GetRegResult", new HashObject(), onSuccess);
        }
        
		public IHashObject GetRegResult()
        {
            return this.Invoke<IHashObject>("GetRegResult", new HashObject());
        }
     
		/// <summary>
		/// VerifySerialCode and SaveRegInfo both send the caller's IHashObject under the key
		/// "param" and report a Boolean, and the proxy does not inspect the object's contents.
		/// </summary>
		public void VerifySerialCode( IHashObject param,  WebServiceSucceedEventHandler<Boolean> onSuccess)
        {
            this.Invoke<Boolean>("VerifySerialCode", new HashObject(new string[1]{"param"},new object[1]{param}), onSuccess);
        }
        
		public Boolean VerifySerialCode( IHashObject param)
        {
            return this.Invoke<Boolean>("VerifySerialCode", new HashObject(new string[1]{"param"},new object[1]{param}));
        }
     
		public void SaveRegInfo( IHashObject param,  WebServiceSucceedEventHandler<Boolean> onSuccess)
        {
            this.Invoke<Boolean>("SaveRegInfo", new HashObject(new string[1]{"param"},new object[1]{param}), onSuccess);
        }
        
		public Boolean SaveRegInfo( IHashObject param)
        {
            return this.Invoke<Boolean>("SaveRegInfo", new HashObject(new string[1]{"param"},new object[1]{param}));
        }
     
		public void CheckHaspKey( WebServiceSucceedEventHandler<Boolean> onSuccess)
        {
            this.Invoke<Boolean>("CheckHaspKey", new HashObject(), onSuccess);
        }
        
		public Boolean CheckHaspKey()
        {
            return this.Invoke<Boolean>("CheckHaspKey", new HashObject());
        }
     
		/// <summary>
		/// UpdateValid yields an IHashObject rather than a Boolean like CheckHaspKey, so callers
		/// receive the service's whole response object.
		/// </summary>
		public void UpdateValid( WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            this.Invoke<IHashObject>("UpdateValid", new HashObject(), onSuccess);
        }
        
		public IHashObject UpdateValid()
        {
            return this.Invoke<IHashObject>("UpdateValid", new HashObject());
        }
     
    }
}
