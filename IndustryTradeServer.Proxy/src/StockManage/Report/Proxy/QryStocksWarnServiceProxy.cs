/*
 * Adds seven operations to the base report proxy for the QryStocksWarnService path. Each comes in
 * a callback form and a form without one, and both forms build the same HashObject. GetBillNumber
 * and IncVchNumber take an Int32 vchtype, and IncVchNumber also takes a date string.
 * GetSettleBtype, GetUserDefined, GetBtypeOtherCode and IsBtypeNeedQMCheck take string ids.
 * GetTaxRate sends no arguments and yields a Double. Apart from IncVchNumber, the forms without a
 * callback return the result straight from Invoke.
 */
namespace IndustryTradeServer.StockManage.Report.Proxy
{
	using System;
	using Carpa.Collections;
	using Carpa.Net;

	public class QryStocksWarnServiceProxy : CommonServer.Report.Proxy.BaseReportServiceProxy
	{
		public QryStocksWarnServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.QryStocksWarnService.ajax")
		{
		}
		/// <summary>
		/// GetBillNumber
		/// </summary>
		/// <param name="vchtype">单据类型</param>
		public void GetBillNumber(global::System.Int32 vchtype, WebServiceSucceedEventHandler<global::System.String> onSuccess)
		{
			// The bill number comes back to onSuccess as a String, not a number.
			this.Invoke<global::System.String>(
				"GetBillNumber",
				new HashObject(new String[] {"vchtype"}, new Object[] {vchtype}),
				onSuccess,
				null);
		}
		/// <summary>
		/// GetBillNumber
		/// </summary>
		/// <param name="vchtype">单据类型</param>
		public global::System.String GetBillNumber(global::System.Int32 vchtype)
		{
			// Returns the String from Invoke for callers that need the value without a callback.
			return this.Invoke<global::System.String>(
				"GetBillNumber",
				new HashObject(new String[] {"vchtype"}, new Object[] {vchtype}));
		}
		/// <summary>
		/// IncVchNumber
		/// </summary>
		/// <param name="vchtype">单据类型</param>
		/// <param name="datetime">单据日期</param>
		public void IncVchNumber(global::System.Int32 vchtype, global::System.String datetime, WebServiceSucceedEventHandler onSuccess)
		{
			// datetime is a string, so its format is whatever the caller builds, and it is not
			// parsed here. The call is non-generic and declares no result type.
			this.Invoke(
				"IncVchNumber",
				new HashObject(new String[] {"vchtype", "datetime"}, new Object[] {vchtype, datetime}),
				onSuccess,
				null);
		}
		/// <summary>
		/// IncVchNumber
		/// </summary>
		/// <param name="vchtype">单据类型</param>
		/// <param name="datetime">单据日期</param>
		public void IncVchNumber(global::System.Int32 vchtype, global::System.String datetime)
		{
			// This form is void and takes no callback, so no value comes back to the caller.
			this.Invoke(
				"IncVchNumber",
				new HashObject(new String[] {"vchtype", "datetime"}, new Object[] {vchtype, datetime}));
		}
		/// <summary>
		/// GetSettleBtype
		/// </summary>
		/// <param name="btypeId">往来单位编号</param>
		public void GetSettleBtype(global::System.String btypeId, WebServiceSucceedEventHandler<global::Carpa.Collections.IHashObject> onSuccess)
		{
			// btypeId is sent under the key btypeId, and the result is an IHashObject rather than
			// a single value.
			this.Invoke<global::Carpa.Collections.IHashObject>(
				"GetSettleBtype",
				new HashObject(new String[] {"btypeId"}, new Object[] {btypeId}),
				onSuccess,
				null);
		}
		/// <summary>
		/// GetSettleBtype
		/// </summary>
		/// <param name="btypeId">往来单位编号</param>
		public global::Carpa.Collections.IHashObject GetSettleBtype(global::System.String btypeId)
		{
			return this.Invoke<global::Carpa.Collections.IHashObject>(
				"GetSettleBtype",
				new HashObject(new String[] {"btypeId"}, new Object[] {btypeId}));
		}
		/// <summary>
		/// GetTaxRate
		/// </summary>
		public void GetTaxRate(WebServiceSucceedEventHandler<global::System.Double> onSuccess)
		{
			// An empty HashObject is sent because GetTaxRate has no arguments; the rate returns as
			// a Double.
			this.Invoke<global::System.Double>(
				"GetTaxRate",
				new HashObject(),
				onSuccess,
				null);
		}
		/// <summary>
		/// GetTaxRate
		/// </summary>
		public global::System.Double GetTaxRate()
		{
			return this.Invoke<global::System.Double>(
				"GetTaxRate",
				new HashObject());
		}
		/// <summary>
		/// GetUserDefined
		/// </summary>
		/// <param name="ptypeid">商品类型编号</param>
		public void GetUserDefined(global::System.String ptypeid, WebServiceSucceedEventHandler<global::Carpa.Collections.IHashObject> onSuccess)
		{
			// The key is lowercase ptypeid, as the parameter is written.
			this.Invoke<global::Carpa.Collections.IHashObject>(
				"GetUserDefined",
				new HashObject(new String[] {"ptypeid"}, new Object[] {ptypeid}),
				onSuccess,
				null);
		}
		/// <summary>
		/// GetUserDefined
		/// </summary>
		/// <param name="ptypeid">商品类型编号</param>
		public global::Carpa.Collections.IHashObject GetUserDefined(global::System.String ptypeid)
		{
			return this.Invoke<global::Carpa.Collections.IHashObject>(
				"GetUserDefined",
				new HashObject(new String[] {"ptypeid"}, new Object[] {ptypeid}));
		}
		/// <summary>
		/// GetBtypeOtherCode
		/// </summary>
		/// <param name="btypeid">往来编号</param>
		/// <param name="ptypeid">商品类型编号</param>
		public void GetBtypeOtherCode(global::System.String btypeid, global::System.String ptypeid, WebServiceSucceedEventHandler<global::System.String> onSuccess)
		{
			// Two string ids are sent in the order btypeid then ptypeid; swapping the arguments at
			// the call site would send each under the other's key.
			this.Invoke<global::System.String>(
				"GetBtypeOtherCode",
				new HashObject(new String[] {"btypeid", "ptypeid"}, new Object[] {btypeid, ptypeid}),
				onSuccess,
				null);
		}
		/// <summary>
		/// GetBtypeOtherCode
		/// </summary>
		/// <param name="btypeid">往来编号</param>
		/// <param name="ptypeid">商品类型编号</param>
		public global::System.String GetBtypeOtherCode(global::System.String btypeid, global::System.String ptypeid)
		{
			// The String result comes straight from Invoke.
			return this.Invoke<global::System.String>(
				"GetBtypeOtherCode",
				new HashObject(new String[] {"btypeid", "ptypeid"}, new Object[] {btypeid, ptypeid}));
		}
		/// <summary>
		/// IsBtypeNeedQMCheck
		/// </summary>
		/// <param name="btypeId">往来单位编号</param>
		public void IsBtypeNeedQMCheck(global::System.String btypeId, WebServiceSucceedEventHandler<global::System.Int32> onSuccess)
		{
			// Despite the Is prefix, the result is an Int32 rather than a Boolean, so it is
			// handled as a number.
			this.Invoke<global::System.Int32>(
				"IsBtypeNeedQMCheck",
				new HashObject(new String[] {"btypeId"}, new Object[] {btypeId}),
				onSuccess,
				null);
		}
		/// <summary>
		/// IsBtypeNeedQMCheck
		/// </summary>
		/// <param name="btypeId">往来单位编号</param>
		public global::System.Int32 IsBtypeNeedQMCheck(global::System.String btypeId)
		{
			// Sends the same single btypeId key as the callback form.
			return this.Invoke<global::System.Int32>(
				"IsBtypeNeedQMCheck",
				new HashObject(new String[] {"btypeId"}, new Object[] {btypeId}));
		}
	}
}
