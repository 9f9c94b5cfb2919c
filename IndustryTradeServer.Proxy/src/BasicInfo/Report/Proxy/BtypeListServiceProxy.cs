/*
 * Forwards list requests to the service path given in the constructor: each call packs its
 * arguments into a HashObject under fixed key strings and sends it by method name through the
 * inherited Invoke. Two calls come in a callback form and a blocking form that returns the result,
 * while DeleteBtypeOtherCode has only the callback form.
 */
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Carpa.Net;
namespace IndustryTradeServer.BasicInfo.Report.Proxy
{
	/// <summary>往来单位列表服务的代理类</summary>
	public class BtypeListServiceProxy : CommonServer.Report.Proxy.BaseListServiceProxy
	{ 
		//method list:
		//GetBtypeList, GetBtypeOtherCodeFullName, DeleteBtypeOtherCode
		public BtypeListServiceProxy()
			: base("IndustryTradeServer/IndustryTradeServer.BasicInfo.Report.BtypeListService.ajax")
		{
		}
		public void GetBtypeList(string btypeid, int isclient, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			// Keys and values pair by position in the two arrays, so both must stay aligned when
			// an argument is added.
			this.Invoke<IHashObject>("GetBtypeList", new HashObject(new string[]{"btypeid","isclient"},new object[]{btypeid,isclient}), onSuccess);
		}
		
		public IHashObject GetBtypeList(string btypeid, int isclient)
		{
			return this.Invoke<IHashObject>("GetBtypeList", new HashObject(new string[]{"btypeid","isclient"},new object[]{btypeid,isclient}));
		}

		public void GetBtypeOtherCodeFullName(string btypeid, WebServiceSucceedEventHandler<string> onSuccess)
		{
			this.Invoke<string>("GetBtypeOtherCodeFullName", new HashObject(new string[]{"btypeid"},new object[]{btypeid}), onSuccess);
		}
		
		public string GetBtypeOtherCodeFullName(string btypeid)
		{
			return this.Invoke<string>("GetBtypeOtherCodeFullName", new HashObject(new string[]{"btypeid"},new object[]{btypeid}));
		}

		/// <summary>
		/// The argument is sent under key "ptypeid", and the non-generic handler means no result
		/// value is passed back.
		/// </summary>
		public void DeleteBtypeOtherCode(string ptypeid, WebServiceSucceedEventHandler onSuccess)
		{
			this.Invoke("DeleteBtypeOtherCode", new HashObject(new string[]{"ptypeid"},new object[]{ptypeid}), onSuccess);
		}
	}
}
