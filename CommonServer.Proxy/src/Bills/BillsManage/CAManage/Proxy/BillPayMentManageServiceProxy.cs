/*
 * Proxy for the BillPayMentManageService endpoint, layered on the shared bill-management proxy
 * base. It covers loading, deleting, auditing, saving and checking a bill, each offered both with
 * a success callback and as a direct call returning IHashObject. Every call sends a single hash
 * argument: LoadBillData under "loadParams", the rest under "ABillParams".
 */
using Carpa.Collections;
using Carpa.Net;

using CommonServer.Bills.BillsManage.Proxy;

namespace CommonServer.Bills.BillsManage.CAManage.Proxy
{
	///<summary>
	///付款单
	///</summary>
	public class BillPayMentManageServiceProxy : BillManageServiceProxy
	{
		///<summary>
		///构造代理类
		///</summary>
		public BillPayMentManageServiceProxy()
			:base("CommonServer/CommonServer.Bills.BillsManage.CAManage.BillPayMentManageService.ajax")
		{
		}
		/// <summary>
		/// Callback form: the result reaches onSuccess rather than being returned.
		/// </summary>
		public void LoadBillData(IHashObject loadParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			this.Invoke<IHashObject>("LoadBillData", new HashObject(new string[]{"loadParams"},new object[]{loadParams}),onSuccess);
		}
		/// <summary>
		/// Direct form of the same call; it returns whatever Invoke yields for the IHashObject
		/// result type.
		/// </summary>
		public IHashObject LoadBillData(IHashObject loadParams)
		{
			return this.Invoke<IHashObject>("LoadBillData", new HashObject(new string[]{"loadParams"},new object[]{loadParams}));
		}
		/// <summary>
		/// The caller's hash is nested, not merged: the outgoing hash holds one entry,
		/// "ABillParams", whose value is the caller's object.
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
		public IHashObject AuditingBill(IHashObject ABillParams)
		{
			return this.Invoke<IHashObject>("AuditingBill", new HashObject(new string[]{"ABillParams"},new object[]{ABillParams}));
		}
		/// <summary>
		/// Save and check use the same one-key wrapping as delete and audit, so only the method
		/// name string tells the calls apart.
		/// </summary>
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
		public IHashObject CheckBill(IHashObject ABillParams)
		{
			return this.Invoke<IHashObject>("CheckBill", new HashObject(new string[]{"ABillParams"},new object[]{ABillParams}));
		}
	}
}
