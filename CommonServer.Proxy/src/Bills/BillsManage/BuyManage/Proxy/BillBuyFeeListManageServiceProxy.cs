/*
 * Exposes the bill operations for one bill type, each in a callback form and a direct-return form.
 * Every call wraps the caller's single IHashObject under one key and returns an IHashObject, so
 * callers build and read all bill fields themselves. The constructor passes this service's path up
 * through the bill-manage base proxy, which this class extends.
 */
using Carpa.Net;
using Carpa.Collections;

namespace CommonServer.Bills.BillsManage.BuyManage.Proxy
{
	public class BillBuyFeeListManageServiceProxy : CommonServer.Bills.BillsManage.Proxy.BillManageServiceProxy
	{
		public BillBuyFeeListManageServiceProxy() : base("CommonServer/CommonServer.Bills.BillsManage.BuyManage.BillBuyFeeListManageService.ajax") { }
        public void LoadBillData(IHashObject loadParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			Invoke("LoadBillData", new HashObject(new string[]{"loadParams"}, loadParams), onSuccess);
		}
        /// <summary>
        /// This is the direct-return counterpart: the result comes back as the return value instead
        /// of through onSuccess.
        /// </summary>
        public IHashObject LoadBillData(IHashObject loadParams)
		{
			return Invoke<IHashObject>("LoadBillData", new HashObject(new string[]{"loadParams"}, loadParams));
		}
		/// <summary>
		/// From here on the wrapping key is ABillParams rather than loadParams. For each call, the
		/// key in the array and the argument after it must stay aligned.
		/// </summary>
		public void DeleteBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			Invoke("DeleteBill", new HashObject(new string[]{"ABillParams"}, ABillParams), onSuccess);
		}
		public IHashObject DeleteBill(IHashObject ABillParams)
		{
			return Invoke<IHashObject>("DeleteBill", new HashObject(new string[]{"ABillParams"}, ABillParams));
		}
		public void AuditingBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			Invoke("AuditingBill", new HashObject(new string[]{"ABillParams"}, ABillParams), onSuccess);
		}
		public IHashObject AuditingBill(IHashObject ABillParams)
		{
			return Invoke<IHashObject>("AuditingBill", new HashObject(new string[]{"ABillParams"}, ABillParams));
		}
		public void SaveBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			Invoke("SaveBill", new HashObject(new string[]{"ABillParams"}, ABillParams), onSuccess);
		}
		public IHashObject SaveBill(IHashObject ABillParams)
		{
			return Invoke<IHashObject>("SaveBill", new HashObject(new string[]{"ABillParams"}, ABillParams));
		}
		public void CheckBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			Invoke("CheckBill", new HashObject(new string[]{"ABillParams"}, ABillParams), onSuccess);
		}
		public IHashObject CheckBill(IHashObject ABillParams)
		{
			return Invoke<IHashObject>("CheckBill", new HashObject(new string[]{"ABillParams"}, ABillParams));
		}
	}
}
