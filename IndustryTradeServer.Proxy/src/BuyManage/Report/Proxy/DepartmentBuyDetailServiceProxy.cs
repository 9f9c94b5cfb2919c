/*
 * Proxy bound to the DepartmentBuyDetailService path. It keeps the calls inherited from
 * BuyDetailBaseServiceProxy and adds two callback-only lookups. Each lookup sends a caller-built
 * IHashObject under the single key "obj" and returns an IHashObject through onSuccess.
 */
using System;
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.BuyManage.Report.Proxy
{
    public class DepartmentBuyDetailServiceProxy : BuyDetailBaseServiceProxy
    {
		public DepartmentBuyDetailServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.BuyManage.Report.DepartmentBuyDetailService.ajax")
		{
		}

		public void GetDetailByStock(IHashObject obj, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			Invoke<IHashObject>("GetDetailByStock", new HashObject(new String[] { "obj" }, new Object[] { obj }), onSuccess, null);
		}

		public void GetDetailByStockOther(IHashObject obj, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			Invoke<IHashObject>("GetDetailByStockOther", new HashObject(new String[] { "obj" }, new Object[] { obj }), onSuccess, null);
		}
	}
}
