/*
 * Client-side wrapper for the CommonSysAccountService page service. Every remote method has two
 * forms: one with a success callback, and one without. Query methods such as HasSystemAccount and
 * GetDataBaseList return their typed result from Invoke<T> when no callback is given. The action
 * methods use the non-generic Invoke and return nothing. Only LoadOneSysAccUser sends an argument;
 * the rest send an empty HashObject.
 */
namespace CommonServer.SystemAccount.Proxy
{
        using System.Collections;
        using System.Collections.Generic;
        using Carpa.Collections;
        using Carpa.Net;

    public class CommonSysAccountServiceProxy : PageServiceProxy
    {
    
              public CommonSysAccountServiceProxy()
        	: base("CommonServer/CommonServer.SystemAccount.CommonSysAccountService.ajax")
        {
        }

        public void HasSystemAccount(
                WebServiceSucceedEventHandler<bool> onSuccess)
        {
            // The callback receives a bool and no failure handler is attached.
            Invoke("HasSystemAccount", 
                        new HashObject(),
                        onSuccess, (WebServiceFailedEventHandler)null);
        }
        
        public bool HasSystemAccount()
        {
            // Blocking form of HasSystemAccount: the bool comes back as the return value.
            return Invoke<bool>("HasSystemAccount", 
                        new HashObject());
        }
        public void GetDataBaseList(
                WebServiceSucceedEventHandler<IList> onSuccess)
        {
            Invoke("GetDataBaseList", 
                        new HashObject(),
                        onSuccess, (WebServiceFailedEventHandler)null);
        }
        
        public IList GetDataBaseList()
        {
            // The list is typed only as a non-generic IList, so callers cast its items themselves.
            return Invoke<IList>("GetDataBaseList", 
                        new HashObject());
        }
        public void CreateSystemAccount(
                WebServiceSucceedEventHandler onSuccess)
        {
            // The non-generic success handler means the caller learns only that the call finished.
            Invoke("CreateSystemAccount", 
                        new HashObject(),
                        onSuccess, (WebServiceFailedEventHandler)null);
        }
        
        public void CreateSystemAccount()
        {
            // This overload calls Invoke with no handler and no type argument, so nothing about
            // the outcome reaches the caller through this method.
            Invoke("CreateSystemAccount", 
                        new HashObject());
        }
        public void ClearSysAccAndUser(
                WebServiceSucceedEventHandler onSuccess)
        {
            // Same callback pattern as CreateSystemAccount, with an empty argument table.
            Invoke("ClearSysAccAndUser", 
                        new HashObject(),
                        onSuccess, (WebServiceFailedEventHandler)null);
        }
        
        public void ClearSysAccAndUser()
        {
            // There is no callback and no return value here; the call is issued with only its name
            // and an empty HashObject.
            Invoke("ClearSysAccAndUser", 
                        new HashObject());
        }
        public void LoadOneSysAccUser(
    		string AccountName,
                WebServiceSucceedEventHandler onSuccess)
        {
            // The key is "AccountName", capitalised exactly like the parameter. The key string is
            // what the call carries, so its spelling matters independently of the C# name.
            Invoke("LoadOneSysAccUser", 
                        new HashObject(new string[] { "AccountName" }, new object[] { AccountName }),
                        onSuccess, (WebServiceFailedEventHandler)null);
        }
        
        public void LoadOneSysAccUser(
    		string AccountName)
        {
            // This sends the same single argument as the callback overload, but without any
            // handler.
            Invoke("LoadOneSysAccUser", 
                        new HashObject(new string[] { "AccountName" }, new object[] { AccountName }));
        }
        public void UpdateSysAccount(
                WebServiceSucceedEventHandler onSuccess)
        {
            // This is the callback form; it reports completion only.
            Invoke("UpdateSysAccount", 
                        new HashObject(),
                        onSuccess, (WebServiceFailedEventHandler)null);
        }
        
        public void UpdateSysAccount()
        {
            // This is the handler-free form; it returns nothing to the caller.
            Invoke("UpdateSysAccount", 
                        new HashObject());
        }
    }
}
