/*
 * Routes five bill operations to the BillInLibManageService path, which is passed to the
 * BillManageServiceProxy base. Each operation comes in two overloads: one takes a
 * WebServiceSucceedEventHandler and returns void, the other returns the IHashObject from Invoke to
 * the caller. Every call wraps its single argument in a one-entry HashObject, so the parameter
 * hash itself is nested under the key, not merged into the top level.
 */
namespace CommonServer.Bills.BillsManage.StockManage.Proxy {
	using Carpa.Net;
	using Carpa.Collections;

	public class BillInLibManageServiceProxy : CommonServer.Bills.BillsManage.Proxy.BillManageServiceProxy {
		public BillInLibManageServiceProxy() : base("CommonServer/CommonServer.Bills.BillsManage.StockManage.BillInLibManageService.ajax") {
		}

		public void LoadBillData(IHashObject loadParams, WebServiceSucceedEventHandler<IHashObject> onSuccess) {
			Invoke<IHashObject>("LoadBillData", new HashObject(new string[]{"loadParams"}, new object[]{loadParams}), onSuccess);
		}

		public IHashObject LoadBillData(IHashObject loadParams) {
			return Invoke<IHashObject>("LoadBillData", new HashObject(new string[]{"loadParams"}, new object[]{loadParams}));
		}

		/// <summary>
		/// DeleteBill, AuditingBill, SaveBill and CheckBill all use the key "ABillParams", so only
		/// the method name string differs between these calls.
		/// </summary>
		public void DeleteBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess) {
			Invoke<IHashObject>("DeleteBill", new HashObject(new string[]{"ABillParams"}, new object[]{ABillParams}), onSuccess);
		}

		public IHashObject DeleteBill(IHashObject ABillParams) {
			return Invoke<IHashObject>("DeleteBill", new HashObject(new string[]{"ABillParams"}, new object[]{ABillParams}));
		}

		public void AuditingBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess) {
			Invoke<IHashObject>("AuditingBill", new HashObject(new string[]{"ABillParams"}, new object[]{ABillParams}), onSuccess);
		}

		public IHashObject AuditingBill(IHashObject ABillParams) {
			return Invoke<IHashObject>("AuditingBill", new HashObject(new string[]{"ABillParams"}, new object[]{ABillParams}));
		}

		public void SaveBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess) {
			Invoke<IHashObject>("SaveBill", new HashObject(new string[]{"ABillParams"}, new object[]{ABillParams}), onSuccess);
		}

		public IHashObject SaveBill(IHashObject ABillParams) {
			return Invoke<IHashObject>("SaveBill", new HashObject(new string[]{"ABillParams"}, new object[]{ABillParams}));
		}

		public void CheckBill(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess) {
			Invoke<IHashObject>("CheckBill", new HashObject(new string[]{"ABillParams"}, new object[]{ABillParams}), onSuccess);
		}

		public IHashObject CheckBill(IHashObject ABillParams) {
			return Invoke<IHashObject>("CheckBill", new HashObject(new string[]{"ABillParams"}, new object[]{ABillParams}));
		}
	}
}
