/*
 * Fetches grid rows for an account-table query from GetDrawBarCWService through a finance-module
 * proxy base. GetGridData sends one string and four ints under five named keys. It gets an IList
 * back, either through the callback or as the return of the callback-free form.
 */
using System.Collections;
using Carpa.Collections;
using Carpa.Net;

using IndustryTradeServer.FAManage.Common.Proxy;

namespace IndustryTradeServer.FAManage.Report.Proxy
{
	/// <summary>
	/// 科目表查询
	/// </summary>
	public class GetDrawBarCWServiceProxy : FAManageServiceProxy
	{
        /// <summary>
        /// Names and values travel as two parallel arrays paired by index, so inserting a parameter
        /// means adding it at the same position in both. For example, AStartPeriod 1 and AEndPeriod
        /// 3 become the entries "AStartPeriod" holding 1 and "AEndPeriod" holding 3, alongside the
        /// other three.
        /// </summary>
        public GetDrawBarCWServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.GetDrawBarCWService.ajax") { }
		
		#region Methods

        #region GetGridData 
        /// <summary>	
        /// 取得明细表的数据	
        /// </summary>	
        /// <param name="AtypeIdBak">AtypeIdBak</param>	
        /// <param name="ai_Account">ai_Account</param>	
        /// <param name="AStartPeriod">AStartPeriod</param>	
        /// <param name="AEndPeriod">AEndPeriod</param>	
        /// <param name="AForeignId">AForeignId</param>	
        /// <param name="onSuccess">成功返回</param>
        public void GetGridData(System.String AtypeIdBak, System.Int32 ai_Account, System.Int32 AStartPeriod, System.Int32 AEndPeriod, System.Int32 AForeignId, WebServiceSucceedEventHandler<IList> onSuccess) { Invoke<IList>("GetGridData", new HashObject(new string[] { "AtypeIdBak", "ai_Account", "AStartPeriod", "AEndPeriod", "AForeignId" }, new object[] { AtypeIdBak, ai_Account, AStartPeriod, AEndPeriod, AForeignId }), onSuccess); }	
        /// <summary>	
        /// 取得明细表的数据	
        /// </summary>	
        /// <param name="AtypeIdBak">AtypeIdBak</param>	
        /// <param name="ai_Account">ai_Account</param>	
        /// <param name="AStartPeriod">AStartPeriod</param>	
        /// <param name="AEndPeriod">AEndPeriod</param>	
        /// <param name="AForeignId">AForeignId</param>	
        public IList GetGridData(System.String AtypeIdBak, System.Int32 ai_Account, System.Int32 AStartPeriod, System.Int32 AEndPeriod, System.Int32 AForeignId)  { return Invoke<IList>("GetGridData", new HashObject(new string[] { "AtypeIdBak", "ai_Account", "AStartPeriod", "AEndPeriod", "AForeignId" }, new object[] { AtypeIdBak, ai_Account, AStartPeriod, AEndPeriod, AForeignId })); }	
        #endregion	
		#endregion
	}
}
