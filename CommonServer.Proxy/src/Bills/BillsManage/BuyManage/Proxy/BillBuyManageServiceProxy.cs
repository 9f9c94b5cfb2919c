/*
 * Client proxy for a bill-management service at the .ajax URL given to the base constructor. Five
 * remote operations each come as a pair: one overload hands the IHashObject result to an onSuccess
 * callback, and the other returns it. Every call wraps its single argument in a one-entry
 * HashObject whose key names the remote parameter. It then passes the method name as a string to
 * the inherited Invoke.
 */
using Carpa.Collections;
using Carpa.Net;

namespace CommonServer.Bills.BillsManage.BuyManage.Proxy
{
	/// <summary>代理类:BuyManage.BillBuyManageService</summary>
	/// <remarks>CommonServer.Bills.BillsManage.BuyManage.BillBuyManageService.cs(类型:CommonServer.Bills.BillsManage.BuyManage.BillBuyManageService)</remarks>
	public class BillBuyManageServiceProxy : CommonServer.Bills.BillsManage.Proxy.BillManageServiceProxy
	{
		/// <summary>构造BuyManage.BillBuyManageService代理实例</summary>
		public BillBuyManageServiceProxy() : base("CommonServer/CommonServer.Bills.BillsManage.BuyManage.BillBuyManageService.ajax") {}
		
		/// <summary>方法:LoadBillData</summary>
		/// <remarks>根据参数过滤单据主表数据
		/// </remarks>
		public void LoadBillData(Carpa.Collections.IHashObject loadParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			// Invoke receives the method name, the wrapped argument, onSuccess and null. The
			// loaded data reaches onSuccess rather than being returned.
			base.Invoke<Carpa.Collections.IHashObject>("LoadBillData", new Carpa.Collections.HashObject(new string[] {"loadParams"}, new object[] {loadParams}), onSuccess, null);
		}
		
		/// <summary>方法:LoadBillData</summary>
		/// <remarks>根据参数过滤单据主表数据
		/// </remarks>
		public Carpa.Collections.IHashObject LoadBillData(Carpa.Collections.IHashObject loadParams)
		{
			// The method name and the key "loadParams" are plain strings, so a misspelling
			// compiles without error. They must stay in step with the callback overload above.
			return base.Invoke<Carpa.Collections.IHashObject>("LoadBillData", new Carpa.Collections.HashObject(new string[] {"loadParams"}, new object[] {loadParams}));
		}
		
		/// <summary>方法:DeleteBill</summary>
		/// <remarks>删除单据
		/// </remarks>
		public void DeleteBill(Carpa.Collections.IHashObject ABillParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			// ABillParams goes out under the identical key "ABillParams". The IHashObject response
			// is delivered only through onSuccess.
			base.Invoke<Carpa.Collections.IHashObject>("DeleteBill", new Carpa.Collections.HashObject(new string[] {"ABillParams"}, new object[] {ABillParams}), onSuccess, null);
		}
		
		/// <summary>方法:DeleteBill</summary>
		/// <remarks>删除单据
		/// </remarks>
		public Carpa.Collections.IHashObject DeleteBill(Carpa.Collections.IHashObject ABillParams)
		{
			// The IHashObject produced by Invoke is passed straight back to the caller without
			// being inspected.
			return base.Invoke<Carpa.Collections.IHashObject>("DeleteBill", new Carpa.Collections.HashObject(new string[] {"ABillParams"}, new object[] {ABillParams}));
		}
		
		/// <summary>方法:AuditingBill</summary>
		/// <remarks>审核单据
		/// </remarks>
		public void AuditingBill(Carpa.Collections.IHashObject ABillParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			// The audit request mirrors DeleteBill except for the method-name string. Swapping
			// that string would silently send a different operation.
			base.Invoke<Carpa.Collections.IHashObject>("AuditingBill", new Carpa.Collections.HashObject(new string[] {"ABillParams"}, new object[] {ABillParams}), onSuccess, null);
		}
		
		/// <summary>方法:AuditingBill</summary>
		/// <remarks>审核单据
		/// </remarks>
		public Carpa.Collections.IHashObject AuditingBill(Carpa.Collections.IHashObject ABillParams)
		{
			// The returning overload of the audit call yields whatever IHashObject Invoke
			// produces.
			return base.Invoke<Carpa.Collections.IHashObject>("AuditingBill", new Carpa.Collections.HashObject(new string[] {"ABillParams"}, new object[] {ABillParams}));
		}
		
		/// <summary>方法:SaveBill</summary>
		/// <remarks>保存单据
		/// </remarks>
		public void SaveBill(Carpa.Collections.IHashObject ABillParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			// The save request passes the whole ABillParams object as one argument. Any fields
			// inside it are not examined here.
			base.Invoke<Carpa.Collections.IHashObject>("SaveBill", new Carpa.Collections.HashObject(new string[] {"ABillParams"}, new object[] {ABillParams}), onSuccess, null);
		}
		
		/// <summary>方法:SaveBill</summary>
		/// <remarks>保存单据
		/// </remarks>
		public Carpa.Collections.IHashObject SaveBill(Carpa.Collections.IHashObject ABillParams)
		{
			// The save result comes back directly as an IHashObject. The type argument to Invoke
			// fixes that result type.
			return base.Invoke<Carpa.Collections.IHashObject>("SaveBill", new Carpa.Collections.HashObject(new string[] {"ABillParams"}, new object[] {ABillParams}));
		}
		
		/// <summary>方法:CheckBill</summary>
		/// <remarks>核销单据
		/// </remarks>
		public void CheckBill(Carpa.Collections.IHashObject ABillParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			// The check request has the same shape as the other bill operations; only the name
			// "CheckBill" differs.
			base.Invoke<Carpa.Collections.IHashObject>("CheckBill", new Carpa.Collections.HashObject(new string[] {"ABillParams"}, new object[] {ABillParams}), onSuccess, null);
		}
		
		/// <summary>方法:CheckBill</summary>
		/// <remarks>核销单据
		/// </remarks>
		public Carpa.Collections.IHashObject CheckBill(Carpa.Collections.IHashObject ABillParams)
		{
			// The returning check call hands back the Invoke result unchanged.
			return base.Invoke<Carpa.Collections.IHashObject>("CheckBill", new Carpa.Collections.HashObject(new string[] {"ABillParams"}, new object[] {ABillParams}));
		}
	}
}
