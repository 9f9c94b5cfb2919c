/*
 * Proxy for a remote task-bill service built on BaseReportServiceProxy. It covers reading a task
 * by vchcode, refresh and lookup queries, saving the bill with four lists, call dates, affix
 * records, task numbering, partakers, deletion and duplicate-number checks. Each method builds a
 * HashObject whose keys are its parameter names and forwards it, with the remote method name, to
 * the inherited Invoke. Every call except GetUpload exists twice: one overload hands the result,
 * or just success, to a callback, and the other returns it or returns nothing. The proxy holds no
 * state of its own, so callers decide the order of calls.
 */
#pragma warning disable 1591

namespace IndustryTradeServer.WorkTable.BusinessManage.TaskBill.Proxy
{
	using System.Collections;
	using System.Collections.Generic;
	using Carpa.Net;
	using Carpa.Collections;
	using CommonServer.Report.Proxy;
	
	public partial class AddInceptServiceProxy : BaseReportServiceProxy
	{
		public AddInceptServiceProxy() :
				base("IndustryTradeServer/IndustryTradeServer.WorkTable.BusinessManage.TaskBill.AddInceptService.ajax")
		{
		}

		/// <summary>
		/// vchcode is an int here and is sent boxed, and the rows come back as an untyped IList.
		/// </summary>
		public void GetReadSource(int vchcode, WebServiceSucceedEventHandler<IList> onSuccess)
		{
			Invoke<IList>("GetReadSource", new HashObject("vchcode", vchcode), onSuccess);
		}

		public IList GetReadSource(int vchcode)
		{
			return Invoke<IList>("GetReadSource", new HashObject("vchcode", vchcode));
		}

		public void GetDateRefresh(IHashObject hs, WebServiceSucceedEventHandler<IList> onSuccess)
		{
			Invoke<IList>("GetDateRefresh", new HashObject("hs", hs), onSuccess);
		}

		public IList GetDateRefresh(IHashObject hs)
		{
			return Invoke<IList>("GetDateRefresh", new HashObject("hs", hs));
		}

		public void GetUpdateTime(int vchcode, WebServiceSucceedEventHandler<string> onSuccess)
		{
			Invoke<string>("GetUpdateTime", new HashObject("vchcode", vchcode), onSuccess);
		}

		public string GetUpdateTime(int vchcode)
		{
			return Invoke<string>("GetUpdateTime", new HashObject("vchcode", vchcode));
		}

		public void GetExigenceType(IHashObject hs, WebServiceSucceedEventHandler<IList> onSuccess)
		{
			Invoke<IList>("GetExigenceType", new HashObject("hs", hs), onSuccess);
		}

		public IList GetExigenceType(IHashObject hs)
		{
			return Invoke<IList>("GetExigenceType", new HashObject("hs", hs));
		}

		public void GetTimingCall(IHashObject hs, WebServiceSucceedEventHandler<IList> onSuccess)
		{
			Invoke<IList>("GetTimingCall", new HashObject("hs", hs), onSuccess);
		}

		public IList GetTimingCall(IHashObject hs)
		{
			return Invoke<IList>("GetTimingCall", new HashObject("hs", hs));
		}

		/// <summary>
		/// An empty HashObject is sent because the remote call takes no arguments, and the result
		/// is a string.
		/// </summary>
		public void GetAccout(WebServiceSucceedEventHandler<string> onSuccess)
		{
			Invoke<string>("GetAccout", new HashObject(), onSuccess);
		}

		public string GetAccout()
		{
			return Invoke<string>("GetAccout", new HashObject());
		}

		/// <summary>
		/// All five arguments travel in one HashObject under the keys hs and list1 to list4, so the
		/// server receives the whole bill in a single call and the int result goes to the handler.
		/// </summary>
		public void SaveTaskBill(IHashObject hs, IList list1, IList list2, IList list3, IList list4, WebServiceSucceedEventHandler<int> onSuccess)
		{
			Invoke<int>("SaveTaskBill", new HashObject("hs", hs, "list1", list1, "list2", list2, "list3", list3, "list4", list4), onSuccess);
		}

		public int SaveTaskBill(IHashObject hs, IList list1, IList list2, IList list3, IList list4)
		{
			return Invoke<int>("SaveTaskBill", new HashObject("hs", hs, "list1", list1, "list2", list2, "list3", list3, "list4", list4));
		}

		/// <summary>
		/// The key is "Vchcode" with a capital V, while GetReadSource, GetUpdateTime, DeleCallDate
		/// and GetIsOver use "vchcode". The strings are sent exactly as written.
		/// </summary>
		public void IsCallDate(int Vchcode, WebServiceSucceedEventHandler<bool> onSuccess)
		{
			Invoke<bool>("IsCallDate", new HashObject("Vchcode", Vchcode), onSuccess);
		}

		public bool IsCallDate(int Vchcode)
		{
			return Invoke<bool>("IsCallDate", new HashObject("Vchcode", Vchcode));
		}

		/// <summary>
		/// Untyped Invoke: no result value comes back, and the handler only signals success.
		/// </summary>
		public void DeleCallDate(int vchcode, WebServiceSucceedEventHandler onSuccess)
		{
			Invoke("DeleCallDate", new HashObject("vchcode", vchcode), onSuccess);
		}

		public void DeleCallDate(int vchcode)
		{
			Invoke("DeleCallDate", new HashObject("vchcode", vchcode));
		}

		public void SaveCallDate(IHashObject hs, WebServiceSucceedEventHandler onSuccess)
		{
			Invoke("SaveCallDate", new HashObject("hs", hs), onSuccess);
		}

		public void SaveCallDate(IHashObject hs)
		{
			Invoke("SaveCallDate", new HashObject("hs", hs));
		}

		public void GetAffix(IHashObject hs, WebServiceSucceedEventHandler<IList> onSuccess)
		{
			Invoke<IList>("GetAffix", new HashObject("hs", hs), onSuccess);
		}

		public IList GetAffix(IHashObject hs)
		{
			return Invoke<IList>("GetAffix", new HashObject("hs", hs));
		}

		public void GetTimerMessage(int Vchcode, WebServiceSucceedEventHandler<IList> onSuccess)
		{
			Invoke<IList>("GetTimerMessage", new HashObject("Vchcode", Vchcode), onSuccess);
		}

		public IList GetTimerMessage(int Vchcode)
		{
			return Invoke<IList>("GetTimerMessage", new HashObject("Vchcode", Vchcode));
		}

		/// <summary>
		/// GetUpload exists only in callback form, so there is no overload that returns the string
		/// directly.
		/// </summary>
		public void GetUpload(string filename, WebServiceSucceedEventHandler<string> onSuccess)
		{
			Invoke<string>("GetUpload", new HashObject("filename", filename), onSuccess);
		}

		public void UpdateAffix(IHashObject hs, WebServiceSucceedEventHandler<int> onSuccess)
		{
			Invoke<int>("UpdateAffix", new HashObject("hs", hs), onSuccess);
		}

		public int UpdateAffix(IHashObject hs)
		{
			return Invoke<int>("UpdateAffix", new HashObject("hs", hs));
		}

		public void DeleteAffix(IHashObject hs, WebServiceSucceedEventHandler onSuccess)
		{
			Invoke("DeleteAffix", new HashObject("hs", hs), onSuccess);
		}

		public void DeleteAffix(IHashObject hs)
		{
			Invoke("DeleteAffix", new HashObject("hs", hs));
		}

		/// <summary>
		/// SaveAffix sends the hs bag together with a list under the key "list" in one HashObject.
		/// </summary>
		public void SaveAffix(IHashObject hs, IList list, WebServiceSucceedEventHandler onSuccess)
		{
			Invoke("SaveAffix", new HashObject("hs", hs, "list", list), onSuccess);
		}

		public void SaveAffix(IHashObject hs, IList list)
		{
			Invoke("SaveAffix", new HashObject("hs", hs, "list", list));
		}

		/// <summary>
		/// Takes no arguments and yields the new task number as a string.
		/// </summary>
		public void GetNewTaskNo(WebServiceSucceedEventHandler<string> onSuccess)
		{
			Invoke<string>("GetNewTaskNo", new HashObject(), onSuccess);
		}

		public string GetNewTaskNo()
		{
			return Invoke<string>("GetNewTaskNo", new HashObject());
		}

		/// <summary>
		/// Two ints travel under "Vchcode" and "PartakerType". No range check happens here, so any
		/// int reaches the remote method.
		/// </summary>
		public void GetPartaker(int Vchcode, int PartakerType, WebServiceSucceedEventHandler<IList> onSuccess)
		{
			Invoke<IList>("GetPartaker", new HashObject("Vchcode", Vchcode, "PartakerType", PartakerType), onSuccess);
		}

		public IList GetPartaker(int Vchcode, int PartakerType)
		{
			return Invoke<IList>("GetPartaker", new HashObject("Vchcode", Vchcode, "PartakerType", PartakerType));
		}
		/// <summary>
		/// 删除方法
		/// </summary>
		public void Delete(IHashObject hs, WebServiceSucceedEventHandler onSuccess)
		{
			// Sends the hs bag under the key "hs", whereas MySoftWareServiceProxy.Delete uses the
			// key "param".
			Invoke("Delete", new HashObject("hs", hs), onSuccess);
		}

		/// <summary>
		/// 删除方法
		/// </summary>
		public void Delete(IHashObject hs)
		{
			Invoke("Delete", new HashObject("hs", hs));
		}

		/// <summary>
		/// The status comes back as an int rather than a bool, so callers compare numeric values.
		/// </summary>
		public void GetIsOver(int vchcode, WebServiceSucceedEventHandler<int> onSuccess)
		{
			Invoke<int>("GetIsOver", new HashObject("vchcode", vchcode), onSuccess);
		}

		public int GetIsOver(int vchcode)
		{
			return Invoke<int>("GetIsOver", new HashObject("vchcode", vchcode));
		}

		public void IsReNumber(string Number, WebServiceSucceedEventHandler<bool> onSuccess)
		{
			Invoke<bool>("IsReNumber", new HashObject("Number", Number), onSuccess);
		}

		public bool IsReNumber(string Number)
		{
			return Invoke<bool>("IsReNumber", new HashObject("Number", Number));
		}
	}

}

#pragma warning restore 1591
