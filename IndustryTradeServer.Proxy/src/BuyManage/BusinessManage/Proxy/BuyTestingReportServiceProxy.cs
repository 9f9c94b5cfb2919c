/*
 * Forwards each call to the service named in the constructor by method name, with its arguments
 * packed into a HashObject whose keys are fixed strings. Most operations have a callback overload
 * for asynchronous use and a blocking overload that returns the typed result. GetTItypeInfo and
 * DeleteData offer only the callback form. Four calls (SourceBillIsExists, GetTimeStamp,
 * GetBtypeInfo, GetPtypeInfo) key on the same sourceVchtype and sourceVchcode pair.
 */
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Carpa.Net;
namespace IndustryTradeServer.BuyManage.BusinessManage.Proxy
{
	/// <summary>通用质检报告服务的代理类</summary>
	public class BuyTestingReportServiceProxy : PageServiceProxy
	{ //【请勿修改下行注释】
		//method list:
		//GetLimit,SourceBillIsExists,GetTimeStamp,GetTItypeInfo,SaveData,DeleteData,GetBtypeInfo,GetPtypeInfo
		public BuyTestingReportServiceProxy()
			: base("IndustryTradeServer/IndustryTradeServer.BuyManage.BusinessManage.BuyTestingReportService.ajax")
		{
		}
		/// <summary>
		/// Sends functionNo under key "functionNo" and hands the boolean answer to onSuccess
		/// instead of returning it.
		/// </summary>
		public void GetLimit(int functionNo,WebServiceSucceedEventHandler<bool> onSuccess)
		{
			Invoke<bool>("GetLimit",new HashObject(new string[]{"functionNo"},new object[]{functionNo}),onSuccess);
		}
		/// <summary>
		/// Blocking form of GetLimit: it sends the same request, and the bool comes straight back
		/// from Invoke.
		/// </summary>
		public bool GetLimit(int functionNo)
		{
			return Invoke<bool>("GetLimit",new HashObject(new string[]{"functionNo"},new object[]{functionNo}));
		}
		public void SourceBillIsExists(int sourceVchtype,int sourceVchcode,WebServiceSucceedEventHandler<bool> onSuccess)
		{
			Invoke<bool>("SourceBillIsExists",new HashObject(new string[]{"sourceVchtype","sourceVchcode"},new object[]{sourceVchtype,sourceVchcode}),onSuccess);
		}
		public bool SourceBillIsExists(int sourceVchtype,int sourceVchcode)
		{
			return Invoke<bool>("SourceBillIsExists",new HashObject(new string[]{"sourceVchtype","sourceVchcode"},new object[]{sourceVchtype,sourceVchcode}));
		}
		/// <summary>
		/// Uses the same keys in the same order as SourceBillIsExists, so both requests reach the
		/// service with identical arguments and differ only in method name and result type.
		/// </summary>
		public void GetTimeStamp(int sourceVchtype,int sourceVchcode,WebServiceSucceedEventHandler<int> onSuccess)
		{
			Invoke<int>("GetTimeStamp",new HashObject(new string[]{"sourceVchtype","sourceVchcode"},new object[]{sourceVchtype,sourceVchcode}),onSuccess);
		}
		public int GetTimeStamp(int sourceVchtype,int sourceVchcode)
		{
			return Invoke<int>("GetTimeStamp",new HashObject(new string[]{"sourceVchtype","sourceVchcode"},new object[]{sourceVchtype,sourceVchcode}));
		}
		/// <summary>
		/// There is no blocking overload, so the IHashObject result can only be read in onSuccess.
		/// </summary>
		public void GetTItypeInfo(string typeId,WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			Invoke<IHashObject>("GetTItypeInfo",new HashObject(new string[]{"typeId"},new object[]{typeId}),onSuccess);
		}
		public void SaveData(IHashObject saveParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			// The caller's hash goes in as a single value under key "saveParams" and is not spread
			// into separate keys, so the service receives it as one argument.
			this.Invoke<IHashObject>("SaveData", new HashObject(new string[] { "saveParams" }, new object[] { saveParams }), onSuccess);
		}
        public IHashObject SaveData(IHashObject saveParams)
		{
            return this.Invoke<IHashObject>("SaveData", new HashObject(new string[] { "saveParams" }, new object[] { saveParams }));
		}
		/// <summary>
		/// Only vchcode is sent. The boolean outcome arrives through the callback, because there is
		/// no blocking variant.
		/// </summary>
		public void DeleteData(int vchcode,WebServiceSucceedEventHandler<bool> onSuccess)
		{
			Invoke<bool>("DeleteData",new HashObject(new string[]{"vchcode"},new object[]{vchcode}),onSuccess);
		}
		public void GetBtypeInfo(int sourceVchtype,int sourceVchcode,WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			Invoke<IHashObject>("GetBtypeInfo",new HashObject(new string[]{"sourceVchtype","sourceVchcode"},new object[]{sourceVchtype,sourceVchcode}),onSuccess);
		}
		public IHashObject GetBtypeInfo(int sourceVchtype,int sourceVchcode)
		{
			return Invoke<IHashObject>("GetBtypeInfo",new HashObject(new string[]{"sourceVchtype","sourceVchcode"},new object[]{sourceVchtype,sourceVchcode}));
		}
		/// <summary>
		/// Adds a third key, sourceDlyorder, to the sourceVchtype and sourceVchcode pair that
		/// GetBtypeInfo sends.
		/// </summary>
		public void GetPtypeInfo(int sourceVchtype,int sourceVchcode,int sourceDlyorder,WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			Invoke<IHashObject>("GetPtypeInfo",new HashObject(new string[]{"sourceVchtype","sourceVchcode","sourceDlyorder"},new object[]{sourceVchtype,sourceVchcode,sourceDlyorder}),onSuccess);
		}
		public IHashObject GetPtypeInfo(int sourceVchtype,int sourceVchcode,int sourceDlyorder)
		{
			return Invoke<IHashObject>("GetPtypeInfo",new HashObject(new string[]{"sourceVchtype","sourceVchcode","sourceDlyorder"},new object[]{sourceVchtype,sourceVchcode,sourceDlyorder}));
		}
	}
}
