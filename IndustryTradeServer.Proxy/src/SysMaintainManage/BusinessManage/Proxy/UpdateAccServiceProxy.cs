/*
 * Sends file-name arguments to the remote UpdateAccService operations, each wrapped in a
 * HashObject under keys named like the parameters. GetBackUpPath, GetUpload and DoLoad return a
 * string, either through onSuccess or as the return value of their second overload. CreatText and
 * Delete use the non-generic Invoke and handler and give the caller no result.
 */
using System;
using Carpa.Collections;
namespace IndustryTradeServer.SysMaintainManage.BusinessManage.Proxy
{
    public class UpdateAccServiceProxy:Carpa.Net.PageServiceProxy
    {
        public UpdateAccServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.SysMaintainManage.BusinessManage.UpdateAccService.ajax") { }
        public void GetBackUpPath(Carpa.Net.WebServiceSucceedEventHandler<String> onSuccess)
        {
            // There are no inputs, so an empty HashObject is sent and the string result is handed
            // to the callback.
            this.Invoke<String>("GetBackUpPath", new Carpa.Collections.HashObject(), onSuccess);
        }
        public string GetBackUpPath()
        {
            return this.Invoke<String>("GetBackUpPath", new Carpa.Collections.HashObject());
        }
        public void CreatText(String filename, Carpa.Net.WebServiceSucceedEventHandler onSuccess)
        {
            // This call has no typed result, because the handler is the non-generic kind.
            this.Invoke("CreatText", new Carpa.Collections.HashObject(new string[] {"filename" }, new object[] {filename}), onSuccess);
        }
        public void GetUpload(String filename, String delFilename, Carpa.Net.WebServiceSucceedEventHandler<String> onSuccess)
        {
            // filename and delFilename are sent under two separate keys; this proxy does not check
            // that either is non-null or that they differ.
            this.Invoke<String>("GetUpload", new Carpa.Collections.HashObject(new string[] {"filename", "delFilename" }, new object[] {filename,delFilename}), onSuccess);
        }
        public string GetUpload(String filename, String delFilename)
        {
            return this.Invoke<String>("GetUpload", new Carpa.Collections.HashObject(new string[] {"filename", "delFilename" }, new object[] {filename,delFilename}));
        }
        public void DoLoad(String filename, Carpa.Net.WebServiceSucceedEventHandler<String> onSuccess)
        {
            this.Invoke<String>("DoLoad", new Carpa.Collections.HashObject(new string[] {"filename" }, new object[] {filename}), onSuccess);
        }
        public string DoLoad(String filename)
        {
            return this.Invoke<String>("DoLoad", new Carpa.Collections.HashObject(new string[] {"filename" }, new object[] {filename}));
        }
        public void Delete(String filename, Carpa.Net.WebServiceSucceedEventHandler onSuccess)
        {
            // Like CreatText, this sends only the file name and reads back no result.
            this.Invoke("Delete", new Carpa.Collections.HashObject(new string[] {"filename" }, new object[] {filename}), onSuccess);
        }
    }
}
