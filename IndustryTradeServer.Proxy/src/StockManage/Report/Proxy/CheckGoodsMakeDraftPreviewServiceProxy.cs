/*
 * Client proxy for a draft-preview page service on the stock side, pointed at one .ajax endpoint.
 * Most operations come in two forms. One is a void overload that hands the result to an onSuccess
 * callback. The other takes no callback and returns the Invoke result directly. Arguments go into
 * a HashObject built from an array of key names followed by the values in the same order, so a key
 * and its value must keep the same position in both overloads.
 */
using System.Collections;
using System.Collections.Generic;
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.StockManage.Report.Proxy
{
	public class CheckGoodsMakeDraftPreviewServiceProxy : PageServiceProxy
	{
		public CheckGoodsMakeDraftPreviewServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.CheckGoodsMakeDraftPreviewService.ajax")
		{
		}

		public void IsShowAssistantQtyTotal(WebServiceSucceedEventHandler<bool> onSuccess)
		{
			Invoke<bool>("IsShowAssistantQtyTotal", new HashObject(), onSuccess, null);
		}

		public bool IsShowAssistantQtyTotal()
		{
			return Invoke<bool>("IsShowAssistantQtyTotal", new HashObject());
		}

		public void GetDepartmentAndEmployId(WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			Invoke<IHashObject>("GetDepartmentAndEmployId", new HashObject(), onSuccess, null);
		}

		public IHashObject GetDepartmentAndEmployId()
		{
			return Invoke<IHashObject>("GetDepartmentAndEmployId", new HashObject());
		}

		public void GetPtypePrice(string ptypeid, WebServiceSucceedEventHandler<double> onSuccess)
		{
			Invoke<double>("GetPtypePrice", new HashObject(new string[]{"ptypeid"}, ptypeid), onSuccess, null);
		}

		public double GetPtypePrice(string ptypeid)
		{
			return Invoke<double>("GetPtypePrice", new HashObject(new string[]{"ptypeid"}, ptypeid));
		}

		public void GetNumber(int vhtype, string datetime, WebServiceSucceedEventHandler<string> onSuccess)
		{
			// The key here is vhtype, while IncVchNumber below sends vchtype for the same kind of
			// value. Keep each key exactly as written, because the string labels the value, not
			// the C# parameter name.
			Invoke<string>("GetNumber", new HashObject(new string[]{"vhtype", "datetime"}, vhtype, datetime), onSuccess, null);
		}

		public string GetNumber(int vhtype, string datetime)
		{
			return Invoke<string>("GetNumber", new HashObject(new string[]{"vhtype", "datetime"}, vhtype, datetime));
		}

		public void IncVchNumber(int vchtype, string datetime, WebServiceSucceedEventHandler onSuccess)
		{
			// Invoke is called without a type argument and the handler is non-generic, so no typed
			// result reaches onSuccess.
			Invoke("IncVchNumber", new HashObject(new string[]{"vchtype", "datetime"}, vchtype, datetime), onSuccess, null);
		}

		public void IncVchNumber(int vchtype, string datetime)
		{
			Invoke("IncVchNumber", new HashObject(new string[]{"vchtype", "datetime"}, vchtype, datetime));
		}

		/// <summary>
		/// Only a callback form exists for GetSelectedData. recstring is passed through as a single
		/// string, and the result arrives as an untyped IList.
		/// </summary>
		public void GetSelectedData(string recstring, WebServiceSucceedEventHandler<IList> onSuccess)
		{
			Invoke<IList>("GetSelectedData", new HashObject(new string[]{"recstring"}, recstring), onSuccess, null);
		}

		public void GetTopOtype(int vchtype, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			Invoke<IHashObject>("GetTopOtype", new HashObject(new string[]{"vchtype"}, vchtype), onSuccess, null);
		}

		public IHashObject GetTopOtype(int vchtype)
		{
			return Invoke<IHashObject>("GetTopOtype", new HashObject(new string[]{"vchtype"}, vchtype));
		}
	}
}
