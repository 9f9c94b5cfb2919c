/*
 * Proxy for the bank bill modification service. BillModify sends an edited bill as one hash object
 * and reports an int result through a callback. BTypeNotExistsOrClass checks a bank id and offers
 * both callback and direct-return forms.
 */
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.GeneralManage.BusinessManage.Proxy
{
	/// <summary>
	/// BankBillModifyServiceProxy。<br/>
	/// </summary>
	public class BankBillModifyServiceProxy : PageServiceProxy
	{
		/// <summary>
		/// BankBillModifyServiceProxy 的构造器。
		/// </summary>
		public BankBillModifyServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.GeneralManage.BusinessManage.BankBillModifyService.ajax")
		{
		}

		#region BillModify

		/// <summary>
		/// BillModify。
		/// </summary>
		/// <param name="param">"参数"。</param>
		public void BillModify(IHashObject param, WebServiceSucceedEventHandler<int> onSuccess)
		{
			// BillModify has only a callback form: its int result reaches the caller through
			// onSuccess, and all edited fields travel inside param under the one key "param".
			this.Invoke("BillModify", new HashObject(new string[]{"param"}, param), onSuccess, null);
		}

		#endregion BillModify

		#region BTypeNotExistsOrClass

		/// <summary>
		/// BTypeNotExistsOrClass。
		/// </summary>
		/// <param name="typeId">"银行Id"。</param>
		public void BTypeNotExistsOrClass(string typeId, WebServiceSucceedEventHandler<bool> onSuccess)
		{
			// The bank id is sent as a string under "typeId", and the bool answer arrives through
			// onSuccess.
			this.Invoke("BTypeNotExistsOrClass", new HashObject(new string[]{"typeId"}, typeId), onSuccess, null);
		}

		/// <summary>
		/// BTypeNotExistsOrClass。
		/// </summary>
		/// <param name="typeId">"银行Id"。</param>
		public bool BTypeNotExistsOrClass(string typeId)
		{
			// Direct form of the same check, returning the bool reply to the caller.
			return this.Invoke<bool>("BTypeNotExistsOrClass", new HashObject(new string[]{"typeId"}, typeId));
		}

		#endregion BTypeNotExistsOrClass

	} // class BankBillModifyServiceProxy
} // namespace IndustryTradeServer.GeneralManage.BusinessManage.Proxy
