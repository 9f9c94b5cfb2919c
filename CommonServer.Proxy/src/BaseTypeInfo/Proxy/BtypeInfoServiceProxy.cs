/*
 * Wraps calls to the base-type information service. Each method packs its arguments into a
 * HashObject whose key array names the values in the same order, then passes the operation name
 * and that HashObject to the inherited Invoke. Where an operation has two overloads, one delivers
 * the result to a success callback and the other returns it directly; the rest offer only the
 * callback form. The class keeps no state of its own beyond the service path handed to the base
 * constructor.
 */
using Carpa.Net;
using Carpa.Collections;

namespace CommonServer.BaseTypeInfo.Proxy
{
	public class BtypeInfoServiceProxy : PageServiceProxy
	{
		/// <summary>
		/// The service path is fixed once here, and every Invoke below goes through this same base
		/// instance.
		/// </summary>
		public BtypeInfoServiceProxy() : base("CommonServer/CommonServer.BaseTypeInfo.BtypeInfoService.ajax") { }

		public void GetBtypeList(string btypeid, int isclient, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			// isclient is sent as an int, not a bool, next to btypeid under the keys listed in the
			// array.
			Invoke("GetBtypeList", new HashObject(new string[]{"btypeid","isclient"}, btypeid,isclient), onSuccess);
		}
		public void UpdateBtypeInfo(IHashObject hashObject, string parid, int deleted, int weiwai, WebServiceSucceedEventHandler<int> onSuccess)
		{
			// Update and insert send the same four keys in the same order. Only the result type
			// differs: an int here, an IHashObject from InsertBtypeInfo.
			Invoke("UpdateBtypeInfo", new HashObject(new string[]{"hashObject","parid","deleted","weiwai"}, hashObject,parid,deleted,weiwai), onSuccess);
		}
		public void InsertBtypeInfo(IHashObject hashObject, string parid, int deleted, int weiwai, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			Invoke("InsertBtypeInfo", new HashObject(new string[]{"hashObject","parid","deleted","weiwai"}, hashObject,parid,deleted,weiwai), onSuccess);
		}
		public void GetNextUserCode(string parTypeId, WebServiceSucceedEventHandler<string> onSuccess)
		{
			Invoke("GetNextUserCode", new HashObject(new string[]{"parTypeId"}, parTypeId), onSuccess);
		}
		public void CheckWeiWai(string typeid, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			Invoke("CheckWeiWai", new HashObject(new string[]{"typeid"}, typeid), onSuccess);
		}
		public void CheckStop(string typeid, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			Invoke("CheckStop", new HashObject(new string[]{"typeid"}, typeid), onSuccess);
		}
		public void GetBaseInfo(string typeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			Invoke("GetBaseInfo", new HashObject(new string[]{"typeId"}, typeId), onSuccess);
		}
		public void ManageBaseInfoRight(WebServiceSucceedEventHandler<bool> onSuccess)
		{
			// Even with no arguments, an empty HashObject is passed rather than null, so Invoke
			// always gets a parameter set.
			Invoke("ManageBaseInfoRight", new HashObject(), onSuccess);
		}
		public bool ManageBaseInfoRight()
		{
			return Invoke<bool>("ManageBaseInfoRight", new HashObject());
		}
		/// <summary>
		/// The key is sent as functionno, spelled exactly as written; the callback and direct forms
		/// use the same key.
		/// </summary>
		public void GetLimit(int functionno, WebServiceSucceedEventHandler<bool> onSuccess)
		{
			Invoke("GetLimit", new HashObject(new string[]{"functionno"}, functionno), onSuccess);
		}
		public bool GetLimit(int functionno)
		{
			return Invoke<bool>("GetLimit", new HashObject(new string[]{"functionno"}, functionno));
		}
		public void GetBtypeOtherCodeFullName(string btypeid, WebServiceSucceedEventHandler<string> onSuccess)
		{
			Invoke("GetBtypeOtherCodeFullName", new HashObject(new string[]{"btypeid"}, btypeid), onSuccess);
		}
		public string GetBtypeOtherCodeFullName(string btypeid)
		{
			return Invoke<string>("GetBtypeOtherCodeFullName", new HashObject(new string[]{"btypeid"}, btypeid));
		}
		/// <summary>
		/// This uses the non-generic WebServiceSucceedEventHandler, so the callback gets no typed
		/// result back.
		/// </summary>
		public void DeleteBtypeOtherCode(string ptypeid, WebServiceSucceedEventHandler onSuccess)
		{
			Invoke("DeleteBtypeOtherCode", new HashObject(new string[]{"ptypeid"}, ptypeid), onSuccess);
		}
		public void GetServerUniqueCode(WebServiceSucceedEventHandler<string> onSuccess)
		{
			Invoke("GetServerUniqueCode", new HashObject(), onSuccess);
		}
		public string GetServerUniqueCode()
		{
			return Invoke<string>("GetServerUniqueCode", new HashObject());
		}
	}
}
