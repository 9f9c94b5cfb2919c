/*
 * Proxy for the BillSaleService path on top of BillParentServiceProxy, adding calls that load bill
 * data, run several btype lookups, fetch templates and run a check before invoicing. Every call
 * packs its arguments into a HashObject of position-paired keys and values and names the remote
 * method by string. Most calls come as a handler overload and a blocking overload that send the
 * same request; LoadOtherBillData is handler-only.
 */
using System.Collections;
using System.Collections.Generic;
using Carpa.Collections;
using Carpa.Net;


namespace IndustryTradeServer.SaleManage.Bills.Proxy
{
    public class BillSaleServiceProxy : CommonServer.Bills.Proxy.BillParentServiceProxy
    {
        public BillSaleServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.SaleManage.Bills.BillSaleService.ajax")
        {
			
        }

		/// <summary>
		/// The key string "sourcevchvode" is what gets sent, not the C# parameter name, so renaming
		/// the parameter leaves the request unchanged while editing the string changes it.
		/// </summary>
		public void LoadBuildData (int sourcevchvode, int sourcevchtype, int dvchtype, int cMode, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			this.Invoke<Carpa.Collections.IHashObject>("LoadBuildData", (Carpa.Collections.IHashObject)new Carpa.Collections.HashObject(new string[]{"sourcevchvode","sourcevchtype","dvchtype","cMode"}, new object[]{sourcevchvode,sourcevchtype,dvchtype,cMode}), onSuccess, null);
		}

		public Carpa.Collections.IHashObject LoadBuildData (int sourcevchvode, int sourcevchtype, int dvchtype, int cMode)
		{
			return this.Invoke<Carpa.Collections.IHashObject>("LoadBuildData", (Carpa.Collections.IHashObject)new Carpa.Collections.HashObject(new string[]{"sourcevchvode","sourcevchtype","dvchtype","cMode"}, new object[]{sourcevchvode,sourcevchtype,dvchtype,cMode}));
		}

		
		/// <summary>
		/// Only a handler form exists, so callers who need a direct return value have no blocking
		/// overload here; billDate, vchcodes and dlyorders are all passed as strings.
		/// </summary>
		public void LoadOtherBillData (string billDate, string vchcodes, string dlyorders, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			this.Invoke<Carpa.Collections.IHashObject>("LoadOtherBillData", (Carpa.Collections.IHashObject)new Carpa.Collections.HashObject(new string[]{"billDate","vchcodes","dlyorders"}, new object[]{billDate,vchcodes,dlyorders}), onSuccess, null);
		}

		
		/// <summary>
		/// Returns a string in both forms. billdate is sent as a string, and no date conversion
		/// happens here.
		/// </summary>
		public void GetBtypeRpDate (string btypeId, string billdate, Carpa.Net.WebServiceSucceedEventHandler<string> onSuccess)
		{
			this.Invoke<string>("GetBtypeRpDate", (Carpa.Collections.IHashObject)new Carpa.Collections.HashObject(new string[]{"btypeId","billdate"}, new object[]{btypeId,billdate}), onSuccess, null);
		}

		public string GetBtypeRpDate (string btypeId, string billdate)
		{
			return this.Invoke<string>("GetBtypeRpDate", (Carpa.Collections.IHashObject)new Carpa.Collections.HashObject(new string[]{"btypeId","billdate"}, new object[]{btypeId,billdate}));
		}

			
		/// <summary>
		/// arapSQL is forwarded unchanged as one string value under the key "arapSQL"; nothing here
		/// inspects or alters it.
		/// </summary>
		public void GetBtypeSettleARAP (string settleBtypeId, string arapSQL, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			this.Invoke<Carpa.Collections.IHashObject>("GetBtypeSettleARAP", (Carpa.Collections.IHashObject)new Carpa.Collections.HashObject(new string[]{"settleBtypeId","arapSQL"}, new object[]{settleBtypeId,arapSQL}), onSuccess, null);
		}

		public Carpa.Collections.IHashObject GetBtypeSettleARAP (string settleBtypeId, string arapSQL)
		{
			return this.Invoke<Carpa.Collections.IHashObject>("GetBtypeSettleARAP", (Carpa.Collections.IHashObject)new Carpa.Collections.HashObject(new string[]{"settleBtypeId","arapSQL"}, new object[]{settleBtypeId,arapSQL}));
		}

		
		/// <summary>
		/// Merges the keys of the two calls above into one four-value request: btypeId,
		/// settleBtypeId, billdate and arapSQL, in the same order in both arrays.
		/// </summary>
		public void GetBtypeRaRpDateLimit (string btypeId, string settleBtypeId, string billdate, string arapSQL, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			this.Invoke<Carpa.Collections.IHashObject>("GetBtypeRaRpDateLimit", (Carpa.Collections.IHashObject)new Carpa.Collections.HashObject(new string[]{"btypeId","settleBtypeId","billdate","arapSQL"}, new object[]{btypeId,settleBtypeId,billdate,arapSQL}), onSuccess, null);
		}

		public Carpa.Collections.IHashObject GetBtypeRaRpDateLimit (string btypeId, string settleBtypeId, string billdate, string arapSQL)
		{
			return this.Invoke<Carpa.Collections.IHashObject>("GetBtypeRaRpDateLimit", (Carpa.Collections.IHashObject)new Carpa.Collections.HashObject(new string[]{"btypeId","settleBtypeId","billdate","arapSQL"}, new object[]{btypeId,settleBtypeId,billdate,arapSQL}));
		}

			
		/// <summary>
		/// Six values of mixed types go into the object array: AQty stays a double, and vchtype and
		/// tempId stay ints. Each is paired with the key at the same index; for example, index 3
		/// pairs "AQty" with AQty.
		/// </summary>
		public void GetTemplateList (int vchtype, string billData, string ktypeId, double AQty, int tempId, string btypeId, Carpa.Net.WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
		{
			this.Invoke<System.Collections.IList>("GetTemplateList", (Carpa.Collections.IHashObject)new Carpa.Collections.HashObject(new string[]{"vchtype","billData","ktypeId","AQty","tempId","btypeId"}, new object[]{vchtype,billData,ktypeId,AQty,tempId,btypeId}), onSuccess, null);
		}

		public System.Collections.IList GetTemplateList (int vchtype, string billData, string ktypeId, double AQty, int tempId, string btypeId)
		{
			return this.Invoke<System.Collections.IList>("GetTemplateList", (Carpa.Collections.IHashObject)new Carpa.Collections.HashObject(new string[]{"vchtype","billData","ktypeId","AQty","tempId","btypeId"}, new object[]{vchtype,billData,ktypeId,AQty,tempId,btypeId}));
		}

		
		/// <summary>
		/// Takes no arguments, so the empty key and value arrays send only the method name, and the
		/// bool result comes back.
		/// </summary>
		public void CompareVchFormat (Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess)
		{
			this.Invoke<bool>("CompareVchFormat", (Carpa.Collections.IHashObject)new Carpa.Collections.HashObject(new string[]{}, new object[]{}), onSuccess, null);
		}

		public bool CompareVchFormat ()
		{
			return this.Invoke<bool>("CompareVchFormat", (Carpa.Collections.IHashObject)new Carpa.Collections.HashObject(new string[]{}, new object[]{}));
		}

		/// <summary>
		/// Uses the non-generic Invoke, so neither form yields a value; the handler form's callback
		/// receives no result and the blocking form returns void.
		/// </summary>
		public void CheckBeforeInvoice (int vchtype, int vchcode, int mode, Carpa.Net.WebServiceSucceedEventHandler onSuccess)
		{
			this.Invoke("CheckBeforeInvoice", (Carpa.Collections.IHashObject)new Carpa.Collections.HashObject(new string[]{"vchtype","vchcode","mode"}, new object[]{vchtype,vchcode,mode}), onSuccess, null);
		}

		public void CheckBeforeInvoice (int vchtype, int vchcode, int mode)
		{
			this.Invoke("CheckBeforeInvoice", (Carpa.Collections.IHashObject)new Carpa.Collections.HashObject(new string[]{"vchtype","vchcode","mode"}, new object[]{vchtype,vchcode,mode}));
		}

    }
}
