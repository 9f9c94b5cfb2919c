/*
 * Client-side wrapper that forwards calls to the server service named in the constructor path,
 * with one remote method per pair of overloads. Each pair builds a Carpa HashObject from parallel
 * key and value arrays and hands it to the inherited Invoke, naming the remote method with a
 * string. The overload that takes an onSuccess handler delivers the result through that handler
 * and passes null as the last argument. The overload without a handler returns the typed result
 * directly. No fields are declared here, so every call depends only on its arguments and the base
 * class.
 */
using Carpa.Collections;
using Carpa.Net;


namespace IndustryTradeServer.PAManage.BusinessManage.Proxy
{
    /// <summary>
    /// Adds grid loading and a set of boolean checks to the members inherited from
    /// FixedAssetBaseServiceProxy, all sent to one service path.
    /// </summary>
    public class FixedAssetBeginTimeAndBeMoreServiceProxy : FixedAssetBaseServiceProxy
    {
        /// <summary>
        /// The path string is the only thing that ties this proxy to a server class; changing it
        /// redirects every call below.
        /// </summary>
        public FixedAssetBeginTimeAndBeMoreServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.PAManage.BusinessManage.FixedAssetBeginTimeAndBeMoreService.ajax")
        {
			
        }

		/// <summary>
		/// The caller's param object is not spread into separate arguments; it is nested as the
		/// single value under the key "param", so the request holds one hash inside another.
		/// </summary>
		public void GetGridData (Carpa.Collections.IHashObject param, Carpa.Net.WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
		{
			this.Invoke<Carpa.Collections.IHashObject>("GetGridData", (Carpa.Collections.IHashObject)new Carpa.Collections.HashObject(new string[]{"param"}, new object[]{param}), onSuccess, null);
		}

		/// <summary>
		/// Blocking twin of the handler form above: it sends the identical request and returns the
		/// IHashObject from Invoke instead of passing it to a callback.
		/// </summary>
		public Carpa.Collections.IHashObject GetGridData (Carpa.Collections.IHashObject param)
		{
			return this.Invoke<Carpa.Collections.IHashObject>("GetGridData", (Carpa.Collections.IHashObject)new Carpa.Collections.HashObject(new string[]{"param"}, new object[]{param}));
		}

		/// <summary>
		/// Sends no arguments: both arrays are empty, so the request carries only the method name.
		/// </summary>
		public void CheckAdd (Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess)
		{
			this.Invoke<bool>("CheckAdd", (Carpa.Collections.IHashObject)new Carpa.Collections.HashObject(new string[]{}, new object[]{}), onSuccess, null);
		}

		public bool CheckAdd ()
		{
			return this.Invoke<bool>("CheckAdd", (Carpa.Collections.IHashObject)new Carpa.Collections.HashObject(new string[]{}, new object[]{}));
		}

		/// <summary>
		/// Keys and values are paired by position, so "Mode" goes with Mode and "Vchcode" with
		/// Vchcode; reordering one array without the other would swap them. For example, Mode "x"
		/// and Vchcode 15 become the pairs Mode=x and Vchcode=15.
		/// </summary>
		public void CheckQz (string Mode, int Vchcode, Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess)
		{
			this.Invoke<bool>("CheckQz", (Carpa.Collections.IHashObject)new Carpa.Collections.HashObject(new string[]{"Mode","Vchcode"}, new object[]{Mode,Vchcode}), onSuccess, null);
		}

		public bool CheckQz (string Mode, int Vchcode)
		{
			return this.Invoke<bool>("CheckQz", (Carpa.Collections.IHashObject)new Carpa.Collections.HashObject(new string[]{"Mode","Vchcode"}, new object[]{Mode,Vchcode}));
		}

		/// <summary>
		/// CheckGDYZJ through CheckGDInSCBillDraft share this shape: one int sent under the key
		/// "code" and a bool back. They differ only in the method-name string, which alone selects
		/// the remote target.
		/// </summary>
		public void CheckGDYZJ (int code, Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess)
		{
			this.Invoke<bool>("CheckGDYZJ", (Carpa.Collections.IHashObject)new Carpa.Collections.HashObject(new string[]{"code"}, new object[]{code}), onSuccess, null);
		}

		public bool CheckGDYZJ (int code)
		{
			return this.Invoke<bool>("CheckGDYZJ", (Carpa.Collections.IHashObject)new Carpa.Collections.HashObject(new string[]{"code"}, new object[]{code}));
		}

		public void CheckGDJZ (int code, Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess)
		{
			this.Invoke<bool>("CheckGDJZ", (Carpa.Collections.IHashObject)new Carpa.Collections.HashObject(new string[]{"code"}, new object[]{code}), onSuccess, null);
		}

		public bool CheckGDJZ (int code)
		{
			return this.Invoke<bool>("CheckGDJZ", (Carpa.Collections.IHashObject)new Carpa.Collections.HashObject(new string[]{"code"}, new object[]{code}));
		}

		public void CheckGDInWorkProcess (int code, Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess)
		{
			this.Invoke<bool>("CheckGDInWorkProcess", (Carpa.Collections.IHashObject)new Carpa.Collections.HashObject(new string[]{"code"}, new object[]{code}), onSuccess, null);
		}

		 public bool CheckGDInWorkProcess (int code)
		{
			return this.Invoke<bool>("CheckGDInWorkProcess", (Carpa.Collections.IHashObject)new Carpa.Collections.HashObject(new string[]{"code"}, new object[]{code}));
		}

		public void CheckGDInWorkPlanDetail (int code, Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess)
		{
			this.Invoke<bool>("CheckGDInWorkPlanDetail", (Carpa.Collections.IHashObject)new Carpa.Collections.HashObject(new string[]{"code"}, new object[]{code}), onSuccess, null);
		}

		public bool CheckGDInWorkPlanDetail (int code)
		{
			return this.Invoke<bool>("CheckGDInWorkPlanDetail", (Carpa.Collections.IHashObject)new Carpa.Collections.HashObject(new string[]{"code"}, new object[]{code}));
		}

		public void CheckGDInSCBill (int code, Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess)
		{
			this.Invoke<bool>("CheckGDInSCBill", (Carpa.Collections.IHashObject)new Carpa.Collections.HashObject(new string[]{"code"}, new object[]{code}), onSuccess, null);
		}

		public bool CheckGDInSCBill (int code)
		{
			return this.Invoke<bool>("CheckGDInSCBill", (Carpa.Collections.IHashObject)new Carpa.Collections.HashObject(new string[]{"code"}, new object[]{code}));
		}

		public void CheckGDInSCBillDraft (int code, Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess)
		{
			this.Invoke<bool>("CheckGDInSCBillDraft", (Carpa.Collections.IHashObject)new Carpa.Collections.HashObject(new string[]{"code"}, new object[]{code}), onSuccess, null);
		}

		public bool CheckGDInSCBillDraft (int code)
		{
			return this.Invoke<bool>("CheckGDInSCBillDraft", (Carpa.Collections.IHashObject)new Carpa.Collections.HashObject(new string[]{"code"}, new object[]{code}));
		}

		/// <summary>
		/// CheckSH and CheckCNQZ send their int under the lowercase key "vchcode", while CheckQz
		/// uses "Vchcode"; each key string is sent exactly as written.
		/// </summary>
		public void CheckSH (int vchcode, Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess)
		{
			this.Invoke<bool>("CheckSH", (Carpa.Collections.IHashObject)new Carpa.Collections.HashObject(new string[]{"vchcode"}, new object[]{vchcode}), onSuccess, null);
		}

		public bool CheckSH (int vchcode)
		{
			return this.Invoke<bool>("CheckSH", (Carpa.Collections.IHashObject)new Carpa.Collections.HashObject(new string[]{"vchcode"}, new object[]{vchcode}));
		}

		public void CheckCNQZ (int vchcode, Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess)
		{
			this.Invoke<bool>("CheckCNQZ", (Carpa.Collections.IHashObject)new Carpa.Collections.HashObject(new string[]{"vchcode"}, new object[]{vchcode}), onSuccess, null);
		}

		public bool CheckCNQZ (int vchcode)
		{
			return this.Invoke<bool>("CheckCNQZ", (Carpa.Collections.IHashObject)new Carpa.Collections.HashObject(new string[]{"vchcode"}, new object[]{vchcode}));
		}

		/// <summary>
		/// Same single-"code" pattern as the checks above, returning the bool produced by Invoke.
		/// </summary>
		public void CheckIsdel (int code, Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess)
		{
			this.Invoke<bool>("CheckIsdel", (Carpa.Collections.IHashObject)new Carpa.Collections.HashObject(new string[]{"code"}, new object[]{code}), onSuccess, null);
		}

		public bool CheckIsdel (int code)
		{
			return this.Invoke<bool>("CheckIsdel", (Carpa.Collections.IHashObject)new Carpa.Collections.HashObject(new string[]{"code"}, new object[]{code}));
		}

    }
}
