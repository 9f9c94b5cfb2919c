/*
 * Client-side wrapper for the remote CtypeInfoService page service. Each method packs its
 * arguments into a HashObject keyed by name and passes it to the inherited Invoke, together with
 * the remote method name as a string. Overloads that take a WebServiceSucceedEventHandler deliver
 * the result to that callback and supply no failure handler. Overloads without a callback return
 * the typed result of Invoke<T> directly. The class declares no fields, so each call carries
 * everything it needs in its own argument table.
 */
namespace CommonServer.BaseTypeInfo.Proxy
{
        using System.Collections;
        using System.Collections.Generic;
        using Carpa.Collections;
        using Carpa.Net;

    public class CtypeInfoServiceProxy : PageServiceProxy
    {
    
              /// <summary>
              /// The address given to the base constructor is the only per-service setting here;
              /// every method below adds just the remote method name and its arguments.
              /// </summary>
              public CtypeInfoServiceProxy()
        	: base("CommonServer/CommonServer.BaseTypeInfo.CtypeInfoService.ajax")
        {
        }

        public void GetBtypeList(
    		string btypeid,
    		int isclient,
                WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // The key and value arrays pair up by position, so btypeid travels under "btypeid" and
            // isclient under "isclient". The key strings, not the C# parameter names, are what the
            // call carries. The cast on null fixes which Invoke overload is chosen.
            Invoke("GetBtypeList", 
                        new HashObject(new string[] { "btypeid", "isclient" }, new object[] { btypeid, isclient }),
                        onSuccess, (WebServiceFailedEventHandler)null);
        }
        public void UpdateBtypeInfo(
    		IHashObject hashObject,
    		string parid,
    		int deleted,
                WebServiceSucceedEventHandler<int> onSuccess)
        {
            // The whole IHashObject record is sent as one nested value under "hashObject",
            // alongside parid and deleted. The callback receives an int.
            Invoke("UpdateBtypeInfo", 
                        new HashObject(new string[] { "hashObject", "parid", "deleted" }, new object[] { hashObject, parid, deleted }),
                        onSuccess, (WebServiceFailedEventHandler)null);
        }
        public void InsertBtypeInfo(
    		IHashObject hashObject,
    		string parid,
    		int deleted,
                WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // This call has the same argument shape as UpdateBtypeInfo, but its callback receives
            // an IHashObject instead of an int.
            Invoke("InsertBtypeInfo", 
                        new HashObject(new string[] { "hashObject", "parid", "deleted" }, new object[] { hashObject, parid, deleted }),
                        onSuccess, (WebServiceFailedEventHandler)null);
        }
        public void CheckStop(
    		string typeid,
                WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            Invoke("CheckStop", 
                        new HashObject(new string[] { "typeid" }, new object[] { typeid }),
                        onSuccess, (WebServiceFailedEventHandler)null);
        }
        public void GetNextUserCode(
    		string parTypeId,
                WebServiceSucceedEventHandler<string> onSuccess)
        {
            Invoke("GetNextUserCode", 
                        new HashObject(new string[] { "parTypeId" }, new object[] { parTypeId }),
                        onSuccess, (WebServiceFailedEventHandler)null);
        }
        public void GetBaseInfo(
    		string typeId,
                WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            Invoke("GetBaseInfo", 
                        new HashObject(new string[] { "typeId" }, new object[] { typeId }),
                        onSuccess, (WebServiceFailedEventHandler)null);
        }
        public void ManageBaseInfoRight(
                WebServiceSucceedEventHandler<bool> onSuccess)
        {
            // An empty HashObject is still passed, because the call carries no arguments, only the
            // method name.
            Invoke("ManageBaseInfoRight", 
                        new HashObject(),
                        onSuccess, (WebServiceFailedEventHandler)null);
        }
        
        /// <summary>
        /// Synchronous twin of the overload above. Invoke&lt;bool&gt; hands back the result as the
        /// return value instead of through a callback.
        /// </summary>
        public bool ManageBaseInfoRight()
        {
            return Invoke<bool>("ManageBaseInfoRight", 
                        new HashObject());
        }
        public void GetLimit(
    		int functionno,
                WebServiceSucceedEventHandler<bool> onSuccess)
        {
            Invoke("GetLimit", 
                        new HashObject(new string[] { "functionno" }, new object[] { functionno }),
                        onSuccess, (WebServiceFailedEventHandler)null);
        }
        
        public bool GetLimit(
    		int functionno)
        {
            // The int functionno is boxed into the object array and sent under the key
            // "functionno".
            return Invoke<bool>("GetLimit", 
                        new HashObject(new string[] { "functionno" }, new object[] { functionno }));
        }
        public void GetBtypeOtherCodeFullName(
    		string btypeid,
                WebServiceSucceedEventHandler<string> onSuccess)
        {
            Invoke("GetBtypeOtherCodeFullName", 
                        new HashObject(new string[] { "btypeid" }, new object[] { btypeid }),
                        onSuccess, (WebServiceFailedEventHandler)null);
        }
        
        public string GetBtypeOtherCodeFullName(
    		string btypeid)
        {
            return Invoke<string>("GetBtypeOtherCodeFullName", 
                        new HashObject(new string[] { "btypeid" }, new object[] { btypeid }));
        }
        public void DeleteBtypeOtherCode(
    		string ptypeid,
                WebServiceSucceedEventHandler onSuccess)
        {
            // The value is keyed "ptypeid". The non-generic success handler means the caller is
            // told only that the call completed, with no result value.
            Invoke("DeleteBtypeOtherCode", 
                        new HashObject(new string[] { "ptypeid" }, new object[] { ptypeid }),
                        onSuccess, (WebServiceFailedEventHandler)null);
        }
        public void GetPtypePriceColumn(
                WebServiceSucceedEventHandler<IList> onSuccess)
        {
            Invoke("GetPtypePriceColumn", 
                        new HashObject(),
                        onSuccess, (WebServiceFailedEventHandler)null);
        }
        
        public IList GetPtypePriceColumn()
        {
            // The result is typed only as a non-generic IList, so callers must cast its elements
            // themselves.
            return Invoke<IList>("GetPtypePriceColumn", 
                        new HashObject());
        }
        public void GetServerUniqueCode(
                WebServiceSucceedEventHandler<string> onSuccess)
        {
            Invoke("GetServerUniqueCode", 
                        new HashObject(),
                        onSuccess, (WebServiceFailedEventHandler)null);
        }
        
        public string GetServerUniqueCode()
        {
            return Invoke<string>("GetServerUniqueCode", 
                        new HashObject());
        }
    }
}
