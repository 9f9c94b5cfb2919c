/*
 * Proxy for a remote inquire-price bill service. It saves a bill object, loads product details by
 * ptypeid, loads detail rows by vchcode and reads customer information by btypeId. Each method
 * wraps its arguments in a HashObject under the parameter's own name and calls the inherited
 * Invoke with the remote method name.
 */
#pragma warning disable 1591

namespace IndustryTradeServer.BuyManage.Bills.Proxy
{
	using System.Collections;
	using System.Collections.Generic;
	using Carpa.Net;
	using Carpa.Collections;
	
	public partial class BillInquirePriceAUServiceProxy : PageServiceProxy
	{
		public BillInquirePriceAUServiceProxy() :
				base("IndustryTradeServer/IndustryTradeServer.BuyManage.Bills.BillInquirePriceAUService.ajax")
		{
		}

		public void SaveData(IHashObject obj, WebServiceSucceedEventHandler<bool> onSuccess)
		{
			Invoke<bool>("SaveData", new HashObject("obj", obj), onSuccess);
		}

		public void GetPTypeDetail(string ptypeid, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			Invoke<IHashObject>("GetPTypeDetail", new HashObject("ptypeid", ptypeid), onSuccess);
		}

		public void GetDetailByCode(int vchcode, WebServiceSucceedEventHandler<IList> onSuccess)
		{
			// The int vchcode is sent boxed inside the HashObject, and the result arrives as an
			// untyped IList that callers must cast element by element.
			Invoke<IList>("GetDetailByCode", new HashObject("vchcode", vchcode), onSuccess);
		}

		/// <summary>
		/// 按客户Id，获取客户相关信息（包含任务跟踪合同号）
		/// </summary>
		public void GetBtypeInfo(string btypeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			Invoke<IHashObject>("GetBtypeInfo", new HashObject("btypeId", btypeId), onSuccess);
		}


		/// <summary>
		/// 按客户Id，获取客户相关信息（包含任务跟踪合同号）
		/// </summary>
		public IHashObject GetBtypeInfo(string btypeId)
		{
			return Invoke<IHashObject>("GetBtypeInfo", new HashObject("btypeId", btypeId));
		}

	}

}

#pragma warning restore 1591
