/*
 * Fetches bill data from the BillBuyQMCheckService endpoint, adding to what BillParentServiceProxy
 * provides. LoadOtherBillData and both LoadBuildData overloads put their arguments under fixed
 * string keys and receive an IHashObject, either in a callback or as a return value. The two
 * LoadBuildData overloads build the same table, so a key changed in one must be changed in the
 * other.
 */
using CommonServer.Bills.Proxy;
using Carpa.Collections;
using Carpa.Net;
namespace IndustryTradeServer.BuyManage.Bills.Proxy
{
	public class BillBuyQMCheckServiceProxy : BillParentServiceProxy
	{
		public BillBuyQMCheckServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.BuyManage.Bills.BillBuyQMCheckService.ajax")
		{
		}
		public void LoadOtherBillData(string vchcodes, string dlyorders, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			// vchcodes and dlyorders go out as the caller's strings; nothing here splits or checks
			// them.
			base.Invoke<IHashObject>("LoadOtherBillData", new HashObject
			{
				{
					"vchcodes",
					vchcodes
				},

				{
					"dlyorders",
					dlyorders
				}
			}, onSuccess, null);
		}
		public void LoadBuildData(int sourcevchvode, int sourcevchtype, int dvchtype, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			// The key "sourcevchvode" is sent exactly as spelled, whatever the C# parameter is
			// named, so renaming the parameter changes nothing on the wire.
			base.Invoke<IHashObject>("LoadBuildData", new HashObject
			{
				{
					"sourcevchvode",
					sourcevchvode
				},

				{
					"sourcevchtype",
					sourcevchtype
				},

				{
					"dvchtype",
					dvchtype
				}
			}, onSuccess, null);
		}
		public IHashObject LoadBuildData(int sourcevchvode, int sourcevchtype, int dvchtype)
		{
			return base.Invoke<IHashObject>("LoadBuildData", new HashObject
			{
				{
					"sourcevchvode",
					sourcevchvode
				},

				{
					"sourcevchtype",
					sourcevchtype
				},

				{
					"dvchtype",
					dvchtype
				}
			});
		}
	}
}
