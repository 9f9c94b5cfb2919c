/*
 * Client-side wrapper for the EditorAttachService page service, which covers upload, saving,
 * bill-existence checks, comment updates and file deletion. Every call sends a named-argument
 * HashObject through the inherited Invoke. Calls with a generic handler yield a typed result.
 * Calls with the non-generic handler report only completion.
 */
namespace CommonServer.BillAttach.Proxy
{
        using Carpa.Collections;
        using Carpa.Net;

    public class EditorAttachServiceProxy : PageServiceProxy
    {
    
              public EditorAttachServiceProxy()
        	: base("CommonServer/CommonServer.BillAttach.EditorAttachService.ajax")
        {
        }

        public void GetUpload(
    		string delFilename,
                WebServiceSucceedEventHandler<string> onSuccess)
        {
            // The argument key is "delFilename"; the callback receives a string.
            Invoke("GetUpload", 
                        new HashObject(new string[] { "delFilename" }, new object[] { delFilename }),
                        onSuccess, (WebServiceFailedEventHandler)null);
        }
        
        public string GetUpload(
    		string delFilename)
        {
            // Synchronous form: Invoke<string> returns the string instead of passing it to a
            // callback.
            return Invoke<string>("GetUpload", 
                        new HashObject(new string[] { "delFilename" }, new object[] { delFilename }));
        }
        public void SaveAttach(
    		IHashObject param,
                WebServiceSucceedEventHandler<int> onSuccess)
        {
            // The caller's IHashObject is sent as one nested value under the key "param", not
            // spread into separate keys.
            Invoke("SaveAttach", 
                        new HashObject(new string[] { "param" }, new object[] { param }),
                        onSuccess, (WebServiceFailedEventHandler)null);
        }
        
        public void CheckBillIsExist(
    		int vchtype,
    		int vchcode,
                WebServiceSucceedEventHandler<bool> onSuccess)
        {
            // The two ints are sent under "vchtype" and "vchcode", in that paired order.
            Invoke("CheckBillIsExist", 
                        new HashObject(new string[] { "vchtype", "vchcode" }, new object[] { vchtype, vchcode }),
                        onSuccess, (WebServiceFailedEventHandler)null);
        }
        public void UpdateComment(
    		int id,
    		string comment,
                WebServiceSucceedEventHandler onSuccess)
        {
            // The call passes id and comment, and the non-generic handler signals completion only.
            Invoke("UpdateComment", 
                        new HashObject(new string[] { "id", "comment" }, new object[] { id, comment }),
                        onSuccess, (WebServiceFailedEventHandler)null);
        }
        public void FileDelete(
    		string fileName,
                WebServiceSucceedEventHandler onSuccess)
        {
            // The file name is sent under "fileName". No result value comes back.
            Invoke("FileDelete", 
                        new HashObject(new string[] { "fileName" }, new object[] { fileName }),
                        onSuccess, (WebServiceFailedEventHandler)null);
        }
    }
}
