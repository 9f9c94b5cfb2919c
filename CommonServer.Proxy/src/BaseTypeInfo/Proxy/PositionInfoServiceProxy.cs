/*
 * Client-side wrapper for the PositionInfoService page service. It builds on
 * BaseSimpleTypeInfoServiceProxy and adds position-specific calls. Like the other proxies, each
 * method names a remote method and sends a HashObject of named arguments, either to a success
 * callback or as a synchronous typed return.
 */
namespace CommonServer.BaseTypeInfo.Proxy
{
        using System.Collections;
        using System.Collections.Generic;
        using Carpa.Collections;
        using Carpa.Net;

    /// <summary>
    /// Only the members declared below are added here. The base class supplies the rest, including
    /// Invoke.
    /// </summary>
    public class PositionInfoServiceProxy : BaseSimpleTypeInfoServiceProxy
    {
    
              public PositionInfoServiceProxy()
        	: base("CommonServer/CommonServer.BaseTypeInfo.PositionInfoService.ajax")
        {
        }

        public void GetKtypeInfo(
                WebServiceSucceedEventHandler<IList> onSuccess)
        {
            Invoke("GetKtypeInfo", 
                        new HashObject(),
                        onSuccess, (WebServiceFailedEventHandler)null);
        }
        public void EditPosition(
    		string typeid,
    		string parid,
    		string usercode,
    		string fullName,
    		string name,
    		string namepy,
    		string comment,
    		bool deleted,
    		bool isAdd,
    		string ktypeid,
                WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // The ten names and ten values must stay in the same order. Inserting a parameter into
            // only one array would send every later value under the wrong key; for example,
            // "deleted" would carry isAdd. The bools deleted and isAdd are boxed as they are.
            Invoke("EditPosition", 
                        new HashObject(new string[] { "typeid", "parid", "usercode", "fullName", "name", "namepy", "comment", "deleted", "isAdd", "ktypeid" }, new object[] { typeid, parid, usercode, fullName, name, namepy, comment, deleted, isAdd, ktypeid }),
                        onSuccess, (WebServiceFailedEventHandler)null);
        }
        public void CheckFactGoods(
    		string position,
                WebServiceSucceedEventHandler<bool> onSuccess)
        {
            Invoke("CheckFactGoods", 
                        new HashObject(new string[] { "position" }, new object[] { position }),
                        onSuccess, (WebServiceFailedEventHandler)null);
        }
        
        public bool CheckFactGoods(
    		string position)
        {
            // This is the blocking counterpart of the callback overload; it returns the bool
            // directly.
            return Invoke<bool>("CheckFactGoods", 
                        new HashObject(new string[] { "position" }, new object[] { position }));
        }
        public void GetBaseInfo(
    		string typeId,
                WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // This has the same remote name and argument key as CtypeInfoServiceProxy.GetBaseInfo,
            // but it goes to this class's own service address.
            Invoke("GetBaseInfo", 
                        new HashObject(new string[] { "typeId" }, new object[] { typeId }),
                        onSuccess, (WebServiceFailedEventHandler)null);
        }
    }
}
