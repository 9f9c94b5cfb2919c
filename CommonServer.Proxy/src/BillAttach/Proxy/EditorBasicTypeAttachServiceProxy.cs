/*
 * Calls the EditorBasicTypeAttachService endpoint to look up an upload, save an attachment, check
 * that a basic record exists, edit a comment and delete a file. Every method packs its arguments
 * into a HashObject whose keys are the literal strings in the call. Those strings, not the C#
 * parameter names, are what the service receives. GetUpload is the only call here with both a
 * callback form and a form that returns the string directly.
 */
namespace CommonServer.BillAttach.Proxy
{

    using System;
    using Carpa.Net;
    using Carpa.Collections;

    public class EditorBasicTypeAttachServiceProxy : PageServiceProxy
    {
        public EditorBasicTypeAttachServiceProxy() : base("CommonServer/CommonServer.BillAttach.EditorBasicTypeAttachService.ajax"){}
		public void GetUpload( String delFilename,  WebServiceSucceedEventHandler<String> onSuccess)
        {
            this.Invoke<String>("GetUpload", new HashObject(new string[1]{"delFilename"},new object[1]{delFilename}), onSuccess);
        }
        
		/// <summary>
		/// Sends the same request as the callback overload above, but returns the string to the
		/// caller instead of passing it to a handler.
		/// </summary>
		public String GetUpload( String delFilename)
        {
            return this.Invoke<String>("GetUpload", new HashObject(new string[1]{"delFilename"},new object[1]{delFilename}));
        }
     
		public void SaveAttach( IHashObject param,  WebServiceSucceedEventHandler<Int32> onSuccess)
        {
            this.Invoke<Int32>("SaveAttach", new HashObject(new string[1]{"param"},new object[1]{param}), onSuccess);
        }
        
		/// <summary>
		/// Each key sits at the same index as its value in the two arrays, so typeid and basictype
		/// must keep matching positions if either array is edited.
		/// </summary>
		public void CheckBasicIsExist( String typeid,  String basictype,  WebServiceSucceedEventHandler<Boolean> onSuccess)
        {
            this.Invoke<Boolean>("CheckBasicIsExist", new HashObject(new string[2]{"typeid","basictype"},new object[2]{typeid,basictype}), onSuccess);
        }
        
		public void UpdateComment( Int32 id,  String comment,  WebServiceSucceedEventHandler onSuccess)
        {
            this.Invoke("UpdateComment", new HashObject(new string[2]{"id","comment"},new object[2]{id,comment}), onSuccess);
        }
        
		public void FileDelete( String fileName,  WebServiceSucceedEventHandler onSuccess)
        {
            this.Invoke("FileDelete", new HashObject(new string[1]{"fileName"},new object[1]{fileName}), onSuccess);
        }
     
    }
}
