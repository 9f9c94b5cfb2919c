/*
 * Client proxy for an expense-related bill service whose address is the .ajax path handed to the
 * base constructor. LoadBillData, DeleteBill, AuditingBill, SaveBill and CheckBill each have a
 * callback overload and a returning overload. Each overload builds a one-key HashObject from its
 * argument and calls the inherited Invoke with the operation name, typed to IHashObject. No state
 * is kept between calls; the endpoint string set at construction is the only thing the overloads
 * share.
 */
using Carpa.Collections;
using Carpa.Net;

namespace CommonServer.Bills.BillsManage.CAManage.Proxy
{
	/// <summary>代理类:CAManage.BillExpenseWipeOutManageService</summary>
	/// <remarks>CommonServer.Bills.BillsManage.CAManage.BillExpenseWipeOutManageService.cs(类型:CommonServer.Bills.BillsManage.CAManage.BillExpenseWipeOutManageService)</remarks>
	public class BillExpenseWipeOutManageServiceProxy : CommonServer.Bills.BillsManage.Proxy.BillManageServiceProxy
	{
		/// <summary>构造CAManage.BillExpenseWipeOutManageService代理实例</summary>
		public BillExpenseWipeOutManageServiceProxy() : base("CommonServer/CommonServer.Bills.BillsManage.CAManage.BillExpenseWipeOutManageService.ajax") {}
		
		/// <summary>方法:LoadBillData</summary>
		/// <remarks>根据参数过滤单据主表数据
		/// </remarks>
		public void LoadBillData(Carpa.Collections.IHashObject loadParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			// The filter object is sent as "loadParams". The reply goes to onSuccess, and null is
			// supplied as Invoke's final argument.
			base.Invoke<Carpa.Collections.IHashObject>("LoadBillData", new Carpa.Collections.HashObject(new string[] {"loadParams"}, new object[] {loadParams}), onSuccess, null);
		}
		
		/// <summary>方法:LoadBillData</summary>
		/// <remarks>根据参数过滤单据主表数据
		/// </remarks>
		public Carpa.Collections.IHashObject LoadBillData(Carpa.Collections.IHashObject loadParams)
		{
			// The synchronous variant of the load returns the IHashObject from Invoke as is.
			return base.Invoke<Carpa.Collections.IHashObject>("LoadBillData", new Carpa.Collections.HashObject(new string[] {"loadParams"}, new object[] {loadParams}));
		}
		
		/// <summary>方法:DeleteBill</summary>
		/// <remarks>删除单据
		/// </remarks>
		public void DeleteBill(Carpa.Collections.IHashObject ABillParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			// The delete call keys its argument as "ABillParams". The argument name and the key
			// must match the remote parameter spelling exactly.
			base.Invoke<Carpa.Collections.IHashObject>("DeleteBill", new Carpa.Collections.HashObject(new string[] {"ABillParams"}, new object[] {ABillParams}), onSuccess, null);
		}
		
		/// <summary>方法:DeleteBill</summary>
		/// <remarks>删除单据
		/// </remarks>
		public Carpa.Collections.IHashObject DeleteBill(Carpa.Collections.IHashObject ABillParams)
		{
			// The returning delete hands Invoke's result to the caller with no checking in this
			// class.
			return base.Invoke<Carpa.Collections.IHashObject>("DeleteBill", new Carpa.Collections.HashObject(new string[] {"ABillParams"}, new object[] {ABillParams}));
		}
		
		/// <summary>方法:AuditingBill</summary>
		/// <remarks>审核单据
		/// </remarks>
		public void AuditingBill(Carpa.Collections.IHashObject ABillParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			// The audit request differs from the delete request only in the operation string
			// passed first to Invoke.
			base.Invoke<Carpa.Collections.IHashObject>("AuditingBill", new Carpa.Collections.HashObject(new string[] {"ABillParams"}, new object[] {ABillParams}), onSuccess, null);
		}
		
		/// <summary>方法:AuditingBill</summary>
		/// <remarks>审核单据
		/// </remarks>
		public Carpa.Collections.IHashObject AuditingBill(Carpa.Collections.IHashObject ABillParams)
		{
			// The returning audit yields the service's IHashObject reply directly.
			return base.Invoke<Carpa.Collections.IHashObject>("AuditingBill", new Carpa.Collections.HashObject(new string[] {"ABillParams"}, new object[] {ABillParams}));
		}
		
		/// <summary>方法:SaveBill</summary>
		/// <remarks>保存单据
		/// </remarks>
		public void SaveBill(Carpa.Collections.IHashObject ABillParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			// For the save request, the whole bill payload travels as the single value under
			// "ABillParams". onSuccess gets the reply.
			base.Invoke<Carpa.Collections.IHashObject>("SaveBill", new Carpa.Collections.HashObject(new string[] {"ABillParams"}, new object[] {ABillParams}), onSuccess, null);
		}
		
		/// <summary>方法:SaveBill</summary>
		/// <remarks>保存单据
		/// </remarks>
		public Carpa.Collections.IHashObject SaveBill(Carpa.Collections.IHashObject ABillParams)
		{
			// The returning save mirrors the callback form. Both must use the same method name and
			// key.
			return base.Invoke<Carpa.Collections.IHashObject>("SaveBill", new Carpa.Collections.HashObject(new string[] {"ABillParams"}, new object[] {ABillParams}));
		}
		
		/// <summary>方法:CheckBill</summary>
		/// <remarks>核销单据
		/// </remarks>
		public void CheckBill(Carpa.Collections.IHashObject ABillParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			// The check request is sent the same way as the other four operations, and its result
			// arrives via onSuccess.
			base.Invoke<Carpa.Collections.IHashObject>("CheckBill", new Carpa.Collections.HashObject(new string[] {"ABillParams"}, new object[] {ABillParams}), onSuccess, null);
		}
		
		/// <summary>方法:CheckBill</summary>
		/// <remarks>核销单据
		/// </remarks>
		public Carpa.Collections.IHashObject CheckBill(Carpa.Collections.IHashObject ABillParams)
		{
			// The returning check gives back Invoke's IHashObject unchanged.
			return base.Invoke<Carpa.Collections.IHashObject>("CheckBill", new Carpa.Collections.HashObject(new string[] {"ABillParams"}, new object[] {ABillParams}));
		}
	}
}
