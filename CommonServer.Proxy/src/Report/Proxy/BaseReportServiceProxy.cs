/*
 * Serves as the shared base for report proxies, so every concrete report proxy inherits these
 * permission checks, setting lookups and grid-data queries without declaring them again. Each
 * method wraps its arguments in a HashObject keyed by name and calls the inherited Invoke against
 * the service path the derived class supplies. Permission and settings checks mostly return bool,
 * name lookups return string, and grid queries return an IHashObject. Many operations offer only
 * the callback form, so code that needs their result as a return value has no overload to call.
 */
using Carpa.Net;
using Carpa.Collections;

namespace CommonServer.Report.Proxy
{
	public abstract class BaseReportServiceProxy : PageServiceProxy
	{
		/// <summary>
		/// The constructor is protected because the class is abstract. A derived proxy must pass
		/// its own service path, and that path decides where every call below goes.
		/// </summary>
		protected BaseReportServiceProxy(string servicePath) : base(servicePath) { }

		/// <summary>
		/// Unlike GetDetailLimit, this returns an IHashObject rather than a bool, so the callback
		/// reads its answer from the returned fields.
		/// </summary>
		public void GetDetailRight(int function, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			Invoke("GetDetailRight", new HashObject(new string[]{"function"}, function), onSuccess);
		}
		public void GetDetailLimit(int functionNo, int detailNo, WebServiceSucceedEventHandler<bool> onSuccess)
		{
			Invoke("GetDetailLimit", new HashObject(new string[]{"functionNo","detailNo"}, functionNo,detailNo), onSuccess);
		}
		public void IsDBToPager(WebServiceSucceedEventHandler<bool> onSuccess)
		{
			Invoke("IsDBToPager", new HashObject(), onSuccess);
		}
		public bool IsDBToPager()
		{
			return Invoke<bool>("IsDBToPager", new HashObject());
		}
		public void HasLimit(int functionNo, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			Invoke("HasLimit", new HashObject(new string[]{"functionNo"}, functionNo), onSuccess);
		}
		public void CheckViewCost(int functiono, WebServiceSucceedEventHandler<bool> onSuccess)
		{
			Invoke("CheckViewCost", new HashObject(new string[]{"functiono"}, functiono), onSuccess);
		}
		public void GetCostCaculateRight(WebServiceSucceedEventHandler<bool> onSuccess)
		{
			Invoke("GetCostCaculateRight", new HashObject(), onSuccess);
		}
		public bool GetCostCaculateRight()
		{
			return Invoke<bool>("GetCostCaculateRight", new HashObject());
		}
		public void CheckIniOver(WebServiceSucceedEventHandler<bool> onSuccess)
		{
			Invoke("CheckIniOver", new HashObject(), onSuccess);
		}
		public bool CheckIniOver()
		{
			return Invoke<bool>("CheckIniOver", new HashObject());
		}
		public void CheckModifyTotal(int functiono, WebServiceSucceedEventHandler<bool> onSuccess)
		{
			Invoke("CheckModifyTotal", new HashObject(new string[]{"functiono"}, functiono), onSuccess);
		}
		/// <summary>
		/// The key here is nFunction, while other checks use functionNo or functiono. Each key is
		/// sent exactly as spelled.
		/// </summary>
		public void GetLimit(int nFunction, WebServiceSucceedEventHandler<bool> onSuccess)
		{
			Invoke("GetLimit", new HashObject(new string[]{"nFunction"}, nFunction), onSuccess);
		}
		public void GetGridData(IHashObject queryParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			Invoke("GetGridData", new HashObject(new string[]{"queryParams"}, queryParams), onSuccess);
		}
		/// <summary>
		/// This takes the same queryParams key as GetGridData. The two differ only in the operation
		/// name sent, so the caller chooses between them.
		/// </summary>
		public void GetGridDataByServerPager(IHashObject queryParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			Invoke("GetGridDataByServerPager", new HashObject(new string[]{"queryParams"}, queryParams), onSuccess);
		}
		/// <summary>
		/// The whole typeids IHashObject is sent under one key, and the result comes back as a
		/// single string.
		/// </summary>
		public void GetLabelCondition(IHashObject typeids, WebServiceSucceedEventHandler<string> onSuccess)
		{
			Invoke("GetLabelCondition", new HashObject(new string[]{"typeids"}, typeids), onSuccess);
		}

		/// <summary>
		/// typeid, tableName and bTypeMode are packed in that order to match the key array, and the
		/// name comes back as one string.
		/// </summary>
		public void GetFullName(string typeid, string tableName, string bTypeMode, WebServiceSucceedEventHandler<string> onSuccess)
		{
			Invoke("GetFullName", new HashObject(new string[]{"typeid","tableName","bTypeMode"}, typeid,tableName,bTypeMode), onSuccess);
		}
		public string GetFullName(string typeid, string tableName, string bTypeMode)
		{
			return Invoke<string>("GetFullName", new HashObject(new string[]{"typeid","tableName","bTypeMode"}, typeid,tableName,bTypeMode));
		}
		public void GetOTypeFullName(string atypeid, int rec, WebServiceSucceedEventHandler<string> onSuccess)
		{
			Invoke("GetOTypeFullName", new HashObject(new string[]{"atypeid","rec"}, atypeid,rec), onSuccess);
		}
		public string GetOTypeFullName(string atypeid, int rec)
		{
			return Invoke<string>("GetOTypeFullName", new HashObject(new string[]{"atypeid","rec"}, atypeid,rec));
		}
		public void GetInventoryAccounting(WebServiceSucceedEventHandler<bool> onSuccess)
		{
			Invoke("GetInventoryAccounting", new HashObject(), onSuccess);
		}
		public bool GetInventoryAccounting()
		{
			return Invoke<bool>("GetInventoryAccounting", new HashObject());
		}
		/// <summary>
		/// The tax rate arrives as a double. The callback and direct forms share the key PtypeId.
		/// </summary>
		public void GetPtypeTaxRate(string PtypeId, WebServiceSucceedEventHandler<double> onSuccess)
		{
			Invoke("GetPtypeTaxRate", new HashObject(new string[]{"PtypeId"}, PtypeId), onSuccess);
		}
		public double GetPtypeTaxRate(string PtypeId)
		{
			return Invoke<double>("GetPtypeTaxRate", new HashObject(new string[]{"PtypeId"}, PtypeId));
		}
		/// <summary>
		/// No arguments are sent, and the start date comes back as a string rather than a DateTime.
		/// </summary>
		public void CurrJxcPeriodToStartDate(WebServiceSucceedEventHandler<string> onSuccess)
		{
			Invoke("CurrJxcPeriodToStartDate", new HashObject(), onSuccess);
		}
		public string CurrJxcPeriodToStartDate()
		{
			return Invoke<string>("CurrJxcPeriodToStartDate", new HashObject());
		}
		public void GetBtypeInfo(string btypeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			Invoke("GetBtypeInfo", new HashObject(new string[]{"btypeId"}, btypeId), onSuccess);
		}
		public IHashObject GetBtypeInfo(string btypeId)
		{
			return Invoke<IHashObject>("GetBtypeInfo", new HashObject(new string[]{"btypeId"}, btypeId));
		}
		/// <summary>
		/// This is callback-only, so this class offers no direct-return form of the deleted check.
		/// </summary>
		public void PtypeIsDeleted(string ptypeid, WebServiceSucceedEventHandler<bool> onSuccess)
		{
			Invoke("PtypeIsDeleted", new HashObject(new string[]{"ptypeid"}, ptypeid), onSuccess);
		}
	}
}
