/*
 * Wraps a remote service whose operations take no arguments. Apart from IniReSettleStock, which
 * reports no value, the methods query status from the service and return an int or a bool. Every
 * method sends an empty HashObject, so each answer depends on server-side state, not on anything
 * the caller passes. Each operation has a callback overload and a blocking overload that send
 * identical requests, and no state is kept between calls.
 */
namespace IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy
{
    using Carpa.Net;
    using Carpa.Collections;



    public class IniReSettleAccountsServiceProxy : PageServiceProxy
    {
        public IniReSettleAccountsServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.SysMaintainManage.BusinessManage.IniReSettleAccountsService.ajax")
        {
        }

        /// <summary>
        /// Returns an int rather than a bool, and the proxy passes on whatever integer the service
        /// produces through onSuccess.
        /// </summary>
        public void IsIniOverd(WebServiceSucceedEventHandler<int> onSuccess)
        {
                    
            var param = new HashObject();
                
            Invoke<int>("IsIniOverd", param, onSuccess);
        }
        /// <summary>
        /// Blocking form that returns the integer from Invoke directly.
        /// </summary>
        public int IsIniOverd()
        {
                    
            var param = new HashObject();
                
            return Invoke<int>("IsIniOverd", param);
        }
        /// <summary>
        /// An empty HashObject is passed as the argument set, and the bool comes back through
        /// onSuccess.
        /// </summary>
        public void CheckJxcSettleAccount(WebServiceSucceedEventHandler<bool> onSuccess)
        {
                    
            var param = new HashObject();
                
            Invoke<bool>("CheckJxcSettleAccount", param, onSuccess);
        }
        /// <summary>
        /// Blocking twin that returns the same bool synchronously.
        /// </summary>
        public bool CheckJxcSettleAccount()
        {
                    
            var param = new HashObject();
                
            return Invoke<bool>("CheckJxcSettleAccount", param);
        }
        /// <summary>
        /// Uses the non-generic Invoke, so neither this overload nor the blocking one below hands
        /// back a result.
        /// </summary>
        public void IniReSettleStock(WebServiceSucceedEventHandler onSuccess)
        {
                    
            var param = new HashObject();
                
            Invoke("IniReSettleStock", param, onSuccess);
        }
        public void IniReSettleStock()
        {
                    
            var param = new HashObject();
                
            Invoke("IniReSettleStock", param);
        }
        /// <summary>
        /// A no-argument status check whose bool goes to the callback.
        /// </summary>
        public void CheckRPIsOpen(WebServiceSucceedEventHandler<bool> onSuccess)
        {
                    
            var param = new HashObject();
                
            Invoke<bool>("CheckRPIsOpen", param, onSuccess);
        }
        /// <summary>
        /// Blocking form that returns the bool directly.
        /// </summary>
        public bool CheckRPIsOpen()
        {
                    
            var param = new HashObject();
                
            return Invoke<bool>("CheckRPIsOpen", param);
        }
        /// <summary>
        /// Another empty-request bool check, with the answer delivered through onSuccess.
        /// </summary>
        public void CheckVoucherIsBooked(WebServiceSucceedEventHandler<bool> onSuccess)
        {
                    
            var param = new HashObject();
                
            Invoke<bool>("CheckVoucherIsBooked", param, onSuccess);
        }
        /// <summary>
        /// Blocking form returning the same answer.
        /// </summary>
        public bool CheckVoucherIsBooked()
        {
                    
            var param = new HashObject();
                
            return Invoke<bool>("CheckVoucherIsBooked", param);
        }
        /// <summary>
        /// CheckHasGZDly and the CheckHasFix checks below share one shape: an empty request, a bool
        /// answer, and a callback plus a blocking overload. They differ only in the operation name
        /// sent.
        /// </summary>
        public void CheckHasGZDly(WebServiceSucceedEventHandler<bool> onSuccess)
        {
                    
            var param = new HashObject();
                
            Invoke<bool>("CheckHasGZDly", param, onSuccess);
        }
        /// <summary>
        /// Blocking form that returns the bool.
        /// </summary>
        public bool CheckHasGZDly()
        {
                    
            var param = new HashObject();
                
            return Invoke<bool>("CheckHasGZDly", param);
        }
        /// <summary>
        /// Same shape as CheckHasGZDly, with a different operation name.
        /// </summary>
        public void CheckHasFixDep(WebServiceSucceedEventHandler<bool> onSuccess)
        {
                    
            var param = new HashObject();
                
            Invoke<bool>("CheckHasFixDep", param, onSuccess);
        }
        /// <summary>
        /// Blocking form that returns the bool.
        /// </summary>
        public bool CheckHasFixDep()
        {
                    
            var param = new HashObject();
                
            return Invoke<bool>("CheckHasFixDep", param);
        }
        /// <summary>
        /// Empty request, with the bool result passed to onSuccess.
        /// </summary>
        public void CheckHasFixChange(WebServiceSucceedEventHandler<bool> onSuccess)
        {
                    
            var param = new HashObject();
                
            Invoke<bool>("CheckHasFixChange", param, onSuccess);
        }
        /// <summary>
        /// Blocking form that returns the bool.
        /// </summary>
        public bool CheckHasFixChange()
        {
                    
            var param = new HashObject();
                
            return Invoke<bool>("CheckHasFixChange", param);
        }
        /// <summary>
        /// Empty request, with the bool delivered through the callback.
        /// </summary>
        public void CheckHasFixWorkdays(WebServiceSucceedEventHandler<bool> onSuccess)
        {
                    
            var param = new HashObject();
                
            Invoke<bool>("CheckHasFixWorkdays", param, onSuccess);
        }
        /// <summary>
        /// Blocking form that returns the bool.
        /// </summary>
        public bool CheckHasFixWorkdays()
        {
                    
            var param = new HashObject();
                
            return Invoke<bool>("CheckHasFixWorkdays", param);
        }
        /// <summary>
        /// Last check in the set: an empty request and a bool result.
        /// </summary>
        public void CheckHasFixDel(WebServiceSucceedEventHandler<bool> onSuccess)
        {
                    
            var param = new HashObject();
                
            Invoke<bool>("CheckHasFixDel", param, onSuccess);
        }
        /// <summary>
        /// Blocking form that returns the bool directly.
        /// </summary>
        public bool CheckHasFixDel()
        {
                    
            var param = new HashObject();
                
            return Invoke<bool>("CheckHasFixDel", param);
        }
    }
}
