/*
 * Wraps the remote account-option operations. Each method sends one operation name as a string,
 * with its arguments packed into a HashObject whose key array and value array pair up by position.
 * Most operations come in two forms that send the same name and keys. One form passes an onSuccess
 * handler to Invoke. The other returns Invoke's result directly. The class declares no fields, so
 * every call depends only on its own arguments and the path given to the base constructor.
 */
using System.Collections;

using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy
{
    public class AccountOptionServiceProxy : PageServiceProxy
    {
        /// <summary>
        /// This path is the only address the class supplies, so every Invoke below is tied to it;
        /// changing it moves all operations to another service.
        /// </summary>
        public AccountOptionServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.SysMaintainManage.BusinessManage.AccountOptionService.ajax")
        { }

        /// <summary>
        /// The operation takes no arguments, so an empty HashObject is sent and the IList reaches
        /// the caller only through onSuccess.
        /// </summary>
        public void GetPageItem(WebServiceSucceedEventHandler<IList> onSuccess)
        {
            this.Invoke<IList>("GetPageItem", new HashObject(), onSuccess);
        }

		/// <summary>
		/// Sends the same "GetPageItem" name as the callback form but hands Invoke's IList straight
		/// back; renaming one string without the other would make the two forms call different
		/// operations.
		/// </summary>
		public IList GetPageItem()
		{
			return this.Invoke<IList>("GetPageItem", new HashObject());
		}

        public void GetDynamicConfig(WebServiceSucceedEventHandler<IList> onSuccess)
        {
            this.Invoke<IList>("GetDynamicConfig", new HashObject(), onSuccess);
        }

		public IList GetDynamicConfig()
		{
			return this.Invoke<IList>("GetDynamicConfig", new HashObject());
		}

        /// <summary>
        /// Keys and values pair by index, so AConId 5 and AStats 1 go out as AConId=5, AStats=1;
        /// reordering only one of the two arrays would send each value under the other's key.
        /// </summary>
        public void SetSysCon(int AConId, int AStats, WebServiceSucceedEventHandler onSuccess)
        {
            this.Invoke("SetSysCon", new HashObject(new string[]{"AConId", "AStats"}, new object[]{AConId, AStats}), onSuccess);
        }

        /// <summary>
        /// Uses the untyped Invoke with no handler, so nothing comes back to the caller from this
        /// form.
        /// </summary>
        public void SetSysCon(int AConId, int AStats)
        {
            this.Invoke("SetSysCon", new HashObject(new string[]{"AConId", "AStats"}, new object[]{AConId, AStats}));
        }

        public void CheckIniOver(WebServiceSucceedEventHandler<bool> onSuccess)
        {
            this.Invoke<bool>("CheckIniOver", new HashObject(), onSuccess);
        }

		public bool CheckIniOver()
		{
			return this.Invoke<bool>("CheckIniOver", new HashObject());
		}

        /// <summary>
        /// The result is an IHashObject rather than a bool, so callers read whatever keys come back
        /// instead of testing a single flag.
        /// </summary>
        public void CheckAffiliatedAgencyIniOver(WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            this.Invoke<IHashObject>("CheckAffiliatedAgencyIniOver", new HashObject(), onSuccess);
        }

		public IHashObject CheckAffiliatedAgencyIniOver()
		{
			return this.Invoke<IHashObject>("CheckAffiliatedAgencyIniOver", new HashObject());
		}

        /// <summary>
        /// Only this callback form exists for the operation; the caller's hash is nested whole
        /// under the single key "param" rather than merged into the outer HashObject.
        /// </summary>
        public void SaveCompanyMessage(IHashObject param, WebServiceSucceedEventHandler onSuccess)
        {
            this.Invoke("SaveCompanyMessage", new HashObject(new string[]{"param"}, new object[]{param}), onSuccess);
        }

        /// <summary>
        /// condition and obj go out as plain strings under keys with the same names; this method
        /// neither builds nor checks their contents.
        /// </summary>
        public void SaveCompanyRemark(string condition, string obj, WebServiceSucceedEventHandler onSuccess)
        {
            this.Invoke("SaveCompanyRemark", new HashObject(new string[]{"condition", "obj"}, new object[]{condition, obj}), onSuccess);
        }

        public void SaveCompanyRemark(string condition, string obj)
        {
            this.Invoke("SaveCompanyRemark", new HashObject(new string[]{"condition", "obj"}, new object[]{condition, obj}));
        }

        /// <summary>
        /// Sends exactly the same key set as SaveCompanyRemark, so the two differ only in the
        /// operation name string.
        /// </summary>
        public void SaveOther(string condition, string obj, WebServiceSucceedEventHandler onSuccess)
        {
            this.Invoke("SaveOther", new HashObject(new string[]{"condition", "obj"}, new object[]{condition, obj}), onSuccess);
        }

        public void SaveOther(string condition, string obj)
        {
            this.Invoke("SaveOther", new HashObject(new string[]{"condition", "obj"}, new object[]{condition, obj}));
        }

        /// <summary>
        /// The tax rate travels as a string, so any numeric parsing or range check happens outside
        /// this method.
        /// </summary>
        public void SaveTaxRate(string taxRate, WebServiceSucceedEventHandler onSuccess)
        {
            this.Invoke("SaveTaxRate", new HashObject(new string[]{"taxRate"}, new object[]{taxRate}), onSuccess);
        }

        public void SaveTaxRate(string taxRate)
        {
            this.Invoke("SaveTaxRate", new HashObject(new string[]{"taxRate"}, new object[]{taxRate}));
        }

        /// <summary>
        /// initParam is forwarded unchanged, and the string result is delivered to onSuccess.
        /// </summary>
        public void FreeItemInit(string initParam, WebServiceSucceedEventHandler<string> onSuccess)
        {
            this.Invoke<string>("FreeItemInit", new HashObject(new string[]{"initParam"}, new object[]{initParam}), onSuccess);
        }

		public string FreeItemInit(string initParam)
		{
			return this.Invoke<string>("FreeItemInit", new HashObject(new string[]{"initParam"}, new object[]{initParam}));
		}

        /// <summary>
        /// nCostMode is boxed into the object array under "nCostMode", and an int result comes back
        /// rather than a bool.
        /// </summary>
        public void SaveValuation(int nCostMode, WebServiceSucceedEventHandler<int> onSuccess)
        {
            this.Invoke<int>("SaveValuation", new HashObject(new string[]{"nCostMode"}, new object[]{nCostMode}), onSuccess);
        }

		public int SaveValuation(int nCostMode)
		{
			return this.Invoke<int>("SaveValuation", new HashObject(new string[]{"nCostMode"}, new object[]{nCostMode}));
		}

        /// <summary>
        /// Uses the generic key "value", the same key several later update operations use; only the
        /// operation name tells them apart.
        /// </summary>
        public void SaveInventoryAccounting(int value, WebServiceSucceedEventHandler<int> onSuccess)
        {
            this.Invoke<int>("SaveInventoryAccounting", new HashObject(new string[]{"value"}, new object[]{value}), onSuccess);
        }

		public int SaveInventoryAccounting(int value)
		{
			return this.Invoke<int>("SaveInventoryAccounting", new HashObject(new string[]{"value"}, new object[]{value}));
		}

        /// <summary>
        /// Two ints go out under "value" and "stats"; for example, value 3 with stats 1 sends
        /// value=3, stats=1.
        /// </summary>
        public void UpdateZeroCost(int value, int stats, WebServiceSucceedEventHandler onSuccess)
        {
            this.Invoke("UpdateZeroCost", new HashObject(new string[]{"value", "stats"}, new object[]{value, stats}), onSuccess);
        }

        public void UpdateZeroCost(int value, int stats)
        {
            this.Invoke("UpdateZeroCost", new HashObject(new string[]{"value", "stats"}, new object[]{value, stats}));
        }

        /// <summary>
        /// The request has the same shape as UpdateAPSettleType; only the operation name string
        /// differs, so mixing up the two names changes which setting is sent.
        /// </summary>
        public void UpdateARSettleType(int value, WebServiceSucceedEventHandler onSuccess)
        {
            this.Invoke("UpdateARSettleType", new HashObject(new string[]{"value"}, new object[]{value}), onSuccess);
        }

        public void UpdateARSettleType(int value)
        {
            this.Invoke("UpdateARSettleType", new HashObject(new string[]{"value"}, new object[]{value}));
        }

        public void UpdateAPSettleType(int value, WebServiceSucceedEventHandler onSuccess)
        {
            this.Invoke("UpdateAPSettleType", new HashObject(new string[]{"value"}, new object[]{value}), onSuccess);
        }

        public void UpdateAPSettleType(int value)
        {
            this.Invoke("UpdateAPSettleType", new HashObject(new string[]{"value"}, new object[]{value}));
        }

        /// <summary>
        /// The page size goes out as given, with no range check here, so 0 or a negative number
        /// reaches the server unchanged.
        /// </summary>
        public void UpdatePagerPageSize(int value, WebServiceSucceedEventHandler onSuccess)
        {
            this.Invoke("UpdatePagerPageSize", new HashObject(new string[]{"value"}, new object[]{value}), onSuccess);
        }

        public void UpdatePagerPageSize(int value)
        {
            this.Invoke("UpdatePagerPageSize", new HashObject(new string[]{"value"}, new object[]{value}));
        }

        /// <summary>
        /// No arguments are sent, and the answer comes back as a string rather than a bool.
        /// </summary>
        public void CheckForeignCurrencyUsed(WebServiceSucceedEventHandler<string> onSuccess)
        {
            this.Invoke<string>("CheckForeignCurrencyUsed", new HashObject(), onSuccess);
        }

		public string CheckForeignCurrencyUsed()
		{
			return this.Invoke<string>("CheckForeignCurrencyUsed", new HashObject());
		}

        /// <summary>
        /// typeID is placed in the object array as-is, so a null value is sent under "typeID"
        /// rather than rejected here.
        /// </summary>
        public void GetATypeFullPath(string typeID, WebServiceSucceedEventHandler<string> onSuccess)
        {
            this.Invoke<string>("GetATypeFullPath", new HashObject(new string[]{"typeID"}, new object[]{typeID}), onSuccess);
        }

		public string GetATypeFullPath(string typeID)
		{
			return this.Invoke<string>("GetATypeFullPath", new HashObject(new string[]{"typeID"}, new object[]{typeID}));
		}

        public void AutoGetJxcVoucher(WebServiceSucceedEventHandler<bool> onSuccess)
        {
            this.Invoke<bool>("AutoGetJxcVoucher", new HashObject(), onSuccess);
        }

		public bool AutoGetJxcVoucher()
		{
			return this.Invoke<bool>("AutoGetJxcVoucher", new HashObject());
		}

        /// <summary>
        /// Only the callback form exists; both ints go out under keys spelled exactly like the
        /// parameters, and an int comes back.
        /// </summary>
        public void NoShorten(int witchCode, int codeLength, WebServiceSucceedEventHandler<int> onSuccess)
        {
            this.Invoke<int>("NoShorten", new HashObject(new string[]{"witchCode", "codeLength"}, new object[]{witchCode, codeLength}), onSuccess);
        }

        /// <summary>
        /// The whole hash is nested under the key "hash", so the outer request holds one entry
        /// whatever the inner hash contains.
        /// </summary>
        public void SaveNoShortenCompanyRemark(IHashObject hash, WebServiceSucceedEventHandler<int> onSuccess)
        {
            this.Invoke<int>("SaveNoShortenCompanyRemark", new HashObject(new string[]{"hash"}, new object[]{hash}), onSuccess);
        }

		public int SaveNoShortenCompanyRemark(IHashObject hash)
		{
			return this.Invoke<int>("SaveNoShortenCompanyRemark", new HashObject(new string[]{"hash"}, new object[]{hash}));
		}

        public void HasBillChangePrice(WebServiceSucceedEventHandler<bool> onSuccess)
        {
            this.Invoke<bool>("HasBillChangePrice", new HashObject(), onSuccess);
        }

		public bool HasBillChangePrice()
		{
			return this.Invoke<bool>("HasBillChangePrice", new HashObject());
		}

        public void HasBillIniGoodsStock(WebServiceSucceedEventHandler<bool> onSuccess)
        {
            this.Invoke<bool>("HasBillIniGoodsStock", new HashObject(), onSuccess);
        }

		public bool HasBillIniGoodsStock()
		{
			return this.Invoke<bool>("HasBillIniGoodsStock", new HashObject());
		}

        /// <summary>
        /// The result is an IHashObject, so callers inspect its keys rather than testing a bool.
        /// </summary>
        public void HasVoucher(WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            this.Invoke<IHashObject>("HasVoucher", new HashObject(), onSuccess);
        }

		public IHashObject HasVoucher()
		{
			return this.Invoke<IHashObject>("HasVoucher", new HashObject());
		}

        /// <summary>
        /// Carries no arguments, and the untyped handler receives no value, only the signal that
        /// the call succeeded.
        /// </summary>
        public void AfterSetCodeLengthAndVoucherType(WebServiceSucceedEventHandler onSuccess)
        {
            this.Invoke("AfterSetCodeLengthAndVoucherType", new HashObject(), onSuccess);
        }

        public void AfterSetCodeLengthAndVoucherType()
        {
            this.Invoke("AfterSetCodeLengthAndVoucherType", new HashObject());
        }

        public void HasOftenVoucher(WebServiceSucceedEventHandler<bool> onSuccess)
        {
            this.Invoke<bool>("HasOftenVoucher", new HashObject(), onSuccess);
        }

		public bool HasOftenVoucher()
		{
			return this.Invoke<bool>("HasOftenVoucher", new HashObject());
		}

        public void AllowChangeTradeAtype(WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            this.Invoke<IHashObject>("AllowChangeTradeAtype", new HashObject(), onSuccess);
        }

		public IHashObject AllowChangeTradeAtype()
		{
			return this.Invoke<IHashObject>("AllowChangeTradeAtype", new HashObject());
		}

        /// <summary>
        /// ATradeId and AAccountTradeId are sent by position under their own names, and the IList
        /// result goes to onSuccess.
        /// </summary>
        public void GetAtypeLength(int ATradeId, int AAccountTradeId, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            this.Invoke<IList>("GetAtypeLength", new HashObject(new string[]{"ATradeId", "AAccountTradeId"}, new object[]{ATradeId, AAccountTradeId}), onSuccess);
        }

		public IList GetAtypeLength(int ATradeId, int AAccountTradeId)
		{
			return this.Invoke<IList>("GetAtypeLength", new HashObject(new string[]{"ATradeId", "AAccountTradeId"}, new object[]{ATradeId, AAccountTradeId}));
		}

        public void ChangeTradeAtype(int ATradeId, WebServiceSucceedEventHandler onSuccess)
        {
            this.Invoke("ChangeTradeAtype", new HashObject(new string[]{"ATradeId"}, new object[]{ATradeId}), onSuccess);
        }

        public void ChangeTradeAtype(int ATradeId)
        {
            this.Invoke("ChangeTradeAtype", new HashObject(new string[]{"ATradeId"}, new object[]{ATradeId}));
        }

        /// <summary>
        /// Three values pair with three keys by index; for example, ("p", 2, 0) sends
        /// AProcName="p", AConId=2, AStats=0. The AConId and AStats keys use the same spelling as
        /// SetSysCon.
        /// </summary>
        public void CheckDynamicConfigCanModify(string AProcName, int AConId, int AStats, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            this.Invoke<IHashObject>("CheckDynamicConfigCanModify", new HashObject(new string[]{"AProcName", "AConId", "AStats"}, new object[]{AProcName, AConId, AStats}), onSuccess);
        }

		public IHashObject CheckDynamicConfigCanModify(string AProcName, int AConId, int AStats)
		{
			return this.Invoke<IHashObject>("CheckDynamicConfigCanModify", new HashObject(new string[]{"AProcName", "AConId", "AStats"}, new object[]{AProcName, AConId, AStats}));
		}

        public void SetOftenVoucher(WebServiceSucceedEventHandler onSuccess)
        {
            this.Invoke("SetOftenVoucher", new HashObject(), onSuccess);
        }

        public void SetOftenVoucher()
        {
            this.Invoke("SetOftenVoucher", new HashObject());
        }

        /// <summary>
        /// Only the callback form exists for this operation, so callers cannot get a direct return
        /// from it.
        /// </summary>
        public void SetVirtualStockConfig(int nVchtype, int nSelect, WebServiceSucceedEventHandler onSuccess)
        {
            this.Invoke("SetVirtualStockConfig", new HashObject(new string[]{"nVchtype", "nSelect"}, new object[]{nVchtype, nSelect}), onSuccess);
        }

        /// <summary>
        /// An int result comes back rather than a bool, and no arguments are sent.
        /// </summary>
        public void CheckSerialBill(WebServiceSucceedEventHandler<int> onSuccess)
        {
            this.Invoke<int>("CheckSerialBill", new HashObject(), onSuccess);
        }

		public int CheckSerialBill()
		{
			return this.Invoke<int>("CheckSerialBill", new HashObject());
		}
    }
}
