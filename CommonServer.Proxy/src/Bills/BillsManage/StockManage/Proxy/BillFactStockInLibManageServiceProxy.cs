/*
 * Client proxy for a stock-in bill service, addressed by the .ajax path passed to the base
 * constructor. Its five operations, load, delete, audit, save and check, each exist as a callback
 * overload and a returning overload. Every overload turns its one argument into a single-entry
 * HashObject keyed by the remote parameter name and forwards it with the operation name to
 * base.Invoke. The overloads keep no fields of their own.
 */
using Carpa.Collections;
using Carpa.Net;

namespace CommonServer.Bills.BillsManage.StockManage.Proxy
{
	/// <summary>代理类:StockManage.BillFactStockInLibManageService</summary>
	/// <remarks>CommonServer.Bills.BillsManage.StockManage.BillFactStockInLibManageService.cs(类型:CommonServer.Bills.BillsManage.StockManage.BillFactStockInLibManageService)</remarks>
	public class BillFactStockInLibManageServiceProxy : CommonServer.Bills.BillsManage.Proxy.BillManageServiceProxy
	{
		/// <summary>构造StockManage.BillFactStockInLibManageService代理实例</summary>
		public BillFactStockInLibManageServiceProxy() : base("CommonServer/CommonServer.Bills.BillsManage.StockManage.BillFactStockInLibManageService.ajax") {}
		
		/// <summary>方法:LoadBillData</summary>
		/// <remarks>根据参数过滤单据主表数据
		/// </remarks>
		public void LoadBillData(Carpa.Collections.IHashObject loadParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			// onSuccess is handed to Invoke together with null. The filtered data arrives through
			// the callback instead of a return value.
			base.Invoke<Carpa.Collections.IHashObject>("LoadBillData", new Carpa.Collections.HashObject(new string[] {"loadParams"}, new object[] {loadParams}), onSuccess, null);
		}
		
		/// <summary>方法:LoadBillData</summary>
		/// <remarks>根据参数过滤单据主表数据
		/// </remarks>
		public Carpa.Collections.IHashObject LoadBillData(Carpa.Collections.IHashObject loadParams)
		{
			// The returning load sends the same single key "loadParams" and hands back the
			// IHashObject.
			return base.Invoke<Carpa.Collections.IHashObject>("LoadBillData", new Carpa.Collections.HashObject(new string[] {"loadParams"}, new object[] {loadParams}));
		}
		
		/// <summary>方法:DeleteBill</summary>
		/// <remarks>删除单据
		/// </remarks>
		public void DeleteBill(Carpa.Collections.IHashObject ABillParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			// The delete request has the key "ABillParams" and the method name "DeleteBill". Both
			// are literal strings checked only by the remote side.
			base.Invoke<Carpa.Collections.IHashObject>("DeleteBill", new Carpa.Collections.HashObject(new string[] {"ABillParams"}, new object[] {ABillParams}), onSuccess, null);
		}
		
		/// <summary>方法:DeleteBill</summary>
		/// <remarks>删除单据
		/// </remarks>
		public Carpa.Collections.IHashObject DeleteBill(Carpa.Collections.IHashObject ABillParams)
		{
			// The returning delete gives the caller Invoke's reply without changes.
			return base.Invoke<Carpa.Collections.IHashObject>("DeleteBill", new Carpa.Collections.HashObject(new string[] {"ABillParams"}, new object[] {ABillParams}));
		}
		
		/// <summary>方法:AuditingBill</summary>
		/// <remarks>审核单据
		/// </remarks>
		public void AuditingBill(Carpa.Collections.IHashObject ABillParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			// The audit request reuses the delete request's shape. Only the operation string
			// selects the audit.
			base.Invoke<Carpa.Collections.IHashObject>("AuditingBill", new Carpa.Collections.HashObject(new string[] {"ABillParams"}, new object[] {ABillParams}), onSuccess, null);
		}
		
		/// <summary>方法:AuditingBill</summary>
		/// <remarks>审核单据
		/// </remarks>
		public Carpa.Collections.IHashObject AuditingBill(Carpa.Collections.IHashObject ABillParams)
		{
			// The returning audit yields the IHashObject result directly.
			return base.Invoke<Carpa.Collections.IHashObject>("AuditingBill", new Carpa.Collections.HashObject(new string[] {"ABillParams"}, new object[] {ABillParams}));
		}
		
		/// <summary>方法:SaveBill</summary>
		/// <remarks>保存单据
		/// </remarks>
		public void SaveBill(Carpa.Collections.IHashObject ABillParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			// The save request sends the complete bill payload as one value. The reply reaches
			// onSuccess.
			base.Invoke<Carpa.Collections.IHashObject>("SaveBill", new Carpa.Collections.HashObject(new string[] {"ABillParams"}, new object[] {ABillParams}), onSuccess, null);
		}
		
		/// <summary>方法:SaveBill</summary>
		/// <remarks>保存单据
		/// </remarks>
		public Carpa.Collections.IHashObject SaveBill(Carpa.Collections.IHashObject ABillParams)
		{
			// The returning save uses the same operation and key as the callback version above.
			return base.Invoke<Carpa.Collections.IHashObject>("SaveBill", new Carpa.Collections.HashObject(new string[] {"ABillParams"}, new object[] {ABillParams}));
		}
		
		/// <summary>方法:CheckBill</summary>
		/// <remarks>核销单据
		/// </remarks>
		public void CheckBill(Carpa.Collections.IHashObject ABillParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			// The check request is forwarded under "CheckBill", and its reply goes to onSuccess.
			base.Invoke<Carpa.Collections.IHashObject>("CheckBill", new Carpa.Collections.HashObject(new string[] {"ABillParams"}, new object[] {ABillParams}), onSuccess, null);
		}
		
		/// <summary>方法:CheckBill</summary>
		/// <remarks>核销单据
		/// </remarks>
		public Carpa.Collections.IHashObject CheckBill(Carpa.Collections.IHashObject ABillParams)
		{
			// The returning check passes Invoke's IHashObject back to the caller.
			return base.Invoke<Carpa.Collections.IHashObject>("CheckBill", new Carpa.Collections.HashObject(new string[] {"ABillParams"}, new object[] {ABillParams}));
		}
	}
}
