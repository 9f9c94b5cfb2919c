/*
 * Mirrors BillInLibManageServiceProxy with the same five operation names, keys and overloads,
 * bound instead to the BillIniFactStockManageService path through the BillManageServiceProxy base.
 * A caller picks between the handler overload, which returns void, and the value overload, which
 * returns Invoke's IHashObject. Because the method names and keys match, moving calling code
 * between the two proxies changes only the path passed to the base constructor.
 */
namespace CommonServer.Bills.BillsManage.StockManage.Proxy {
	using Carpa.Net;
	using Carpa.Collections;

	public class BillIniFactStockManageServiceProxy : CommonServer.Bills.BillsManage.Proxy.BillManageServiceProxy {
		public BillIniFactStockManageServiceProxy() : base("CommonServer/CommonServer.Bills.BillsManage.StockManage.BillIniFactStockManageService.ajax") {
		}

		/// <summary>
		/// loadParams is nested whole under the key "loadParams"; for example, a hash with two
		/// entries becomes a one-entry HashObject whose value is that hash.
		/// </summary>
		public void LoadBillData(IHashObject loadParams, WebServiceSucceedEventHandler<IHashObject> onSuccess) {
			Invoke<IHashObject>("LoadBillData", new HashObject(new string[]{"loadParams"}, new object[]{loadParams}), onSuccess);
		}

		public IHashObject LoadBillData(IHashObject loadParams) {
			return Invoke<IHashObject>("LoadBillData", new HashObject(new string[]{"loadParams"}, new object[]{loadParams}));
		}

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
