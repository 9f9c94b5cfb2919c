/*
 * Calls the BillWlhxService endpoint for write-off bills through a bill proxy base. Both methods
 * send the caller's query object under the key "bananceParams" and pass the returned IList to the
 * callback. Neither has a form that returns a value, so results arrive only through onSuccess.
 */
using System.Collections;
using Carpa.Collections;
using Carpa.Net;

using CommonServer.Bills.Proxy;

namespace IndustryTradeServer.CAManage.Bills.Proxy
{
	/// <summary>
	/// 往来核销
	/// </summary>
	public class BillWlhxServiceProxy : BillParentServiceProxy
	{
        /// <summary>
        /// The path is "IndustryTradeServer/", then this class's namespace without ".Proxy" and its
        /// name without "Proxy", then ".ajax". Renaming or moving the class does not update it.
        /// </summary>
        public BillWlhxServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.CAManage.Bills.BillWlhxService.ajax") { }
		
		#region Methods

        #region LoadBtypeData 
        /// <summary>	
        /// 异常效验数据	
        /// </summary>	
        /// <param name="bananceParams">查询参数条件</param>	
        /// <param name="onSuccess">成功返回</param>
        public void LoadBtypeData(IHashObject bananceParams, WebServiceSucceedEventHandler<IList> onSuccess) { Invoke<IList>("LoadBtypeData", new HashObject(new string[] { "bananceParams" }, new object[] { bananceParams }), onSuccess); }	
        #endregion	
        #region LoadBtype2Data 
        /// <summary>	
        /// 取往来科目数据	
        /// </summary>	
        /// <param name="bananceParams">查询参数条件</param>	
        /// <param name="onSuccess">成功返回</param>
        public void LoadBtype2Data(IHashObject bananceParams, WebServiceSucceedEventHandler<IList> onSuccess) { Invoke<IList>("LoadBtype2Data", new HashObject(new string[] { "bananceParams" }, new object[] { bananceParams }), onSuccess); }	
        #endregion	
		#endregion
	}
}
