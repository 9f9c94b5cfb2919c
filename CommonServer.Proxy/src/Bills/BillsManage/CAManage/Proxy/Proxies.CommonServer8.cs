/*
 * Targets the CAManage bill loan service by passing its .ajax path to the BillManageServiceProxy
 * base. Each of its five calls comes in two overloads: one hands onSuccess to Invoke and returns
 * nothing, and the other returns the IHashObject from Invoke. Every call sends a single
 * IHashObject under one key. That key is loadParams for LoadBillData and ABillParams for the rest,
 * so the request holds one entry rather than the fields inside it.
 */
namespace CommonServer.Bills.BillsManage.CAManage.Proxy
{
	
	public class BillLoanManageServiceProxy : CommonServer.Bills.BillsManage.Proxy.BillManageServiceProxy
	{
		
		public BillLoanManageServiceProxy():base("CommonServer/CommonServer.Bills.BillsManage.CAManage.BillLoanManageService.ajax")
		{
		}
		/// <summary>
		/// The loaded data arrives only in onSuccess here, so use the overload below to get it
		/// returned instead.
		/// </summary>
		public void LoadBillData(Carpa.Collections.IHashObject loadParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			this.Invoke<Carpa.Collections.IHashObject>("LoadBillData", new Carpa.Collections.HashObject(new string[] {
				"loadParams"
			}, new object[] {
				loadParams
			}), onSuccess);
		}
		public Carpa.Collections.IHashObject LoadBillData(Carpa.Collections.IHashObject loadParams)
		{
			return this.Invoke<Carpa.Collections.IHashObject>("LoadBillData", new Carpa.Collections.HashObject(new string[] {
				"loadParams"
			}, new object[] {
				loadParams
			}));
		}
		/// <summary>
		/// Has the same argument shape as SaveBill, AuditingBill and CheckBill, and only the call
		/// name string differs.
		/// </summary>
		public void DeleteBill(Carpa.Collections.IHashObject ABillParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			this.Invoke<Carpa.Collections.IHashObject>("DeleteBill", new Carpa.Collections.HashObject(new string[] {
				"ABillParams"
			}, new object[] {
				ABillParams
			}), onSuccess);
		}
		public Carpa.Collections.IHashObject DeleteBill(Carpa.Collections.IHashObject ABillParams)
		{
			return this.Invoke<Carpa.Collections.IHashObject>("DeleteBill", new Carpa.Collections.HashObject(new string[] {
				"ABillParams"
			}, new object[] {
				ABillParams
			}));
		}
		/// <summary>
		/// Sends the bill parameters to the AuditingBill call, which is a different call name from
		/// the CheckBill call further down.
		/// </summary>
		public void AuditingBill(Carpa.Collections.IHashObject ABillParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			this.Invoke<Carpa.Collections.IHashObject>("AuditingBill", new Carpa.Collections.HashObject(new string[] {
				"ABillParams"
			}, new object[] {
				ABillParams
			}), onSuccess);
		}
		public Carpa.Collections.IHashObject AuditingBill(Carpa.Collections.IHashObject ABillParams)
		{
			return this.Invoke<Carpa.Collections.IHashObject>("AuditingBill", new Carpa.Collections.HashObject(new string[] {
				"ABillParams"
			}, new object[] {
				ABillParams
			}));
		}
		/// <summary>
		/// The key ABillParams keeps the parameter's spelling exactly, capital A included.
		/// </summary>
		public void SaveBill(Carpa.Collections.IHashObject ABillParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			this.Invoke<Carpa.Collections.IHashObject>("SaveBill", new Carpa.Collections.HashObject(new string[] {
				"ABillParams"
			}, new object[] {
				ABillParams
			}), onSuccess);
		}
		public Carpa.Collections.IHashObject SaveBill(Carpa.Collections.IHashObject ABillParams)
		{
			return this.Invoke<Carpa.Collections.IHashObject>("SaveBill", new Carpa.Collections.HashObject(new string[] {
				"ABillParams"
			}, new object[] {
				ABillParams
			}));
		}
		/// <summary>
		/// This is the callback form, and the overload below returns the same IHashObject without a
		/// handler.
		/// </summary>
		public void CheckBill(Carpa.Collections.IHashObject ABillParams, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			this.Invoke<Carpa.Collections.IHashObject>("CheckBill", new Carpa.Collections.HashObject(new string[] {
				"ABillParams"
			}, new object[] {
				ABillParams
			}), onSuccess);
		}
		public Carpa.Collections.IHashObject CheckBill(Carpa.Collections.IHashObject ABillParams)
		{
			return this.Invoke<Carpa.Collections.IHashObject>("CheckBill", new Carpa.Collections.HashObject(new string[] {
				"ABillParams"
			}, new object[] {
				ABillParams
			}));
		}
	}
}
