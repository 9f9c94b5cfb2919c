/*
 * Proxy for the TItypeInfoService endpoint that extends the inherited simple type-info members.
 * Each method wraps its arguments in a hash keyed by parameter name and calls Invoke with the
 * service method name. The three CheckIsUsedIn checks come in callback and direct-return pairs,
 * while TIType and GetTestItemByID take only a callback.
 */
using System.Collections.Generic;
using System.Collections;
using Carpa.Collections;
using Carpa.Net;

using CommonServer.BaseTypeInfo;

namespace CommonServer.BaseTypeInfo.Proxy
{
	///<summary>
	///项目分类信息维护
	///</summary>
	public class TItypeInfoServiceProxy : BaseSimpleTypeInfoServiceProxy
	{
		///<summary>
		///构造代理类
		///</summary>
		public TItypeInfoServiceProxy()
			:base("CommonServer/CommonServer.BaseTypeInfo.TItypeInfoService.ajax")
		{
		}
		/// <summary>
		/// procParam goes over as a whole list under one key, and isAdd sits beside it in the same
		/// hash.
		/// </summary>
		public void TIType(IList procParam, bool isAdd, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			this.Invoke<IHashObject>("TIType", new HashObject(new string[]{"procParam","isAdd"},new object[]{procParam,isAdd}),onSuccess);
		}
		/// <summary>
		/// The key here is spelled "typeid", unlike "typeId" in the usage checks below; keys are
		/// sent exactly as written.
		/// </summary>
		public void GetTestItemByID(string typeid, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			this.Invoke<IHashObject>("GetTestItemByID", new HashObject(new string[]{"typeid"},new object[]{typeid}),onSuccess);
		}
		public void CheckIsUsedInBuy(string typeId, WebServiceSucceedEventHandler<bool> onSuccess)
		{
			this.Invoke<bool>("CheckIsUsedInBuy", new HashObject(new string[]{"typeId"},new object[]{typeId}),onSuccess);
		}
		/// <summary>
		/// Direct form: returns the bool from Invoke instead of passing it to a handler.
		/// </summary>
		public bool CheckIsUsedInBuy(string typeId)
		{
			return this.Invoke<bool>("CheckIsUsedInBuy", new HashObject(new string[]{"typeId"},new object[]{typeId}));
		}
		public void CheckIsUsedInProduce(string typeId, WebServiceSucceedEventHandler<bool> onSuccess)
		{
			this.Invoke<bool>("CheckIsUsedInProduce", new HashObject(new string[]{"typeId"},new object[]{typeId}),onSuccess);
		}
		public bool CheckIsUsedInProduce(string typeId)
		{
			return this.Invoke<bool>("CheckIsUsedInProduce", new HashObject(new string[]{"typeId"},new object[]{typeId}));
		}
		public void CheckIsUsedInConsign(string typeId, WebServiceSucceedEventHandler<bool> onSuccess)
		{
			this.Invoke<bool>("CheckIsUsedInConsign", new HashObject(new string[]{"typeId"},new object[]{typeId}),onSuccess);
		}
		public bool CheckIsUsedInConsign(string typeId)
		{
			return this.Invoke<bool>("CheckIsUsedInConsign", new HashObject(new string[]{"typeId"},new object[]{typeId}));
		}
	}
}
