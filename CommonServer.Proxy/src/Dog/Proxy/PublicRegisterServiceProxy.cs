/*
 * Proxy for the PublicRegisterService endpoint covering key checks, serial verification, saving
 * registration info and a registration check, all returning bool. CheckHaspKey and CheckReg take
 * no arguments and send an empty hash. VerifySerialCode and SaveRegInfo wrap the caller's hash
 * under "param", and SaveRegInfo has only a callback form.
 */
using Carpa.Collections;
using Carpa.Net;

using CommonServer.Dog;

namespace CommonServer.Dog.Proxy
{
	///<summary>
	///公共注册
	///</summary>
	public class PublicRegisterServiceProxy : PageServiceProxy
	{
		///<summary>
		///构造代理类
		///</summary>
		public PublicRegisterServiceProxy()
			:base("CommonServer/CommonServer.Dog.PublicRegisterService.ajax")
		{
		}
		public void CheckHaspKey(WebServiceSucceedEventHandler<bool> onSuccess)
		{
			this.Invoke<bool>("CheckHaspKey", new HashObject(),onSuccess);
		}
		public bool CheckHaspKey()
		{
			return this.Invoke<bool>("CheckHaspKey", new HashObject());
		}
		/// <summary>
		/// The caller's hash is nested whole under "param", not spread into separate keys.
		/// </summary>
		public void VerifySerialCode(IHashObject param, WebServiceSucceedEventHandler<bool> onSuccess)
		{
			this.Invoke<bool>("VerifySerialCode", new HashObject(new string[]{"param"},new object[]{param}),onSuccess);
		}
		public bool VerifySerialCode(IHashObject param)
		{
			return this.Invoke<bool>("VerifySerialCode", new HashObject(new string[]{"param"},new object[]{param}));
		}
		public void SaveRegInfo(IHashObject param, WebServiceSucceedEventHandler<bool> onSuccess)
		{
			this.Invoke<bool>("SaveRegInfo", new HashObject(new string[]{"param"},new object[]{param}),onSuccess);
		}
		public void CheckReg(WebServiceSucceedEventHandler<bool> onSuccess)
		{
			this.Invoke<bool>("CheckReg", new HashObject(),onSuccess);
		}
		public bool CheckReg()
		{
			return this.Invoke<bool>("CheckReg", new HashObject());
		}
	}
}
