/*
 * Client proxy for the bill-audit configuration service on top of PageServiceProxy. Its methods
 * send voucher types and audit levels to check whether levels or audited bills exist, look up a
 * plug-in bill name, and save settings. Most checks have a callback overload and a blocking
 * overload that build the same parameter object. CheckAuditBillIsExists and SaveData exist only in
 * callback form.
 */
namespace IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy
{
    using System.Collections.Generic;
    using Carpa.Net;
    using Carpa.Collections;


    public class BillAuditConfigSetServiceProxy : PageServiceProxy
    {
        public BillAuditConfigSetServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.SysMaintainManage.BusinessManage.BillAuditConfigSetService.ajax")
        {
        }

        /// <summary>
        /// Pairs vchtype with the level under the key leveal, spelled as in the signature, and the
        /// bool result goes to onSuccess.
        /// </summary>
        public void CheckLevealIsExists(int vchtype, int leveal,WebServiceSucceedEventHandler<bool> onSuccess)
        {
                    
            var param = new HashObject (new string[]{"vchtype","leveal"}, vchtype, leveal);
                
            Invoke<bool>("CheckLevealIsExists", param, onSuccess);
        }
        /// <summary>
        /// Blocking form that returns the bool directly.
        /// </summary>
        public bool CheckLevealIsExists(int vchtype, int leveal)
        {
                    
            var param = new HashObject (new string[]{"vchtype","leveal"}, vchtype, leveal);
                
            return Invoke<bool>("CheckLevealIsExists", param);
        }
        /// <summary>
        /// The key here is avchtype, unlike the vchtype key the other methods use, and the result
        /// is a list rather than a bool.
        /// </summary>
        public void CheckAuditBillIsExists(int avchtype,WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
        {
                    
            var param = new HashObject (new string[]{"avchtype"}, avchtype);
                
            Invoke<System.Collections.IList>("CheckAuditBillIsExists", param, onSuccess);
        }
        /// <summary>
        /// This check and CheckPlugInBillAudited below both send one vchtype key; they differ only
        /// in the remote operation name.
        /// </summary>
        public void CheckBillAudited(int vchtype,WebServiceSucceedEventHandler<bool> onSuccess)
        {
                    
            var param = new HashObject (new string[]{"vchtype"}, vchtype);
                
            Invoke<bool>("CheckBillAudited", param, onSuccess);
        }
        /// <summary>
        /// Blocking form with the same single-key request.
        /// </summary>
        public bool CheckBillAudited(int vchtype)
        {
                    
            var param = new HashObject (new string[]{"vchtype"}, vchtype);
                
            return Invoke<bool>("CheckBillAudited", param);
        }
        public void CheckPlugInBillAudited(int vchtype,WebServiceSucceedEventHandler<bool> onSuccess)
        {
                    
            var param = new HashObject (new string[]{"vchtype"}, vchtype);
                
            Invoke<bool>("CheckPlugInBillAudited", param, onSuccess);
        }
        public bool CheckPlugInBillAudited(int vchtype)
        {
                    
            var param = new HashObject (new string[]{"vchtype"}, vchtype);
                
            return Invoke<bool>("CheckPlugInBillAudited", param);
        }
        /// <summary>
        /// Delivers the name as a string through the callback, while the blocking overload below
        /// returns it.
        /// </summary>
        public void GetPlugInBillName(int vchtype,WebServiceSucceedEventHandler<string> onSuccess)
        {
                    
            var param = new HashObject (new string[]{"vchtype"}, vchtype);
                
            Invoke<string>("GetPlugInBillName", param, onSuccess);
        }
        public string GetPlugInBillName(int vchtype)
        {
                    
            var param = new HashObject (new string[]{"vchtype"}, vchtype);
                
            return Invoke<string>("GetPlugInBillName", param);
        }
        /// <summary>
        /// The settings object is wrapped under the key param instead of being sent as top-level
        /// keys, and the non-generic Invoke gives the callback no typed result.
        /// </summary>
        public void SaveData(IHashObject param,WebServiceSucceedEventHandler onSuccess)
        {
                          
            Invoke("SaveData", new HashObject (new string[]{"param"}, param), onSuccess);
        }
    }
}
