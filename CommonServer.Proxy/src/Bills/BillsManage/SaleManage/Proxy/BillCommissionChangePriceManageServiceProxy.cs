/*
 * Proxy for the BillCommissionChangePriceManageService endpoint, built on the shared
 * bill-management proxy base. Its five operations match the payment bill proxy name for name and
 * key for key; only the endpoint path differs. Each operation has a callback overload and a direct
 * IHashObject-returning overload.
 */
using Carpa.Collections;
using Carpa.Net;

using CommonServer.Bills.BillsManage.Proxy;

namespace CommonServer.Bills.BillsManage.SaleManage.Proxy
{
	///<summary>
	///手续费调价单
	///</summary>
	public class BillCommissionChangePriceManageServiceProxy : BillManageServiceProxy
	{
		///<summary>
		///构造代理类
		///</summary>
		public BillCommissionChangePriceManageServiceProxy()
			:base("CommonServer/CommonServer.Bills.BillsManage.SaleManage.BillCommissionChangePriceManageService.ajax")
		{
		}
		/// <summary>
		/// The load parameters travel under the key "loadParams"; the other operations in this
		/// class use "ABillParams".
		/// </summary>
		public void LoadBillData(IHashObject loadParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			this.Invoke<IHashObject>("LoadBillData", new HashObject(new string[]{"loadParams"},new object[]{loadParams}),onSuccess);
		}
		public IHashObject LoadBillData(IHashObject loadParams)
		{
			return this.Invoke<IHashObject>("LoadBillData", new HashObject(new string[]{"loadParams"},new object[]{loadParams}));
		}
		/// <summary>
		/// DeleteBill, AuditingBill, SaveBill and CheckBill build identical argument hashes, so the
		/// method name string is the only thing that distinguishes them.
		/// </summary>
		public void DeleteBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			this.Invoke<IHashObject>("DeleteBill", new HashObject(new string[]{"ABillParams"},new object[]{ABillParams}),onSuccess);
		}
		public IHashObject DeleteBill(IHashObject ABillParams)
		{
			return this.Invoke<IHashObject>("DeleteBill", new HashObject(new string[]{"ABillParams"},new object[]{ABillParams}));
		}
		public void AuditingBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			this.Invoke<IHashObject>("AuditingBill", new HashObject(new string[]{"ABillParams"},new object[]{ABillParams}),onSuccess);
		}
		/// <summary>
		/// Direct overloads return Invoke's IHashObject result; the callback overloads return
		/// nothing and deliver the result to onSuccess.
		/// </summary>
		public IHashObject AuditingBill(IHashObject ABillParams)
		{
			return this.Invoke<IHashObject>("AuditingBill", new HashObject(new string[]{"ABillParams"},new object[]{ABillParams}));
		}
		public void SaveBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			this.Invoke<IHashObject>("SaveBill", new HashObject(new string[]{"ABillParams"},new object[]{ABillParams}),onSuccess);
		}
		public IHashObject SaveBill(IHashObject ABillParams)
		{
			return this.Invoke<IHashObject>("SaveBill", new HashObject(new string[]{"ABillParams"},new object[]{ABillParams}));
		}
		public void CheckBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			this.Invoke<IHashObject>("CheckBill", new HashObject(new string[]{"ABillParams"},new object[]{ABillParams}),onSuccess);
		}
		/// <summary>
		/// CheckBill uses the same one-entry hash as SaveBill, so the same parameter object can be
		/// passed to both.
		/// </summary>
		public IHashObject CheckBill(IHashObject ABillParams)
		{
			return this.Invoke<IHashObject>("CheckBill", new HashObject(new string[]{"ABillParams"},new object[]{ABillParams}));
		}
	}
}
