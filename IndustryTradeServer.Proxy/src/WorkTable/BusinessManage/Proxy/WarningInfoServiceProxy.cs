/*
 * Every method calls the inherited Invoke with a service method name and a HashObject of named
 * arguments, then either passes the result to a callback or returns it. Calls that take no
 * parameters send an empty HashObject. The two Set calls use the non-generic Invoke and return no
 * value. HasLimit, GetTreeViewTable, CheckAPLimit and CheckARLimit exist only in callback form.
 */
using System.Collections.Generic;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Carpa.Net;
namespace IndustryTradeServer.WorkTable.BusinessManage.Proxy
{
	/// <summary>预警提示页面后台服务接口</summary>
	public class WarningInfoServiceProxy : PageServiceProxy
	{ //【请勿修改下行注释】
		//method list:
		//GetWarningStatus,HasLimit,CheckLimit,CheckWarningTypeRights,GetTreeViewTable,SetAutoShowPage,CheckAPLimit,GetEarlyDays,CheckARLimit,SetFirstDisplayWarning,GetFirstDisplayWarning
		public WarningInfoServiceProxy()
			: base("IndustryTradeServer/IndustryTradeServer.WorkTable.BusinessManage.WarningInfoService.ajax")
		{
		}
		public void GetWarningStatus(WebServiceSucceedEventHandler<IList> onSuccess)
		{
			// The empty HashObject carries no arguments, and the result is an untyped IList that
			// the caller must interpret.
			this.Invoke<IList>("GetWarningStatus",new HashObject(), onSuccess);
		}
		public IList GetWarningStatus()
		{
			return this.Invoke<IList>("GetWarningStatus",new HashObject());
		}
		/// <summary>
		/// Takes the same functionNo as CheckLimit but returns an IHashObject instead of a bool,
		/// and has no blocking overload.
		/// </summary>
		public void HasLimit(int functionNo,WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			this.Invoke<IHashObject>("HasLimit",new HashObject(new string[]{"functionNo"},new object[]{functionNo}), onSuccess);
		}
		public void CheckLimit(int functionNo,WebServiceSucceedEventHandler<bool> onSuccess)
		{
			this.Invoke<bool>("CheckLimit",new HashObject(new string[]{"functionNo"},new object[]{functionNo}), onSuccess);
		}
		public bool CheckLimit(int functionNo)
		{
			return this.Invoke<bool>("CheckLimit",new HashObject(new string[]{"functionNo"},new object[]{functionNo}));
		}
		public void CheckWarningTypeRights(int FuncNo,int DeNo,WebServiceSucceedEventHandler<bool> onSuccess)
		{
			// The keys keep their capitalised spelling, FuncNo and DeNo, and the two values pair
			// with them by position.
			this.Invoke<bool>("CheckWarningTypeRights",new HashObject(new string[]{"FuncNo","DeNo"},new object[]{FuncNo,DeNo}), onSuccess);
		}
		public bool CheckWarningTypeRights(int FuncNo,int DeNo)
		{
			return this.Invoke<bool>("CheckWarningTypeRights",new HashObject(new string[]{"FuncNo","DeNo"},new object[]{FuncNo,DeNo}));
		}
		public void GetTreeViewTable(WebServiceSucceedEventHandler<IList> onSuccess)
		{
			this.Invoke<IList>("GetTreeViewTable",new HashObject(), onSuccess);
		}
		public void SetAutoShowPage(int stats,WebServiceSucceedEventHandler onSuccess)
		{
			// The value is sent under key "stats". The handler is the non-generic kind, so
			// onSuccess receives no result.
			this.Invoke("SetAutoShowPage",new HashObject(new string[]{"stats"},new object[]{stats}), onSuccess);
		}
		public void CheckAPLimit(WebServiceSucceedEventHandler<bool> onSuccess)
		{
			this.Invoke<bool>("CheckAPLimit",new HashObject(), onSuccess);
		}
		public void GetEarlyDays(int TreeType,WebServiceSucceedEventHandler<int> onSuccess)
		{
			// The key here is "TreeType" with a capital T, while SetFirstDisplayWarning sends
			// "treeType"; each key must stay exactly as written.
			this.Invoke<int>("GetEarlyDays",new HashObject(new string[]{"TreeType"},new object[]{TreeType}), onSuccess);
		}
		public int GetEarlyDays(int TreeType)
		{
			return this.Invoke<int>("GetEarlyDays",new HashObject(new string[]{"TreeType"},new object[]{TreeType}));
		}
		public void CheckARLimit(WebServiceSucceedEventHandler<bool> onSuccess)
		{
			this.Invoke<bool>("CheckARLimit",new HashObject(), onSuccess);
		}
		public void SetFirstDisplayWarning(string operatorID,int treeType,WebServiceSucceedEventHandler onSuccess)
		{
			// Writes the value that GetFirstDisplayWarning reads back: both key on operatorID, and
			// this call also sends the int treeType.
			this.Invoke("SetFirstDisplayWarning",new HashObject(new string[]{"operatorID","treeType"},new object[]{operatorID,treeType}), onSuccess);
		}
		public void GetFirstDisplayWarning(string operatorID,WebServiceSucceedEventHandler<int> onSuccess)
		{
			this.Invoke<int>("GetFirstDisplayWarning",new HashObject(new string[]{"operatorID"},new object[]{operatorID}), onSuccess);
		}
		public int GetFirstDisplayWarning(string operatorID)
		{
			return this.Invoke<int>("GetFirstDisplayWarning",new HashObject(new string[]{"operatorID"},new object[]{operatorID}));
		}
	}
}
