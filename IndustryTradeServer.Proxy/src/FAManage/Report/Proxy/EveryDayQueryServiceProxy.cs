/*
 * Adds two lookups for the detail-ledger query page on top of an account-query base.
 * GetATypeFullPathAndCode sends an account id string and gets back one string. getCurrencyId sends
 * a currency name and gets back an int. Each lookup has a callback form and a form returning
 * Invoke's result, and both forms use the same operation name and key.
 */
using Carpa.Collections;
using Carpa.Net;

using IndustryTradeServer.FAManage.Common.Proxy;

namespace IndustryTradeServer.FAManage.Report.Proxy
{
	/// <summary>
	/// 财务—》报表查询—》明细账查询
	/// </summary>
	public class EveryDayQueryServiceProxy : AccountQueryBaseServiceProxy
	{
        /// <summary>
        /// The constructor names the EveryDayQueryService endpoint. The operation and key strings
        /// below, such as "getCurrencyId" and "CurrencyName", are sent exactly as written,
        /// including their mixed capitalisation.
        /// </summary>
        public EveryDayQueryServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.EveryDayQueryService.ajax") { }
		
		#region Methods

        #region GetATypeFullPathAndCode 
        /// <summary>	
        /// 通过科目ID获取科目全代码和全路径	
        /// </summary>	
        /// <param name="atypeId">科目ID</param>	
        /// <param name="onSuccess">成功返回</param>
        public void GetATypeFullPathAndCode(System.String atypeId, WebServiceSucceedEventHandler<System.String> onSuccess) { Invoke<System.String>("GetATypeFullPathAndCode", new HashObject(new string[] { "atypeId" }, new object[] { atypeId }), onSuccess); }	
        /// <summary>	
        /// 通过科目ID获取科目全代码和全路径	
        /// </summary>	
        /// <param name="atypeId">科目ID</param>	
        public System.String GetATypeFullPathAndCode(System.String atypeId)  { return Invoke<System.String>("GetATypeFullPathAndCode", new HashObject(new string[] { "atypeId" }, new object[] { atypeId })); }	
        #endregion	
        #region getCurrencyId 
        /// <summary>	
        /// 获取币别	
        /// </summary>	
        /// <param name="CurrencyName">币别名称</param>	
        /// <param name="onSuccess">成功返回</param>
        public void getCurrencyId(System.String CurrencyName, WebServiceSucceedEventHandler<System.Int32> onSuccess) { Invoke<System.Int32>("getCurrencyId", new HashObject(new string[] { "CurrencyName" }, new object[] { CurrencyName }), onSuccess); }	
        /// <summary>	
        /// 获取币别	
        /// </summary>	
        /// <param name="CurrencyName">币别名称</param>	
        public System.Int32 getCurrencyId(System.String CurrencyName)  { return Invoke<System.Int32>("getCurrencyId", new HashObject(new string[] { "CurrencyName" }, new object[] { CurrencyName })); }	
        #endregion	
		#endregion
	}
}
