/*
 * Every method forwards to the inherited Invoke with a service method name and a HashObject of
 * named arguments. Each operation has two overloads, one that delivers the result to onSuccess and
 * one that returns it directly; SaveCallDate and DeleCallDate return nothing in either form.
 * Several calls pass the caller's whole IHashObject under the single key "hs", so the fields
 * inside it are set by the caller, not here. The record id key is spelt "vchcode" in some methods
 * and "Vchcode" in others.
 */
using System.Collections.Generic;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Carpa.Net;
namespace IndustryTradeServer.WorkTable.BusinessManage.TaskBill.Proxy
{
	/// <summary>领取任务报表查询统计服务的代理类</summary>
	public class QueryGetTaskServiceProxy : CommonServer.Report.Proxy.BaseReportServiceProxy
	{ 
		//method list:
		//GetReadSource,IsCallDate,GetExigenceType,GetTimingCall,GetAccout,SaveCallDate,DeleCallDate,GetTimerMessage,GetAffix,GetDateRefresh,GetOver,GetAffixText,GetPartaker,GetPower,GetIsOver
		public QueryGetTaskServiceProxy()
			: base("IndustryTradeServer/IndustryTradeServer.WorkTable.BusinessManage.TaskBill.QueryGetTaskService.ajax")
		{
		}
		/// <summary>
		/// The key is lowercase "vchcode" here, unlike IsCallDate, GetTimerMessage, GetOver and
		/// GetPartaker, which send "Vchcode".
		/// </summary>
		public void GetReadSource(int vchcode,WebServiceSucceedEventHandler<IList> onSuccess)
		{
			Invoke<IList>("GetReadSource",new HashObject(new string[]{"vchcode"},new object[]{vchcode}), onSuccess);
		}
		public IList GetReadSource(int vchcode)
		{
			return Invoke<IList>("GetReadSource",new HashObject(new string[]{"vchcode"},new object[]{vchcode}));
		}
		public void IsCallDate(int Vchcode,WebServiceSucceedEventHandler<bool> onSuccess)
		{
			Invoke<bool>("IsCallDate",new HashObject(new string[]{"Vchcode"},new object[]{Vchcode}), onSuccess);
		}
		public bool IsCallDate(int Vchcode)
		{
			return Invoke<bool>("IsCallDate",new HashObject(new string[]{"Vchcode"},new object[]{Vchcode}));
		}
		public void GetExigenceType(IHashObject hs,WebServiceSucceedEventHandler<IList> onSuccess)
		{
			// hs is nested whole under key "hs" and its contents are not unpacked, so any fields
			// the service reads must already be in it.
			Invoke<IList>("GetExigenceType",new HashObject(new string[]{"hs"},new object[]{hs}), onSuccess);
		}
		public IList GetExigenceType(IHashObject hs)
		{
			return Invoke<IList>("GetExigenceType",new HashObject(new string[]{"hs"},new object[]{hs}));
		}
		public void GetTimingCall(IHashObject hs,WebServiceSucceedEventHandler<IList> onSuccess)
		{
			Invoke<IList>("GetTimingCall",new HashObject(new string[]{"hs"},new object[]{hs}), onSuccess);
		}
		public IList GetTimingCall(IHashObject hs)
		{
			return Invoke<IList>("GetTimingCall",new HashObject(new string[]{"hs"},new object[]{hs}));
		}
		public void GetAccout(WebServiceSucceedEventHandler<string> onSuccess)
		{
			// Takes no arguments: an empty HashObject is sent, and the string result is passed to
			// onSuccess unchanged.
			Invoke<string>("GetAccout",new HashObject(), onSuccess);
		}
		public string GetAccout()
		{
			return Invoke<string>("GetAccout",new HashObject());
		}
		public void SaveCallDate(IHashObject hs,WebServiceSucceedEventHandler onSuccess)
		{
			// Uses the untyped Invoke with a non-generic handler, so the callback signals
			// completion without a result value.
			Invoke("SaveCallDate",new HashObject(new string[]{"hs"},new object[]{hs}), onSuccess);
		}
		public void SaveCallDate(IHashObject hs)
		{
			// The no-callback form of SaveCallDate returns nothing, because the untyped Invoke
			// gives no value.
			Invoke("SaveCallDate",new HashObject(new string[]{"hs"},new object[]{hs}));
		}
		public void DeleCallDate(int vchcode,WebServiceSucceedEventHandler onSuccess)
		{
			// Has the same shape as SaveCallDate but sends only the int under lowercase key
			// "vchcode".
			Invoke("DeleCallDate",new HashObject(new string[]{"vchcode"},new object[]{vchcode}), onSuccess);
		}
		public void DeleCallDate(int vchcode)
		{
			Invoke("DeleCallDate",new HashObject(new string[]{"vchcode"},new object[]{vchcode}));
		}
		public void GetTimerMessage(int Vchcode,WebServiceSucceedEventHandler<IList> onSuccess)
		{
			Invoke<IList>("GetTimerMessage",new HashObject(new string[]{"Vchcode"},new object[]{Vchcode}), onSuccess);
		}
		public IList GetTimerMessage(int Vchcode)
		{
			return Invoke<IList>("GetTimerMessage",new HashObject(new string[]{"Vchcode"},new object[]{Vchcode}));
		}
		public void GetAffix(IHashObject hs,WebServiceSucceedEventHandler<IList> onSuccess)
		{
			// Like GetExigenceType, GetTimingCall and GetDateRefresh, this passes the caller's
			// hash under key "hs" and expects an IList back.
			Invoke<IList>("GetAffix",new HashObject(new string[]{"hs"},new object[]{hs}), onSuccess);
		}
		public IList GetAffix(IHashObject hs)
		{
			return Invoke<IList>("GetAffix",new HashObject(new string[]{"hs"},new object[]{hs}));
		}
		public void GetDateRefresh(IHashObject hs,WebServiceSucceedEventHandler<IList> onSuccess)
		{
			Invoke<IList>("GetDateRefresh",new HashObject(new string[]{"hs"},new object[]{hs}), onSuccess);
		}
		public IList GetDateRefresh(IHashObject hs)
		{
			return Invoke<IList>("GetDateRefresh",new HashObject(new string[]{"hs"},new object[]{hs}));
		}
		public void GetOver(int Vchcode,WebServiceSucceedEventHandler<bool> onSuccess)
		{
			// Returns a bool and sends key "Vchcode". GetIsOver, by contrast, sends "vchcode" and
			// returns an int, and the two are separate service methods.
			Invoke<bool>("GetOver",new HashObject(new string[]{"Vchcode"},new object[]{Vchcode}), onSuccess);
		}
		public bool GetOver(int Vchcode)
		{
			return Invoke<bool>("GetOver",new HashObject(new string[]{"Vchcode"},new object[]{Vchcode}));
		}
		public void GetAffixText(string path,int i,WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			// Sends a string and an int under keys "path" and "i", and the reply is an
			// IHashObject.
			Invoke<IHashObject>("GetAffixText",new HashObject(new string[]{"path","i"},new object[]{path,i}), onSuccess);
		}
		public IHashObject GetAffixText(string path,int i)
		{
			return Invoke<IHashObject>("GetAffixText",new HashObject(new string[]{"path","i"},new object[]{path,i}));
		}
		public void GetPartaker(int Vchcode,int PartakerType,WebServiceSucceedEventHandler<IList> onSuccess)
		{
			// PartakerType is sent as a second int alongside Vchcode, and both keys are
			// capitalised.
			Invoke<IList>("GetPartaker",new HashObject(new string[]{"Vchcode","PartakerType"},new object[]{Vchcode,PartakerType}), onSuccess);
		}
		public IList GetPartaker(int Vchcode,int PartakerType)
		{
			return Invoke<IList>("GetPartaker",new HashObject(new string[]{"Vchcode","PartakerType"},new object[]{Vchcode,PartakerType}));
		}
		public void GetPower(int vchcode,WebServiceSucceedEventHandler<int> onSuccess)
		{
			// The result is an int rather than a bool, so onSuccess receives whatever integer the
			// service returns.
			Invoke<int>("GetPower",new HashObject(new string[]{"vchcode"},new object[]{vchcode}), onSuccess);
		}
		public int GetPower(int vchcode)
		{
			return Invoke<int>("GetPower",new HashObject(new string[]{"vchcode"},new object[]{vchcode}));
		}
		public void GetIsOver(int vchcode,WebServiceSucceedEventHandler<int> onSuccess)
		{
			// Lowercase "vchcode" again, with an int result delivered to the callback.
			Invoke<int>("GetIsOver",new HashObject(new string[]{"vchcode"},new object[]{vchcode}), onSuccess);
		}
		public int GetIsOver(int vchcode)
		{
			return Invoke<int>("GetIsOver",new HashObject(new string[]{"vchcode"},new object[]{vchcode}));
		}
	}
}
