/*
 * Client-side wrapper for the SummaryListService page service. It offers a paging-mode query, list
 * retrieval driven by a caller-built parameter table, and deletion. Each method sends the remote
 * method name and a HashObject of named arguments through the inherited Invoke.
 */
namespace CommonServer.Selector.Proxy
{
        using System.Collections;
        using System.Collections.Generic;
        using Carpa.Collections;
        using Carpa.Net;

    public class SummaryListServiceProxy : PageServiceProxy
    {
    
              public SummaryListServiceProxy()
        	: base("CommonServer/CommonServer.Selector.SummaryListService.ajax")
        {
        }

        public void IsDBToPager(
                WebServiceSucceedEventHandler<bool> onSuccess)
        {
            Invoke("IsDBToPager", 
                        new HashObject(),
                        onSuccess, (WebServiceFailedEventHandler)null);
        }
        
        public bool IsDBToPager()
        {
            // This is the blocking form of IsDBToPager; it returns the bool from Invoke<bool>
            // directly.
            return Invoke<bool>("IsDBToPager", 
                        new HashObject());
        }
        public void GetList(
    		IHashObject pa,
                WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // The caller's IHashObject goes as a single value under "pa", and the list comes back
            // untyped as IList.
            Invoke("GetList", 
                        new HashObject(new string[] { "pa" }, new object[] { pa }),
                        onSuccess, (WebServiceFailedEventHandler)null);
        }
        public void Delete(
    		string cmode,
    		int id,
    		int parid,
                WebServiceSucceedEventHandler<bool> onSuccess)
        {
            // cmode, id and parid are sent under matching keys in that order; the callback
            // receives a bool.
            Invoke("Delete", 
                        new HashObject(new string[] { "cmode", "id", "parid" }, new object[] { cmode, id, parid }),
                        onSuccess, (WebServiceFailedEventHandler)null);
        }
    }
}
