/*
 * Client proxy for the BillExpenseWipeOutService path on top of BillParentServiceProxy. It adds a
 * call that loads another bill by vchcode and vchtype, and a check for a source bill.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Carpa.Collections;
using Carpa.Net;


namespace IndustryTradeServer.CAManage.Bills.Proxy
{
	public class BillExpenseWipeOutServiceProxy : CommonServer.Bills.Proxy.BillParentServiceProxy
	{
		public BillExpenseWipeOutServiceProxy()
			: base("IndustryTradeServer/IndustryTradeServer.CAManage.Bills.BillExpenseWipeOutService.ajax")
		{
		}
		
		/// <summary>
		/// vchcode comes before vchtype here, the reverse of CheckHasSourceBill below, so callers
		/// must watch the argument order.
		/// </summary>
		public void LoadOtherBill(int vchcode,int vchtype,Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess) 
		{
			Invoke<Carpa.Collections.IHashObject>("LoadOtherBill", new Carpa.Collections.HashObject(new String[] { "vchcode","vchtype"}, new object[] { vchcode, vchtype}), onSuccess);
		}
		
		public void CheckHasSourceBill(int vchtype,int vchcode,Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess) 
		{
			Invoke<bool>("CheckHasSourceBill", new Carpa.Collections.HashObject(new String[] { "vchtype","vchcode"}, new object[] { vchtype, vchcode}), onSuccess);
		}
		
		/// <summary>
		/// Returns the bool directly instead of through a handler, sending the same keys as the
		/// overload above.
		/// </summary>
		public bool CheckHasSourceBill(int vchtype,int vchcode) 
		{
			return Invoke<bool>("CheckHasSourceBill", new Carpa.Collections.HashObject(new String[] { "vchtype","vchcode"}, new object[] { vchtype, vchcode}));
		}
	}
}
