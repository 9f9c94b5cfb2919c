/*
 * Proxy for a stock bill service that adds two loaders on top of BillParentServiceProxy. Each
 * builds a HashObject from an array of key names followed by the values in the same order, and
 * hands the IHashObject result to onSuccess.
 */
using CommonServer.Bills.Proxy;
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.StockManage.Bills.Proxy
{
	public class BillGainServiceProxy : BillParentServiceProxy
	{
		public BillGainServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.StockManage.Bills.BillGainService.ajax")
		{
		}

		public void LoadOtherBill(int vchcode, int vchtype, int billtype, string dlyorders, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			Invoke<IHashObject>("LoadOtherBill", new HashObject(new string[]{"vchcode", "vchtype", "billtype", "dlyorders"}, vchcode, vchtype, billtype, dlyorders), onSuccess, null);
		}

		public void LoadBuildData(int sourcevchvode, int sourcevchtype, int dvchtype, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			// The key is spelled sourcevchvode, the same as the parameter. The key string, not the
			// C# parameter name, labels the value, so renaming the parameter alone changes nothing
			// that is sent.
			Invoke<IHashObject>("LoadBuildData", new HashObject(new string[]{"sourcevchvode", "sourcevchtype", "dvchtype"}, sourcevchvode, sourcevchtype, dvchtype), onSuccess, null);
		}
	}
}
