/*
 * A client-side proxy for five remote bill operations, each offered as a pair of overloads. Every
 * method puts its single IHashObject argument into a new HashObject under one key and calls the
 * inherited Invoke with the operation name. The overload taking onSuccess passes the IHashObject
 * result to that handler, and the other returns it. The class declares no fields and enforces no
 * call order.
 */
using Carpa.Collections;
using Carpa.Net;
namespace CommonServer.Bills.BillsManage.StockManage.Proxy {
	/// <summary>
	/// Derives from BillManageServiceProxy rather than PageServiceProxy, so members inherited from
	/// that class are also available on this instance.
	/// </summary>
	public class BillIniCommissionManageServiceProxy : CommonServer.Bills.BillsManage.Proxy.BillManageServiceProxy {
		public BillIniCommissionManageServiceProxy ()
			: base("CommonServer/CommonServer.Bills.BillsManage.StockManage.BillIniCommissionManageService.ajax")
		{
		}
		
		/// <summary>
		/// The key here is "loadParams", while the other four operations use "ABillParams". Invoke
		/// receives these key strings, not the C# parameter names, so renaming a parameter is
		/// harmless but editing a key changes the request.
		/// </summary>
		public void LoadBillData(IHashObject loadParams, WebServiceSucceedEventHandler<IHashObject> onSuccess) {
			this.Invoke("LoadBillData", new HashObject(
				"loadParams", loadParams
			), onSuccess);
		}
		
		public IHashObject LoadBillData(IHashObject loadParams) {
			return this.Invoke<IHashObject>("LoadBillData", new HashObject(
				"loadParams", loadParams
			));
		}
		
		public void DeleteBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess) {
			this.Invoke("DeleteBill", new HashObject(
				"ABillParams", ABillParams
			), onSuccess);
		}
		
		public IHashObject DeleteBill(IHashObject ABillParams) {
			return this.Invoke<IHashObject>("DeleteBill", new HashObject(
				"ABillParams", ABillParams
			));
		}
		
		public void AuditingBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess) {
			this.Invoke("AuditingBill", new HashObject(
				"ABillParams", ABillParams
			), onSuccess);
		}
		
		public IHashObject AuditingBill(IHashObject ABillParams) {
			return this.Invoke<IHashObject>("AuditingBill", new HashObject(
				"ABillParams", ABillParams
			));
		}
		
		public void SaveBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess) {
			this.Invoke("SaveBill", new HashObject(
				"ABillParams", ABillParams
			), onSuccess);
		}
		
		public IHashObject SaveBill(IHashObject ABillParams) {
			return this.Invoke<IHashObject>("SaveBill", new HashObject(
				"ABillParams", ABillParams
			));
		}
		
		public void CheckBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess) {
			this.Invoke("CheckBill", new HashObject(
				"ABillParams", ABillParams
			), onSuccess);
		}
		
		public IHashObject CheckBill(IHashObject ABillParams) {
			return this.Invoke<IHashObject>("CheckBill", new HashObject(
				"ABillParams", ABillParams
			));
		}
	}
}
