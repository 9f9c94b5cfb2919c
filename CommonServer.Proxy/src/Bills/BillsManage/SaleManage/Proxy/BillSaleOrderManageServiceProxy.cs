/*
 * Client proxy for a sales-order bill service reached through the .ajax URL fixed in the
 * constructor. It exposes five operations in paired overloads, one delivering the result to a
 * WebServiceSucceedEventHandler and one returning it. Each overload packs its argument into a
 * HashObject with one name and one value before calling base.Invoke. The name string is what
 * identifies the argument on the wire.
 */
using Carpa.Collections;
using Carpa.Net;

namespace CommonServer.Bills.BillsManage.SaleManage.Proxy
{
	/// <summary>代理类:SaleManage.BillSaleOrderManageService</summary>
	/// <remarks>CommonServer.Bills.BillsManage.SaleManage.BillSaleOrderManageService.cs(类型:CommonServer.Bills.BillsManage.SaleManage.BillSaleOrderManageService)</remarks>
	public class BillSaleOrderManageServiceProxy : CommonServer.Bills.BillsManage.Proxy.BillManageServiceProxy
	{
		/// <summary>构造SaleManage.BillSaleOrderManageService代理实例</summary>
		public BillSaleOrderManageServiceProxy() : base("CommonServer/CommonServer.Bills.BillsManage.SaleManage.BillSaleOrderManageService.ajax") {}
		
		/// <summary>方法:LoadBillData</summary>
		/// <remarks>根据参数过滤单据主表数据
		/// </remarks>
		public void LoadBillData(Carpa.Collections.IHashObject loadParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			// The callback load passes onSuccess through to Invoke along with null. The loaded
			// header data is not returned from this method.
			base.Invoke<Carpa.Collections.IHashObject>("LoadBillData", new Carpa.Collections.HashObject(new string[] {"loadParams"}, new object[] {loadParams}), onSuccess, null);
		}
		
		/// <summary>方法:LoadBillData</summary>
		/// <remarks>根据参数过滤单据主表数据
		/// </remarks>
		public Carpa.Collections.IHashObject LoadBillData(Carpa.Collections.IHashObject loadParams)
		{
			// The returning load sends the identical "loadParams" request and yields the
			// IHashObject result.
			return base.Invoke<Carpa.Collections.IHashObject>("LoadBillData", new Carpa.Collections.HashObject(new string[] {"loadParams"}, new object[] {loadParams}));
		}
		
		/// <summary>方法:DeleteBill</summary>
		/// <remarks>删除单据
		/// </remarks>
		public void DeleteBill(Carpa.Collections.IHashObject ABillParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			// The delete request's name array and value array each hold one element, pairing
			// "ABillParams" with the argument.
			base.Invoke<Carpa.Collections.IHashObject>("DeleteBill", new Carpa.Collections.HashObject(new string[] {"ABillParams"}, new object[] {ABillParams}), onSuccess, null);
		}
		
		/// <summary>方法:DeleteBill</summary>
		/// <remarks>删除单据
		/// </remarks>
		public Carpa.Collections.IHashObject DeleteBill(Carpa.Collections.IHashObject ABillParams)
		{
			// The returning delete passes back Invoke's result directly.
			return base.Invoke<Carpa.Collections.IHashObject>("DeleteBill", new Carpa.Collections.HashObject(new string[] {"ABillParams"}, new object[] {ABillParams}));
		}
		
		/// <summary>方法:AuditingBill</summary>
		/// <remarks>审核单据
		/// </remarks>
		public void AuditingBill(Carpa.Collections.IHashObject ABillParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			// The audit request is built exactly like DeleteBill but names the "AuditingBill"
			// operation.
			base.Invoke<Carpa.Collections.IHashObject>("AuditingBill", new Carpa.Collections.HashObject(new string[] {"ABillParams"}, new object[] {ABillParams}), onSuccess, null);
		}
		
		/// <summary>方法:AuditingBill</summary>
		/// <remarks>审核单据
		/// </remarks>
		public Carpa.Collections.IHashObject AuditingBill(Carpa.Collections.IHashObject ABillParams)
		{
			// The returning audit hands the service's IHashObject to the caller.
			return base.Invoke<Carpa.Collections.IHashObject>("AuditingBill", new Carpa.Collections.HashObject(new string[] {"ABillParams"}, new object[] {ABillParams}));
		}
		
		/// <summary>方法:SaveBill</summary>
		/// <remarks>保存单据
		/// </remarks>
		public void SaveBill(Carpa.Collections.IHashObject ABillParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			// The save request puts the full bill object under one key. The reply goes to
			// onSuccess.
			base.Invoke<Carpa.Collections.IHashObject>("SaveBill", new Carpa.Collections.HashObject(new string[] {"ABillParams"}, new object[] {ABillParams}), onSuccess, null);
		}
		
		/// <summary>方法:SaveBill</summary>
		/// <remarks>保存单据
		/// </remarks>
		public Carpa.Collections.IHashObject SaveBill(Carpa.Collections.IHashObject ABillParams)
		{
			// The returning save keeps the same key and operation name as its callback twin.
			return base.Invoke<Carpa.Collections.IHashObject>("SaveBill", new Carpa.Collections.HashObject(new string[] {"ABillParams"}, new object[] {ABillParams}));
		}
		
		/// <summary>方法:CheckBill</summary>
		/// <remarks>核销单据
		/// </remarks>
		public void CheckBill(Carpa.Collections.IHashObject ABillParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			// The check call forwards ABillParams and delivers the reply only through onSuccess.
			base.Invoke<Carpa.Collections.IHashObject>("CheckBill", new Carpa.Collections.HashObject(new string[] {"ABillParams"}, new object[] {ABillParams}), onSuccess, null);
		}
		
		/// <summary>方法:CheckBill</summary>
		/// <remarks>核销单据
		/// </remarks>
		public Carpa.Collections.IHashObject CheckBill(Carpa.Collections.IHashObject ABillParams)
		{
			// The returning check yields the IHashObject produced by Invoke, unchanged.
			return base.Invoke<Carpa.Collections.IHashObject>("CheckBill", new Carpa.Collections.HashObject(new string[] {"ABillParams"}, new object[] {ABillParams}));
		}
	}
}
