/*
 * Fetches small lookup records that input-assistant boxes need. Each request sends one identifier
 * under its own key. Most operations come as a pair of callback and direct-return forms; the
 * deleted-flag check has only the callback form, so callers that need it must wait for onSuccess.
 */
using System.Collections;
using Carpa.Net;
using Carpa.Collections;


namespace CommonServer.CommonBox.Proxy
{
	public class InputAssistantItemsServiceProxy : PageServiceProxy
	{
		public InputAssistantItemsServiceProxy() : base("CommonServer/CommonServer.CommonBox.InputAssistantItemsService.ajax") { }

		public void GetCheckItem(string subjectID, WebServiceSucceedEventHandler<IList> onSuccess)
		{
			Invoke("GetCheckItem", new HashObject(new string[]{"subjectID"}, subjectID), onSuccess);
		}
		public IList GetCheckItem(string subjectID)
		{
			return Invoke<IList>("GetCheckItem", new HashObject(new string[]{"subjectID"}, subjectID));
		}
		public void GetDefaultDepartMent(string etypeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			Invoke("GetDefaultDepartMent", new HashObject(new string[]{"etypeId"}, etypeId), onSuccess);
		}
		public IHashObject GetDefaultDepartMent(string etypeId)
		{
			return Invoke<IHashObject>("GetDefaultDepartMent", new HashObject(new string[]{"etypeId"}, etypeId));
		}
		/// <summary>
		/// The id is sent as an int and the answer is a bool delivered only through the callback.
		/// </summary>
		public void CheckWbDeleted(int id, WebServiceSucceedEventHandler<bool> onSuccess)
		{
			Invoke("CheckWbDeleted", new HashObject(new string[]{"id"}, id), onSuccess);
		}
		public void GetForeignInfo(int AForeignId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			// The foreign id is an int here, unlike the string ids the other lookups take, and it
			// goes under the key AForeignId.
			Invoke("GetForeignInfo", new HashObject(new string[]{"AForeignId"}, AForeignId), onSuccess);
		}
		public IHashObject GetForeignInfo(int AForeignId)
		{
			return Invoke<IHashObject>("GetForeignInfo", new HashObject(new string[]{"AForeignId"}, AForeignId));
		}
	}
}
