/*
 * Forwards product picker requests to the PSelectorService endpoint on the server. Each method
 * packs its arguments into a HashObject keyed by parameter name and calls Invoke with the server
 * method's name. Most calls come in pairs: the asynchronous form passes a success callback and a
 * null failure handler, while the synchronous form returns the typed result from Invoke<T>. No
 * state is kept here beyond the service path given to the base constructor.
 */
namespace CommonServer.Selector.Proxy
{
        using System.Collections;
        using System.Collections.Generic;
        using Carpa.Collections;
        using Carpa.Net;

    /// <summary>
    /// Proxy for the product picker; the shared selector calls come from the base selector proxy.
    /// </summary>
    public class PSelectorServiceProxy : BaseSelectorServiceProxy
    {
    
              /// <summary>
              /// Every Invoke in this class targets the service named by this path, so it must
              /// match the server's namespace and class name.
              /// </summary>
              public PSelectorServiceProxy()
        	: base("CommonServer/CommonServer.Selector.PSelectorService.ajax")
        {
        }

        public void GetSonData(
    		IHashObject param,
                WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // The whole param object goes under the single key "param" and is not inspected here,
            // so the caller and the server must agree on its fields.
            Invoke("GetSonData", 
                        new HashObject(new string[] { "param" }, new object[] { param }),
                        onSuccess, (WebServiceFailedEventHandler)null);
        }
        
        /// <summary>
        /// Returns the server's IList as received, with no conversion on the client.
        /// </summary>
        public IList GetSonData(
    		IHashObject param)
        {
            return Invoke<IList>("GetSonData", 
                        new HashObject(new string[] { "param" }, new object[] { param }));
        }
        public void GetDetailLimit(
    		int functionno,
                WebServiceSucceedEventHandler<bool> onSuccess)
        {
            // The key "functionno" must match the server parameter's name, since arguments are
            // bound by name.
            Invoke("GetDetailLimit", 
                        new HashObject(new string[] { "functionno" }, new object[] { functionno }),
                        onSuccess, (WebServiceFailedEventHandler)null);
        }
        
        public bool GetDetailLimit(
    		int functionno)
        {
            return Invoke<bool>("GetDetailLimit", 
                        new HashObject(new string[] { "functionno" }, new object[] { functionno }));
        }
        /// <summary>
        /// plugInProcName is sent as a plain string alongside ptypeId and searchFilter, with no
        /// change on the client.
        /// </summary>
        public void PlugInLoadBarCode(
    		string plugInProcName,
    		string ptypeId,
    		string searchFilter,
                WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            // Keys and values are paired by index. For example, swapping ptypeId and searchFilter
            // in the value array alone would send the filter text under "ptypeId".
            Invoke("PlugInLoadBarCode", 
                        new HashObject(new string[] { "plugInProcName", "ptypeId", "searchFilter" }, new object[] { plugInProcName, ptypeId, searchFilter }),
                        onSuccess, (WebServiceFailedEventHandler)null);
        }
        
        /// <summary>
        /// Blocks until the server answers, then returns its IHashObject unchanged.
        /// </summary>
        public IHashObject PlugInLoadBarCode(
    		string plugInProcName,
    		string ptypeId,
    		string searchFilter)
        {
            return Invoke<IHashObject>("PlugInLoadBarCode", 
                        new HashObject(new string[] { "plugInProcName", "ptypeId", "searchFilter" }, new object[] { plugInProcName, ptypeId, searchFilter }));
        }
        /// <summary>
        /// vchtype and sn are always sent together as one request.
        /// </summary>
        public void GetSerialNoInfo(
    		int vchtype,
    		string sn,
                WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            Invoke("GetSerialNoInfo", 
                        new HashObject(new string[] { "vchtype", "sn" }, new object[] { vchtype, sn }),
                        onSuccess, (WebServiceFailedEventHandler)null);
        }
        
        public IHashObject GetSerialNoInfo(
    		int vchtype,
    		string sn)
        {
            return Invoke<IHashObject>("GetSerialNoInfo", 
                        new HashObject(new string[] { "vchtype", "sn" }, new object[] { vchtype, sn }));
        }
        /// <summary>
        /// The asynchronous and synchronous forms send the same HashObject, so they stay
        /// interchangeable for the same arguments.
        /// </summary>
        public void HasKtypeRight(
    		string ktypeid,
                WebServiceSucceedEventHandler<bool> onSuccess)
        {
            // Because the failure handler is null, an error produces no callback on this form.
            Invoke("HasKtypeRight", 
                        new HashObject(new string[] { "ktypeid" }, new object[] { ktypeid }),
                        onSuccess, (WebServiceFailedEventHandler)null);
        }
        
        public bool HasKtypeRight(
    		string ktypeid)
        {
            return Invoke<bool>("HasKtypeRight", 
                        new HashObject(new string[] { "ktypeid" }, new object[] { ktypeid }));
        }
    }
}
