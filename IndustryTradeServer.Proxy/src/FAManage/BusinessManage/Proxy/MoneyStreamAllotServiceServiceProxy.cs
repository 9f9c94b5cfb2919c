/*
 * Remote calls for cash-flow allocation on vouchers. Every method builds a HashObject from two
 * parallel arrays, key names and values paired by position, and passes it to Invoke under the
 * operation's name. Each of the three operations has a form that delivers the result to a
 * WebServiceSucceedEventHandler and a form without a callback. For GetDiffMoney and
 * P_CW_AddMoneyStreamDly the callback-free form returns the value; the callback-free
 * SaveMoneyStreamAllot returns nothing.
 */
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.FAManage.BusinessManage.Proxy
{
	/// <summary>
	/// 现金流量分配
	/// </summary>
	public class MoneyStreamAllotServiceServiceProxy : PageServiceProxy
	{
        /// <summary>
        /// The path is the namespace without ".Proxy", then the class name without "Proxy", then
        /// ".ajax". That is why the doubled "ServiceService" appears in the endpoint name.
        /// </summary>
        public MoneyStreamAllotServiceServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.FAManage.BusinessManage.MoneyStreamAllotServiceService.ajax") { }
		
		#region Methods

        #region SaveMoneyStreamAllot 
        /// <summary>
        /// The key strings, not the C# parameter names, label the values sent, so renaming
        /// AVoucherCode leaves the request unchanged, while editing a key string changes it. For
        /// AVoucherCode 12, AMoneyId 3, a date string and ATotal 50.5, the request holds four
        /// entries in that order, with the int and double values boxed into the object array.
        /// Adding a parameter means inserting it at the same position in both arrays.
        /// </summary>
        public void SaveMoneyStreamAllot(System.Int32 AVoucherCode, System.Int32 AMoneyId, System.String ADate, System.Double ATotal, WebServiceSucceedEventHandler onSuccess) { Invoke("SaveMoneyStreamAllot", new HashObject(new string[] { "AVoucherCode", "AMoneyId", "ADate", "ATotal" }, new object[] { AVoucherCode, AMoneyId, ADate, ATotal }), onSuccess); }	
        /// <summary>	
        /// 保存现金流量分配	
        /// </summary>	
        /// <param name="AVoucherCode">AVoucherCode</param>	
        /// <param name="AMoneyId">AMoneyId</param>	
        /// <param name="ADate">ADate</param>	
        /// <param name="ATotal">ATotal</param>	
        public void SaveMoneyStreamAllot(System.Int32 AVoucherCode, System.Int32 AMoneyId, System.String ADate, System.Double ATotal)  { Invoke("SaveMoneyStreamAllot", new HashObject(new string[] { "AVoucherCode", "AMoneyId", "ADate", "ATotal" }, new object[] { AVoucherCode, AMoneyId, ADate, ATotal })); }	
        #endregion	
        #region GetDiffMoney 
        /// <summary>	
        /// 获取待分配科目的差额	
        /// </summary>	
        /// <param name="vchcode">vchcode</param>	
        /// <param name="onSuccess">成功返回</param>
        public void GetDiffMoney(System.Int32 vchcode, WebServiceSucceedEventHandler<System.Double> onSuccess) { Invoke<System.Double>("GetDiffMoney", new HashObject(new string[] { "vchcode" }, new object[] { vchcode }), onSuccess); }	
        /// <summary>	
        /// 获取待分配科目的差额	
        /// </summary>	
        /// <param name="vchcode">vchcode</param>	
        public System.Double GetDiffMoney(System.Int32 vchcode)  { return Invoke<System.Double>("GetDiffMoney", new HashObject(new string[] { "vchcode" }, new object[] { vchcode })); }	
        #endregion	
        #region P_CW_AddMoneyStreamDly 
        /// <summary>	
        /// P_CW_AddMoneyStreamDly	
        /// </summary>	
        /// <param name="id">id</param>	
        /// <param name="date">date</param>	
        /// <param name="voucherId">voucherId</param>	
        /// <param name="typeid">typeid</param>	
        /// <param name="dTotal">dTotal</param>	
        /// <param name="finish">finish</param>	
        /// <param name="onSuccess">成功返回</param>
        public void P_CW_AddMoneyStreamDly(System.Int32 id, System.String date, System.Int32 voucherId, System.Int32 typeid, System.Double dTotal, System.Int32 finish, WebServiceSucceedEventHandler<System.Int32> onSuccess) { Invoke<System.Int32>("P_CW_AddMoneyStreamDly", new HashObject(new string[] { "id", "date", "voucherId", "typeid", "dTotal", "finish" }, new object[] { id, date, voucherId, typeid, dTotal, finish }), onSuccess); }	
        /// <summary>	
        /// P_CW_AddMoneyStreamDly	
        /// </summary>	
        /// <param name="id">id</param>	
        /// <param name="date">date</param>	
        /// <param name="voucherId">voucherId</param>	
        /// <param name="typeid">typeid</param>	
        /// <param name="dTotal">dTotal</param>	
        /// <param name="finish">finish</param>	
        public System.Int32 P_CW_AddMoneyStreamDly(System.Int32 id, System.String date, System.Int32 voucherId, System.Int32 typeid, System.Double dTotal, System.Int32 finish)  { return Invoke<System.Int32>("P_CW_AddMoneyStreamDly", new HashObject(new string[] { "id", "date", "voucherId", "typeid", "dTotal", "finish" }, new object[] { id, date, voucherId, typeid, dTotal, finish })); }	
        #endregion	
		#endregion
	}
}
