/*
 * Proxy for the QTypeInfoService endpoint that adds one call. The call packs a record's fields,
 * plus the deleted and isAdd flags, into a named-argument hash and returns an IHashObject through
 * the callback.
 */
using Carpa.Collections;
using Carpa.Net;

using CommonServer.BaseTypeInfo;

namespace CommonServer.BaseTypeInfo.Proxy
{
	///<summary>
	///报检信息
	///</summary>
	public class QTypeInfoServiceProxy : BaseSimpleTypeInfoServiceProxy
	{
		///<summary>
		///构造代理类
		///</summary>
		public QTypeInfoServiceProxy()
			:base("CommonServer/CommonServer.BaseTypeInfo.QTypeInfoService.ajax")
		{
		}
		public void QType(string typeid, string parid, string usercode, string fullName, string namepy, string comment, bool deleted, bool isAdd, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			// Names and values pair by index, so keep both arrays in the same order.
			this.Invoke<IHashObject>("QType", new HashObject(new string[]{"typeid","parid","usercode","fullName","namepy","comment","deleted","isAdd"},new object[]{typeid,parid,usercode,fullName,namepy,comment,deleted,isAdd}),onSuccess);
		}
	}
}
