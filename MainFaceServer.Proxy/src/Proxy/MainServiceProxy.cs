/*
 * Exposes the operations of one remote page service as ordinary C# methods, each of which packs
 * its arguments into a HashObject and hands that, together with an operation name, to the Invoke
 * methods inherited from PageServiceProxy. Most operations come in two forms: one takes a
 * WebServiceSucceedEventHandler and returns nothing, and the other returns the typed result of
 * Invoke directly. The class keeps no fields of its own, so calls share no client-side state and
 * can be made in any order. The keys in each HashObject are the string literals written in the
 * call, and values are matched to them by array position.
 */
using Carpa;
using Carpa.Net;
using Carpa.Collections;

namespace MainFaceServer.Proxy
{
	public class MainServiceProxy : PageServiceProxy
	{
		/// <summary>
		/// Every Invoke in this class uses the one service path passed to the base constructor
		/// here, so an operation on a different .ajax service cannot be added to this class without
		/// a different base path.
		/// </summary>
		public MainServiceProxy() : base("MainFaceServer/MainFaceServer.MainService.ajax")
		{
		}

		/// <summary>
		/// In the callback form the result reaches onSuccess typed as IHashObject instead of being
		/// returned, and the last Invoke argument is passed as null.
		/// </summary>
		public void GetItemsSource(string SearchString, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			// The names array and the values array are parallel: SearchString at index 0 of one
			// pairs with the argument at index 0 of the other, so both must keep the same length
			// and order.
			this.Invoke<IHashObject>("GetItemsSource", new HashObject(new string[] { "SearchString" }, new object[] { SearchString }), onSuccess, null);
		}

		/// <summary>
		/// Blocking twin of the overload above: it builds the same one-entry HashObject and returns
		/// whatever Invoke yields.
		/// </summary>
		public IHashObject GetItemsSource(string SearchString)
		{
			return this.Invoke<IHashObject>("GetItemsSource", new HashObject(new string[] { "SearchString" }, new object[] { SearchString }));
		}

		public void CheckCustomImageExists(string imageName, WebServiceSucceedEventHandler<bool> onSuccess)
		{
			this.Invoke<bool>("CheckCustomImageExists", new HashObject(new string[] { "imageName" }, new object[] { imageName }), onSuccess, null);
		}

		public bool CheckCustomImageExists(string imageName)
		{
			return this.Invoke<bool>("CheckCustomImageExists", new HashObject(new string[] { "imageName" }, new object[] { imageName }));
		}

		/// <summary>
		/// Only a callback form exists for this operation. For example, etypeid "01" and dbName
		/// "d1" produce a HashObject mapping etypeid to "01" and dbName to "d1".
		/// </summary>
		public void CheckCurrentUser(string etypeid, string dbName, WebServiceSucceedEventHandler<bool> onSuccess)
		{
			this.Invoke<bool>("CheckCurrentUser", new HashObject(new string[] { "etypeid","dbName" }, new object[] { etypeid,dbName }), onSuccess, null);
		}

		/// <summary>
		/// Operations without parameters still pass a fresh empty HashObject rather than null, and
		/// every parameterless call in this class follows that pattern.
		/// </summary>
		public void GetNoReadMessageCount(WebServiceSucceedEventHandler<int> onSuccess)
		{
			this.Invoke<int>("GetNoReadMessageCount", new HashObject(), onSuccess, null);
		}

		/// <summary>
		/// The result type is the non-generic System.Collections.IList, so the items reach
		/// onSuccess typed as object and the caller has to cast them.
		/// </summary>
		public void GetCustomReport(string parno, WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
		{
			this.Invoke<System.Collections.IList>("GetCustomReport", new HashObject(new string[] { "parno" }, new object[] { parno }), onSuccess, null);
		}

		public void GetGlobalData(WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			this.Invoke<IHashObject>("GetGlobalData", new HashObject(), onSuccess, null);
		}

		public IHashObject GetGlobalData()
		{
			return this.Invoke<IHashObject>("GetGlobalData", new HashObject());
		}

		/// <summary>
		/// The int functionNo is boxed into the object array under the literal key "functionNo".
		/// This operation asks Invoke for an IHashObject.
		/// </summary>
		public void HasLimit(int functionNo, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			this.Invoke<IHashObject>("HasLimit", new HashObject(new string[] { "functionNo" }, new object[] { functionNo }), onSuccess, null);
		}

		/// <summary>
		/// Sends the same single functionNo entry as HasLimit but asks Invoke for a bool instead of
		/// an IHashObject.
		/// </summary>
		public void CheckLimit(int functionNo, WebServiceSucceedEventHandler<bool> onSuccess)
		{
			this.Invoke<bool>("CheckLimit", new HashObject(new string[] { "functionNo" }, new object[] { functionNo }), onSuccess, null);
		}

		public bool CheckLimit(int functionNo)
		{
			return this.Invoke<bool>("CheckLimit", new HashObject(new string[] { "functionNo" }, new object[] { functionNo }));
		}

		/// <summary>
		/// Sends two entries, manageName and functionNo, with the second boxed from int.
		/// </summary>
		public void HasPlugInLimit(string manageName, int functionNo, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			this.Invoke<IHashObject>("HasPlugInLimit", new HashObject(new string[] { "manageName","functionNo" }, new object[] { manageName,functionNo }), onSuccess, null);
		}

		public void CheckFunction(string modeName, WebServiceSucceedEventHandler<bool> onSuccess)
		{
			this.Invoke<bool>("CheckFunction", new HashObject(new string[] { "modeName" }, new object[] { modeName }), onSuccess, null);
		}

		public bool CheckFunction(string modeName)
		{
			return this.Invoke<bool>("CheckFunction", new HashObject(new string[] { "modeName" }, new object[] { modeName }));
		}

		/// <summary>
		/// The period start is returned as a string, not a DateTime, so any parsing is left to the
		/// caller; CurrJxcPeriodToEndDate below works the same way.
		/// </summary>
		public void CurrJxcPeriodToStartDate(WebServiceSucceedEventHandler<string> onSuccess)
		{
			this.Invoke<string>("CurrJxcPeriodToStartDate", new HashObject(), onSuccess, null);
		}

		public string CurrJxcPeriodToStartDate()
		{
			return this.Invoke<string>("CurrJxcPeriodToStartDate", new HashObject());
		}

		public void CurrJxcPeriodToEndDate(WebServiceSucceedEventHandler<string> onSuccess)
		{
			this.Invoke<string>("CurrJxcPeriodToEndDate", new HashObject(), onSuccess, null);
		}

		public string CurrJxcPeriodToEndDate()
		{
			return this.Invoke<string>("CurrJxcPeriodToEndDate", new HashObject());
		}

		public void RefreshPeriod(WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			this.Invoke<IHashObject>("RefreshPeriod", new HashObject(), onSuccess, null);
		}

		public IHashObject RefreshPeriod()
		{
			return this.Invoke<IHashObject>("RefreshPeriod", new HashObject());
		}

		public void GetAutoLogonConfig(WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			this.Invoke<IHashObject>("GetAutoLogonConfig", new HashObject(), onSuccess, null);
		}

		public void LoadPlugInDll(WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
		{
			this.Invoke<System.Collections.IList>("LoadPlugInDll", new HashObject(), onSuccess, null);
		}

		public System.Collections.IList LoadPlugInDll()
		{
			return this.Invoke<System.Collections.IList>("LoadPlugInDll", new HashObject());
		}

		public void LoadPlugInMenu(WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			this.Invoke<IHashObject>("LoadPlugInMenu", new HashObject(), onSuccess, null);
		}

		public IHashObject LoadPlugInMenu()
		{
			return this.Invoke<IHashObject>("LoadPlugInMenu", new HashObject());
		}

		public void LoadPlugInSetMenu(WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			this.Invoke<IHashObject>("LoadPlugInSetMenu", new HashObject(), onSuccess, null);
		}

		public IHashObject LoadPlugInSetMenu()
		{
			return this.Invoke<IHashObject>("LoadPlugInSetMenu", new HashObject());
		}

		public void GetPlugInInfo(string AFileName, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			this.Invoke<IHashObject>("GetPlugInInfo", new HashObject(new string[] { "AFileName" }, new object[] { AFileName }), onSuccess, null);
		}

		public IHashObject GetPlugInInfo(string AFileName)
		{
			return this.Invoke<IHashObject>("GetPlugInInfo", new HashObject(new string[] { "AFileName" }, new object[] { AFileName }));
		}

		/// <summary>
		/// The four string arguments map one-to-one onto four keys. For example, ADogNo "d",
		/// AMobile "m", AFileName "f" and APubDllFileKey "k" place d, m, f and k under those keys
		/// respectively.
		/// </summary>
		public void CheckHasReg(string ADogNo, string AMobile, string AFileName, string APubDllFileKey, WebServiceSucceedEventHandler<bool> onSuccess)
		{
			this.Invoke<bool>("CheckHasReg", new HashObject(new string[] { "ADogNo","AMobile","AFileName","APubDllFileKey" }, new object[] { ADogNo,AMobile,AFileName,APubDllFileKey }), onSuccess, null);
		}

		public bool CheckHasReg(string ADogNo, string AMobile, string AFileName, string APubDllFileKey)
		{
			return this.Invoke<bool>("CheckHasReg", new HashObject(new string[] { "ADogNo","AMobile","AFileName","APubDllFileKey" }, new object[] { ADogNo,AMobile,AFileName,APubDllFileKey }));
		}

		/// <summary>
		/// No typed result is expected here: the non-generic Invoke and handler are used. AGeneral
		/// is the only int among the five entries, and it is boxed like the others.
		/// </summary>
		public void SaveReg(int AGeneral, string ADogNo, string AMobile, string AFileName, string AKeyNo, WebServiceSucceedEventHandler onSuccess)
		{
			this.Invoke("SaveReg", new HashObject(new string[] { "AGeneral","ADogNo","AMobile","AFileName","AKeyNo" }, new object[] { AGeneral,ADogNo,AMobile,AFileName,AKeyNo }), onSuccess, null);
		}

		public void SaveReg(int AGeneral, string ADogNo, string AMobile, string AFileName, string AKeyNo)
		{
			this.Invoke("SaveReg", new HashObject(new string[] { "AGeneral","ADogNo","AMobile","AFileName","AKeyNo" }, new object[] { AGeneral,ADogNo,AMobile,AFileName,AKeyNo }));
		}

		/// <summary>
		/// Sends the same first three keys as CheckHasReg, without APubDllFileKey, and returns a
		/// string.
		/// </summary>
		public void GetKeyNo(string ADogNo, string AMobile, string AFileName, WebServiceSucceedEventHandler<string> onSuccess)
		{
			this.Invoke<string>("GetKeyNo", new HashObject(new string[] { "ADogNo","AMobile","AFileName" }, new object[] { ADogNo,AMobile,AFileName }), onSuccess, null);
		}

		public string GetKeyNo(string ADogNo, string AMobile, string AFileName)
		{
			return this.Invoke<string>("GetKeyNo", new HashObject(new string[] { "ADogNo","AMobile","AFileName" }, new object[] { ADogNo,AMobile,AFileName }));
		}

		public void CheckPlugInHasOverDue(int ABillCount, WebServiceSucceedEventHandler<bool> onSuccess)
		{
			this.Invoke<bool>("CheckPlugInHasOverDue", new HashObject(new string[] { "ABillCount" }, new object[] { ABillCount }), onSuccess, null);
		}

		public bool CheckPlugInHasOverDue(int ABillCount)
		{
			return this.Invoke<bool>("CheckPlugInHasOverDue", new HashObject(new string[] { "ABillCount" }, new object[] { ABillCount }));
		}

		public void GetCertInfo(WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			this.Invoke<IHashObject>("GetCertInfo", new HashObject(), onSuccess, null);
		}

		public IHashObject GetCertInfo()
		{
			return this.Invoke<IHashObject>("GetCertInfo", new HashObject());
		}

		/// <summary>
		/// Unlike every other Check operation in this class, this one returns an int rather than a
		/// bool.
		/// </summary>
		public void CheckPlugInHasRegOnLine(string AFileName, WebServiceSucceedEventHandler<int> onSuccess)
		{
			this.Invoke<int>("CheckPlugInHasRegOnLine", new HashObject(new string[] { "AFileName" }, new object[] { AFileName }), onSuccess, null);
		}

		public int CheckPlugInHasRegOnLine(string AFileName)
		{
			return this.Invoke<int>("CheckPlugInHasRegOnLine", new HashObject(new string[] { "AFileName" }, new object[] { AFileName }));
		}

		/// <summary>
		/// This operation is callback-only and has no typed result; it sends three string entries.
		/// </summary>
		public void AddPlugInInfo(string AFileName, string APlugInCaption, string ADeveloperName, WebServiceSucceedEventHandler onSuccess)
		{
			this.Invoke("AddPlugInInfo", new HashObject(new string[] { "AFileName","APlugInCaption","ADeveloperName" }, new object[] { AFileName,APlugInCaption,ADeveloperName }), onSuccess, null);
		}

		public void GetFeedbackParams(WebServiceSucceedEventHandler<string> onSuccess)
		{
			this.Invoke<string>("GetFeedbackParams", new HashObject(), onSuccess, null);
		}

		public void GetFeedbackCountParams(WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			this.Invoke<IHashObject>("GetFeedbackCountParams", new HashObject(), onSuccess, null);
		}

		/// <summary>
		/// Parameterless and callback-only, with no typed result delivered to onSuccess.
		/// </summary>
		public void SetWrongPassword(WebServiceSucceedEventHandler onSuccess)
		{
			this.Invoke("SetWrongPassword", new HashObject(), onSuccess, null);
		}
	}
}
