/*
 * Cheque-issuing calls against CheckUseService. CheckUse passes the caller's IHashObject through
 * under "param" and reports completion only through the callback, with no value. GetCheckStatus
 * sends the cheque id and returns an int status, either through the callback or directly.
 */
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.GeneralManage.BusinessManage.Proxy
{
	/// <summary>
	/// 财务—》票据维护---领用Proxy
	/// </summary>
	public class CheckUseServiceProxy : PageServiceProxy
	{
        /// <summary>
        /// The path is built from the namespace and class name minus Proxy. This proxy passes
        /// GetCheckStatus's int through without interpreting it.
        /// </summary>
        public CheckUseServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.GeneralManage.BusinessManage.CheckUseService.ajax") { }
		
		#region Methods

        #region CheckUse 
        /// <summary>	
        /// 票据领用	
        /// </summary>	
        /// <param name="param">票据领用与实据对象</param>	
        /// <param name="onSuccess">成功返回</param>
        public void CheckUse(IHashObject param, WebServiceSucceedEventHandler onSuccess) { Invoke("CheckUse", new HashObject(new string[] { "param" }, new object[] { param }), onSuccess); }	
        #endregion	
        #region GetCheckStatus 
        /// <summary>	
        /// 检查票据状态	
        /// </summary>	
        /// <param name="checkId">票据ID</param>	
        /// <param name="onSuccess">成功返回</param>
        public void GetCheckStatus(System.Int32 checkId, WebServiceSucceedEventHandler<System.Int32> onSuccess) { Invoke<System.Int32>("GetCheckStatus", new HashObject(new string[] { "checkId" }, new object[] { checkId }), onSuccess); }	
        /// <summary>	
        /// 检查票据状态	
        /// </summary>	
        /// <param name="checkId">票据ID</param>	
        public System.Int32 GetCheckStatus(System.Int32 checkId)  { return Invoke<System.Int32>("GetCheckStatus", new HashObject(new string[] { "checkId" }, new object[] { checkId })); }	
        #endregion	
		#endregion

	}
}
