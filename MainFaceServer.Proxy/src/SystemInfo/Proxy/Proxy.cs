/*
 * Defines two proxy classes for separate page services under MainFaceServer.SystemInfo; each binds
 * its own .ajax path in its base constructor and forwards calls through the inherited Invoke
 * methods. Arguments are packed into a HashObject whose keys are the literal strings in each call,
 * with values paired to them by array position. Most operations offer both a callback overload and
 * a blocking overload that returns the result. Neither class holds fields, so calls share no
 * client-side state.
 */
using Carpa;
using Carpa.Net;
using Carpa.Collections;

namespace MainFaceServer.SystemInfo.Proxy
{
	/// <summary>
	/// Declares no operations, so an instance offers only what PageServiceProxy itself provides
	/// against this path.
	/// </summary>
	public class QRCodeViewServiceProxy : PageServiceProxy
	{
		public QRCodeViewServiceProxy() : base("MainFaceServer/MainFaceServer.SystemInfo.QRCodeViewService.ajax")
		{
		}
	}

	public class LogOnServiceProxy : PageServiceProxy
	{
		public LogOnServiceProxy() : base("MainFaceServer/MainFaceServer.SystemInfo.LogOnService.ajax")
		{
		}

		/// <summary>
		/// Uses the same operation name and key as MainServiceProxy, but is sent with the
		/// LogOnService path instead.
		/// </summary>
		public void CheckCustomImageExists(string imageName, WebServiceSucceedEventHandler<bool> onSuccess)
		{
			this.Invoke<bool>("CheckCustomImageExists", new HashObject(new string[] { "imageName" }, new object[] { imageName }), onSuccess, null);
		}

		public bool CheckCustomImageExists(string imageName)
		{
			return this.Invoke<bool>("CheckCustomImageExists", new HashObject(new string[] { "imageName" }, new object[] { imageName }));
		}

		public void IsFirstLogon(WebServiceSucceedEventHandler<bool> onSuccess)
		{
			this.Invoke<bool>("IsFirstLogon", new HashObject(), onSuccess, null);
		}

		public void ShowSysAccProgress(WebServiceSucceedEventHandler<bool> onSuccess)
		{
			this.Invoke<bool>("ShowSysAccProgress", new HashObject(), onSuccess, null);
		}

		public bool ShowSysAccProgress()
		{
			return this.Invoke<bool>("ShowSysAccProgress", new HashObject());
		}

		/// <summary>
		/// Sends two entries, UserName and PassWord. The results arrive as a non-generic IList
		/// whose items are typed as object.
		/// </summary>
		public void LoadAccountByUser(string UserName, string PassWord, WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
		{
			this.Invoke<System.Collections.IList>("LoadAccountByUser", new HashObject(new string[] { "UserName","PassWord" }, new object[] { UserName,PassWord }), onSuccess, null);
		}

		public System.Collections.IList LoadAccountByUser(string UserName, string PassWord)
		{
			return this.Invoke<System.Collections.IList>("LoadAccountByUser", new HashObject(new string[] { "UserName","PassWord" }, new object[] { UserName,PassWord }));
		}

		/// <summary>
		/// Calls the non-generic Invoke with an empty HashObject, so no arguments are sent and no
		/// typed value comes back.
		/// </summary>
		public void DeleteSysAdminUser(WebServiceSucceedEventHandler onSuccess)
		{
			this.Invoke("DeleteSysAdminUser", new HashObject(), onSuccess, null);
		}

		public void DeleteSysAdminUser()
		{
			this.Invoke("DeleteSysAdminUser", new HashObject());
		}

		public void CheckUpdate(string accountName, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			this.Invoke<IHashObject>("CheckUpdate", new HashObject(new string[] { "accountName" }, new object[] { accountName }), onSuccess, null);
		}

		public IHashObject CheckUpdate(string accountName)
		{
			return this.Invoke<IHashObject>("CheckUpdate", new HashObject(new string[] { "accountName" }, new object[] { accountName }));
		}

		/// <summary>
		/// The caller's IHashObject is nested as the value of the single key "data" rather than
		/// merged into the outer HashObject, so the outer object has exactly one entry.
		/// </summary>
		public void CheckVerificationCode(IHashObject data, WebServiceSucceedEventHandler<bool> onSuccess)
		{
			this.Invoke<bool>("CheckVerificationCode", new HashObject(new string[] { "data" }, new object[] { data }), onSuccess, null);
		}

		public bool CheckVerificationCode(IHashObject data)
		{
			return this.Invoke<bool>("CheckVerificationCode", new HashObject(new string[] { "data" }, new object[] { data }));
		}

		/// <summary>
		/// For example, accountName "acc", eFullName "u" and passWord "p" give three entries paired
		/// by position. Swapping two values in the object array, but not the names, would send each
		/// value under the wrong key.
		/// </summary>
		public void CheckUserAndPass(string accountName, string eFullName, string passWord, WebServiceSucceedEventHandler<bool> onSuccess)
		{
			this.Invoke<bool>("CheckUserAndPass", new HashObject(new string[] { "accountName","eFullName","passWord" }, new object[] { accountName,eFullName,passWord }), onSuccess, null);
		}

		public bool CheckUserAndPass(string accountName, string eFullName, string passWord)
		{
			return this.Invoke<bool>("CheckUserAndPass", new HashObject(new string[] { "accountName","eFullName","passWord" }, new object[] { accountName,eFullName,passWord }));
		}

		/// <summary>
		/// Sends one string under the key "accountName" and returns a string;
		/// GetAccountNameFromDbName below has the same shape with the key "dbName".
		/// </summary>
		public void GetDBNameFromAccountName(string accountName, WebServiceSucceedEventHandler<string> onSuccess)
		{
			this.Invoke<string>("GetDBNameFromAccountName", new HashObject(new string[] { "accountName" }, new object[] { accountName }), onSuccess, null);
		}

		public string GetDBNameFromAccountName(string accountName)
		{
			return this.Invoke<string>("GetDBNameFromAccountName", new HashObject(new string[] { "accountName" }, new object[] { accountName }));
		}

		public void GetAccountNameFromDbName(string dbName, WebServiceSucceedEventHandler<string> onSuccess)
		{
			this.Invoke<string>("GetAccountNameFromDbName", new HashObject(new string[] { "dbName" }, new object[] { dbName }), onSuccess, null);
		}

		public string GetAccountNameFromDbName(string dbName)
		{
			return this.Invoke<string>("GetAccountNameFromDbName", new HashObject(new string[] { "dbName" }, new object[] { dbName }));
		}

		/// <summary>
		/// This is the largest call, with twelve keys and twelve values whose positions must stay
		/// aligned. localIpList is sent as one string, param as a nested IHashObject, and checkPass
		/// and ACheckPhoneId as boxed bools. Only a callback form exists.
		/// </summary>
		public void CheckLogOn(string dbName, string accountName, string etypeidOrName, string passWord, string logOnDate, string localIp, string localName, string localIpList, IHashObject param, bool checkPass, bool ACheckPhoneId, string AClientId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			this.Invoke<IHashObject>("CheckLogOn", new HashObject(new string[] { "dbName","accountName","etypeidOrName","passWord","logOnDate","localIp","localName","localIpList","param","checkPass","ACheckPhoneId","AClientId" }, new object[] { dbName,accountName,etypeidOrName,passWord,logOnDate,localIp,localName,localIpList,param,checkPass,ACheckPhoneId,AClientId }), onSuccess, null);
		}

		public void GetPassLevel(WebServiceSucceedEventHandler<int> onSuccess)
		{
			this.Invoke<int>("GetPassLevel", new HashObject(), onSuccess, null);
		}

		public int GetPassLevel()
		{
			return this.Invoke<int>("GetPassLevel", new HashObject());
		}

		/// <summary>
		/// Result-less operation keyed by accountName; its callback form uses the non-generic
		/// handler, and SetTarget below follows the same pattern with the key "target".
		/// </summary>
		public void SetConnectionString(string accountName, WebServiceSucceedEventHandler onSuccess)
		{
			this.Invoke("SetConnectionString", new HashObject(new string[] { "accountName" }, new object[] { accountName }), onSuccess, null);
		}

		public void SetConnectionString(string accountName)
		{
			this.Invoke("SetConnectionString", new HashObject(new string[] { "accountName" }, new object[] { accountName }));
		}

		public void SetTarget(string target, WebServiceSucceedEventHandler onSuccess)
		{
			this.Invoke("SetTarget", new HashObject(new string[] { "target" }, new object[] { target }), onSuccess, null);
		}

		public void SetTarget(string target)
		{
			this.Invoke("SetTarget", new HashObject(new string[] { "target" }, new object[] { target }));
		}

		/// <summary>
		/// Callback-only; the result is delivered to onSuccess as an IHashObject.
		/// </summary>
		public void GetSoftwareExpired(string accountName, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			this.Invoke<IHashObject>("GetSoftwareExpired", new HashObject(new string[] { "accountName" }, new object[] { accountName }), onSuccess, null);
		}
	}
}
