/*
 * Client-side calls to the bill attachment web service. Each method packs its arguments into a
 * HashObject and passes it, together with a server method name, to the inherited Invoke, which
 * targets the URL given in the constructor. Methods that take onSuccess hand the result to that
 * handler and return nothing. The GetAttchData overload without a handler returns the byte array
 * directly. The class has no fields, so calls share no state and may be made in any order.
 */
namespace CommonServer.BillAttach.Proxy
{
    using System.Collections;
    using Carpa.Net;
    using Carpa.Collections;

    public class BillAttachsServiceProxy : PageServiceProxy
    {
        public BillAttachsServiceProxy() : base("CommonServer/CommonServer.BillAttach.BillAttachsService.ajax")
        {
            
        }
        /// <summary>
        /// 查询单据附件
        /// </summary>
        /// <param name="param">{query:,curPage:起始页码,pageSize:每页显示条数}</param>
        /// <param name="onSuccess">返回单据附件列表</param>
        public void GetBillAttachs(IHashObject param, WebServiceSucceedEventHandler<IList> onSuccess)
        {
            // The whole query object is sent under the single key "param", so curPage and pageSize
            // travel nested inside it rather than as separate keys.
            this.Invoke<IList>("GetBillAttachs", new HashObject(
				new string[] {"param"},
				new object[] {param}),
                onSuccess);
        }

        /// <summary>
        ///删除单据附件
        /// </summary>
        /// <param name="id">id</param>
        /// <param name="onSuccess">返回删除结果信息 {status:返回状态|Failed,info}</param>
        public void DeleteBillAttach(int id, WebServiceSucceedEventHandler onSuccess)
        {
            // Uses the non-generic Invoke and handler, so no typed result is delivered to the
            // caller.
            this.Invoke("DeleteBillAttach", new HashObject(
				new string[] {"id"},
				new object[] {id}),
                onSuccess);
        }

        public void GetAttchDataLength(int id, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {

            this.Invoke<IHashObject>("GetAttchDataLength", new Carpa.Collections.HashObject(
                   new string[] { "id" },
                   new object[] { id }),
                   onSuccess);
        }

        public void GetAttchData(string name, long index, int length, WebServiceSucceedEventHandler<byte[]> onSuccess)
        {

            // index is a long but length is an int, so the start position may pass int.MaxValue
            // while a single request's length cannot.
            this.Invoke<byte[]>("GetAttchData", new Carpa.Collections.HashObject(
                   new string[] { "name", "index", "length" },
                   new object[] { name, index, length }),
                   onSuccess);
        }

        public byte[] GetAttchData(string name, long index, int length)
        {

           // Sends the same three keys as the callback overload above, but hands the byte array
           // from Invoke back as the return value.
           return this.Invoke<byte[]>("GetAttchData", new Carpa.Collections.HashObject(
                   new string[] { "name", "index", "length" },
                   new object[] { name, index, length }));
            
        }


        public void GetBinaryData(int id, WebServiceSucceedEventHandler<string> onSuccess)
        {
            this.Invoke<string>("GetBinaryData", new Carpa.Collections.HashObject(
                   new string[] { "id" },
                   new object[] { id }),
                   onSuccess);
        }
        
    }
}
