/*
 * Client proxy for a loss-type stock bill service at the .ajax URL fixed by the constructor. It
 * offers load, delete, audit, save and check, each twice: once with an onSuccess callback and once
 * returning the IHashObject. Each overload wraps its argument in a one-pair HashObject and calls
 * base.Invoke with the operation name, so the request content is identical between the two forms
 * of an operation.
 */
using Carpa.Collections;
using Carpa.Net;

namespace CommonServer.Bills.BillsManage.StockManage.Proxy
{
	/// <summary>代理类:StockManage.BillLoseManageService</summary>
	/// <remarks>CommonServer.Bills.BillsManage.StockManage.BillLoseManageService.cs(类型:CommonServer.Bills.BillsManage.StockManage.BillLoseManageService)</remarks>
	public class BillLoseManageServiceProxy : CommonServer.Bills.BillsManage.Proxy.BillManageServiceProxy
	{
		/// <summary>构造StockManage.BillLoseManageService代理实例</summary>
		public BillLoseManageServiceProxy() : base("CommonServer/CommonServer.Bills.BillsManage.StockManage.BillLoseManageService.ajax") {}
		
		/// <summary>方法:LoadBillData</summary>
		/// <remarks>根据参数过滤单据主表数据
		/// </remarks>
		public void LoadBillData(Carpa.Collections.IHashObject loadParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			// The callback load sends "loadParams" and passes onSuccess and null to Invoke.
			// Nothing is returned here.
			base.Invoke<Carpa.Collections.IHashObject>("LoadBillData", new Carpa.Collections.HashObject(new string[] {"loadParams"}, new object[] {loadParams}), onSuccess, null);
		}
		
		/// <summary>方法:LoadBillData</summary>
		/// <remarks>根据参数过滤单据主表数据
		/// </remarks>
		public Carpa.Collections.IHashObject LoadBillData(Carpa.Collections.IHashObject loadParams)
		{
			// The returning load yields the IHashObject that Invoke produces for the same request.
			return base.Invoke<Carpa.Collections.IHashObject>("LoadBillData", new Carpa.Collections.HashObject(new string[] {"loadParams"}, new object[] {loadParams}));
		}
		
		/// <summary>方法:DeleteBill</summary>
		/// <remarks>删除单据
		/// </remarks>
		public void DeleteBill(Carpa.Collections.IHashObject ABillParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			// The delete call pairs the key "ABillParams" with the argument in parallel
			// one-element arrays.
			base.Invoke<Carpa.Collections.IHashObject>("DeleteBill", new Carpa.Collections.HashObject(new string[] {"ABillParams"}, new object[] {ABillParams}), onSuccess, null);
		}
		
		/// <summary>方法:DeleteBill</summary>
		/// <remarks>删除单据
		/// </remarks>
		public Carpa.Collections.IHashObject DeleteBill(Carpa.Collections.IHashObject ABillParams)
		{
			// The returning delete hands Invoke's reply straight back.
			return base.Invoke<Carpa.Collections.IHashObject>("DeleteBill", new Carpa.Collections.HashObject(new string[] {"ABillParams"}, new object[] {ABillParams}));
		}
		
		/// <summary>方法:AuditingBill</summary>
		/// <remarks>审核单据
		/// </remarks>
		public void AuditingBill(Carpa.Collections.IHashObject ABillParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			// The audit call is identical to DeleteBill apart from the "AuditingBill" operation
			// string.
			base.Invoke<Carpa.Collections.IHashObject>("AuditingBill", new Carpa.Collections.HashObject(new string[] {"ABillParams"}, new object[] {ABillParams}), onSuccess, null);
		}
		
		/// <summary>方法:AuditingBill</summary>
		/// <remarks>审核单据
		/// </remarks>
		public Carpa.Collections.IHashObject AuditingBill(Carpa.Collections.IHashObject ABillParams)
		{
			// The returning audit returns the service's IHashObject unchanged.
			return base.Invoke<Carpa.Collections.IHashObject>("AuditingBill", new Carpa.Collections.HashObject(new string[] {"ABillParams"}, new object[] {ABillParams}));
		}
		
		/// <summary>方法:SaveBill</summary>
		/// <remarks>保存单据
		/// </remarks>
		public void SaveBill(Carpa.Collections.IHashObject ABillParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			// The save call sends the whole bill object under one key and delivers the reply to
			// onSuccess.
			base.Invoke<Carpa.Collections.IHashObject>("SaveBill", new Carpa.Collections.HashObject(new string[] {"ABillParams"}, new object[] {ABillParams}), onSuccess, null);
		}
		
		/// <summary>方法:SaveBill</summary>
		/// <remarks>保存单据
		/// </remarks>
		public Carpa.Collections.IHashObject SaveBill(Carpa.Collections.IHashObject ABillParams)
		{
			// The returning save must keep the same operation name and key as its callback pair.
			return base.Invoke<Carpa.Collections.IHashObject>("SaveBill", new Carpa.Collections.HashObject(new string[] {"ABillParams"}, new object[] {ABillParams}));
		}
		
		/// <summary>方法:CheckBill</summary>
		/// <remarks>核销单据
		/// </remarks>
		public void CheckBill(Carpa.Collections.IHashObject ABillParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			// The check call forwards ABillParams, and its result arrives only through onSuccess.
			base.Invoke<Carpa.Collections.IHashObject>("CheckBill", new Carpa.Collections.HashObject(new string[] {"ABillParams"}, new object[] {ABillParams}), onSuccess, null);
		}
		
		/// <summary>方法:CheckBill</summary>
		/// <remarks>核销单据
		/// </remarks>
		public Carpa.Collections.IHashObject CheckBill(Carpa.Collections.IHashObject ABillParams)
		{
			// The returning check yields Invoke's IHashObject result directly.
			return base.Invoke<Carpa.Collections.IHashObject>("CheckBill", new Carpa.Collections.HashObject(new string[] {"ABillParams"}, new object[] {ABillParams}));
		}
	}
}
