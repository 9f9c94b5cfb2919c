// ------------------------------------------------------------------
//
// 类名：VoucherSearchServiceProxy
//
// 说明：
//	凭证列表服务
//
// ------------------------------------------------------------------
namespace IndustryTradeServer.FAManage.BusinessManage.Proxy
{
    using System.Collections;
    using IndustryTradeServer.FAManage.Common.Proxy;
    using Carpa.Collections;
    using Carpa.Net;
    
    /// <summary>
    /// 凭证列表服务
    /// @design-module-keywords
    ///	@{
    ///		@keyword VoucherMaintenance
    ///		@keywords[interface] IndustryTradeServer.FAManage.BusinessManage.VoucherSearchService
    ///	@}
    /// </summary>
    public class VoucherSearchServiceProxy : FAManageServiceProxy
    {
        /// <summary>
        /// Inherits from FAManageServiceProxy rather than PageServiceProxy and passes the
        /// VoucherSearchService path up to it. The methods below add only method names and
        /// arguments.
        /// </summary>
        public VoucherSearchServiceProxy() : 
                base("IndustryTradeServer/IndustryTradeServer.FAManage.BusinessManage.VoucherSearchService.ajax")
        {
        }

        /// <summary>
        /// 删除凭证
        /// </summary>
        public void DeleteVoucher(int vchcode, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // The method name string selects the remote operation. Both DeleteVoucher overloads
            // send the same name and the same single key, so they differ only in how the result
            // reaches the caller.
            string m_strMethodName = "DeleteVoucher";
            string[] m_strParamKeys = new string[] { "vchcode"};
            object[] m_objParamValues = new object[] { vchcode};
            // The IHashObject result goes to onSuccess, and this overload returns nothing itself.
            this.Invoke<IHashObject>(m_strMethodName, new HashObject(m_strParamKeys, m_objParamValues), onSuccess);
        }

        /// <summary>
        /// 删除凭证
        /// </summary>
        public IHashObject DeleteVoucher(int vchcode)
        {
            string m_strMethodName = "DeleteVoucher";
            string[] m_strParamKeys = new string[] { "vchcode"};
            object[] m_objParamValues = new object[] { vchcode};
            // Returns the IHashObject from Invoke without inspecting it, so the caller must read
            // any content it carries.
            return this.Invoke<IHashObject>(m_strMethodName, new HashObject(m_strParamKeys, m_objParamValues));
        }

        /// <summary>
        /// 红冲凭证
        /// </summary>
        public void RedVoucher(int vchcode, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // vchcode is boxed as an int under the key "vchcode". DeleteVoucher uses the same key,
            // so the two operations take their int argument in the same form.
            string m_strMethodName = "RedVoucher";
            string[] m_strParamKeys = new string[] { "vchcode"};
            object[] m_objParamValues = new object[] { vchcode};
            this.Invoke<IHashObject>(m_strMethodName, new HashObject(m_strParamKeys, m_objParamValues), onSuccess);
        }

        /// <summary>
        /// 红冲凭证
        /// </summary>
        public IHashObject RedVoucher(int vchcode)
        {
            string m_strMethodName = "RedVoucher";
            string[] m_strParamKeys = new string[] { "vchcode"};
            object[] m_objParamValues = new object[] { vchcode};
            // Mirrors DeleteVoucher with the same argument shape and result type; only the remote
            // method name differs.
            return this.Invoke<IHashObject>(m_strMethodName, new HashObject(m_strParamKeys, m_objParamValues));
        }

        /// <summary>
        /// 调序
        /// </summary>
        public void SetSortVoucherType(bool isSortVoucherType, WebServiceSucceedEventHandler onSuccess)
        {
            // Sends the bool flag through the non-generic Invoke and handler, so no result is
            // passed back to the caller.
            string m_strMethodName = "SetSortVoucherType";
            string[] m_strParamKeys = new string[] { "isSortVoucherType"};
            object[] m_objParamValues = new object[] { isSortVoucherType};
            this.Invoke(m_strMethodName, new HashObject(m_strParamKeys, m_objParamValues), onSuccess);
        }

        /// <summary>
        /// 调序
        /// </summary>
        public void SetSortVoucherType(bool isSortVoucherType)
        {
            string m_strMethodName = "SetSortVoucherType";
            string[] m_strParamKeys = new string[] { "isSortVoucherType"};
            object[] m_objParamValues = new object[] { isSortVoucherType};
            // The direct overload is void too, so the caller gets nothing back beyond the call
            // returning.
            this.Invoke(m_strMethodName, new HashObject(m_strParamKeys, m_objParamValues));
        }

        /// <summary>
        /// 列表数据加载
        /// </summary>
        public void VoucherSearchData(IHashObject param, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // The whole param hash object is sent as one value under the key "param", and its own
            // keys pass through untouched. Which filters it holds is therefore decided by the
            // caller and the remote service.
            string m_strMethodName = "VoucherSearchData";
            string[] m_strParamKeys = new string[] { "param"};
            object[] m_objParamValues = new object[] { param};
            this.Invoke<IList>(m_strMethodName, new HashObject(m_strParamKeys, m_objParamValues), onSuccess);
        }

        /// <summary>
        /// 列表数据加载
        /// </summary>
        public IList VoucherSearchData(IHashObject param)
        {
            string m_strMethodName = "VoucherSearchData";
            string[] m_strParamKeys = new string[] { "param"};
            object[] m_objParamValues = new object[] { param};
            // Returns the IList from Invoke as given. This proxy does not fix the element type of
            // the rows.
            return this.Invoke<IList>(m_strMethodName, new HashObject(m_strParamKeys, m_objParamValues));
        }

        /// <summary>
        /// functionNo is sent as an int, and the bool result comes back through onSuccess.
        /// </summary>
        public void CheckLimit(int functionNo, WebServiceSucceedEventHandler<bool> onSuccess)
        {
            string m_strMethodName = "CheckLimit";
            string[] m_strParamKeys = new string[] { "functionNo"};
            object[] m_objParamValues = new object[] { functionNo};
            this.Invoke<bool>(m_strMethodName, new HashObject(m_strParamKeys, m_objParamValues), onSuccess);
        }

        /// <summary>
        /// Returns the bool from Invoke, using the same functionNo key and method name as the
        /// callback form.
        /// </summary>
        public bool CheckLimit(int functionNo)
        {
            string m_strMethodName = "CheckLimit";
            string[] m_strParamKeys = new string[] { "functionNo"};
            object[] m_objParamValues = new object[] { functionNo};
            return this.Invoke<bool>(m_strMethodName, new HashObject(m_strParamKeys, m_objParamValues));
        }

        /// <summary>
        /// vchcodeXml travels as a plain string. The proxy neither builds nor checks the XML, so
        /// the caller must format it.
        /// </summary>
        public void P_CW_LoadAllDlyndx(string vchcodeXml, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            string m_strMethodName = "P_CW_LoadAllDlyndx";
            string[] m_strParamKeys = new string[] { "vchcodeXml"};
            object[] m_objParamValues = new object[] { vchcodeXml};
            this.Invoke<IList>(m_strMethodName, new HashObject(m_strParamKeys, m_objParamValues), onSuccess);
        }

        public IList P_CW_LoadAllDlyndx(string vchcodeXml)
        {
            string m_strMethodName = "P_CW_LoadAllDlyndx";
            string[] m_strParamKeys = new string[] { "vchcodeXml"};
            object[] m_objParamValues = new object[] { vchcodeXml};
            return this.Invoke<IList>(m_strMethodName, new HashObject(m_strParamKeys, m_objParamValues));
        }

        /// <summary>
        /// Has the same argument and result shape as P_CW_LoadAllDlyndx but is sent under a
        /// different method name. The two are separate remote calls, and nothing here orders them.
        /// </summary>
        public void P_CW_LoadAllDly(string vchcodeXml, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            string m_strMethodName = "P_CW_LoadAllDly";
            string[] m_strParamKeys = new string[] { "vchcodeXml"};
            object[] m_objParamValues = new object[] { vchcodeXml};
            this.Invoke<IList>(m_strMethodName, new HashObject(m_strParamKeys, m_objParamValues), onSuccess);
        }

        public IList P_CW_LoadAllDly(string vchcodeXml)
        {
            string m_strMethodName = "P_CW_LoadAllDly";
            string[] m_strParamKeys = new string[] { "vchcodeXml"};
            object[] m_objParamValues = new object[] { vchcodeXml};
            return this.Invoke<IList>(m_strMethodName, new HashObject(m_strParamKeys, m_objParamValues));
        }
    }
}
