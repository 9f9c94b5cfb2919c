/*
 * Proxy for the bill draft service. Both overloads send one parameter object under the key
 * "ABillParams" to the server method "SaveDraft"; one delivers the IHashObject to a callback and
 * the other returns it.
 */
namespace CommonServer.Bills.BillsDraft.Proxy
{
    using Carpa.Net;
    using Carpa.Collections;
		
	/// <summary>
	/// 单据草稿处理服务器调用客户端
	/// </summary>
	public class BillBaseDraftServiceProxy : PageServiceProxy
	{
		public BillBaseDraftServiceProxy() : base("CommonServer/CommonServer.Bills.BillsDraft.BillBaseDraftService.ajax")
		{
		}
        /// <summary>
        /// 保存单据
        /// </summary>
        /// <param name="ABillParams">单据保存参数{idName:"Id",id:-1(需要保存单据的ID),diyName:"Diy",diy:"{value:-1,text:'系统第一单'}"}</param>
        /// <param name="onSuccess">返回保存成功的单据参数{idName:"Id",id:-1,text:''}</param>
        public void SaveDraft(IHashObject ABillParams, WebServiceSucceedEventHandler<IHashObject> onSuccess)
        {
            this.Invoke<IHashObject>("SaveDraft", new HashObject(
                   new string[] { "ABillParams" },
                   new object[] { ABillParams }),
                   onSuccess);
        }

        /// <summary>
        /// Sends the same request as the callback overload above, but returns the IHashObject from
        /// Invoke instead of passing it to onSuccess.
        /// </summary>
        public IHashObject SaveDraft(IHashObject ABillParams)
        {
           return  this.Invoke<IHashObject>("SaveDraft", new HashObject(
                   new string[] { "ABillParams" },
                   new object[] { ABillParams }));
            
        }
	}
}
