/*
 * Wraps six operations on the CashWaterAcntQueryCondService path. GetPeriodDates sends an Int32
 * period and receives an IHashObject, GetDateToPeriod sends a date string and receives an Int32,
 * and GetRPBalance sends a parameter hash and receives a Double. GetInfo, GetDateToPeriod and
 * GetCurrentLogOnDate each come in a callback form and a form that returns the value from Invoke,
 * while GetPeriodDates and GetRPBalance have only the callback form. Each call sends a HashObject
 * keyed by its parameter names.
 */
namespace IndustryTradeServer.GeneralManage.Report.Proxy
{
	using System;
	using Carpa.Collections;
	using Carpa.Net;

	public class CashWaterAcntQueryCondServiceProxy : PageServiceProxy
	{
		public CashWaterAcntQueryCondServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.GeneralManage.Report.CashWaterAcntQueryCondService.ajax")
		{
		}
		/// <summary>
		/// GetPeriodDates
		/// </summary>
		/// <param name="period">会计期间</param>
		public void GetPeriodDates(global::System.Int32 period, WebServiceSucceedEventHandler<global::Carpa.Collections.IHashObject> onSuccess)
		{
			// The Int32 period is boxed into the object array and sent as is, with no range check
			// on this side.
			this.Invoke<global::Carpa.Collections.IHashObject>(
				"GetPeriodDates",
				new HashObject(new String[] {"period"}, new Object[] {period}),
				onSuccess,
				null);
		}
		/// <summary>
		/// GetInfo
		/// </summary>
		public void GetInfo(WebServiceSucceedEventHandler<global::Carpa.Collections.IHashObject> onSuccess)
		{
			// An empty HashObject is sent because the operation takes no arguments.
			this.Invoke<global::Carpa.Collections.IHashObject>(
				"GetInfo",
				new HashObject(),
				onSuccess,
				null);
		}
		/// <summary>
		/// GetInfo
		/// </summary>
		public global::Carpa.Collections.IHashObject GetInfo()
		{
			return this.Invoke<global::Carpa.Collections.IHashObject>(
				"GetInfo",
				new HashObject());
		}
		/// <summary>
		/// GetRPBalance
		/// </summary>
		/// <param name="param">boot参数</param>
		public void GetRPBalance(global::Carpa.Collections.IHashObject param, WebServiceSucceedEventHandler<global::System.Double> onSuccess)
		{
			// The param hash goes in as one value under the key "param", nested rather than merged
			// into the top-level arguments.
			this.Invoke<global::System.Double>(
				"GetRPBalance",
				new HashObject(new String[] {"param"}, new Object[] {param}),
				onSuccess,
				null);
		}
		/// <summary>
		/// GetDateToPeriod
		/// </summary>
		/// <param name="date">时间</param>
		public void GetDateToPeriod(global::System.String date, WebServiceSucceedEventHandler<global::System.Int32> onSuccess)
		{
			// The date goes as a string; no parsing or format check happens on this side.
			this.Invoke<global::System.Int32>(
				"GetDateToPeriod",
				new HashObject(new String[] {"date"}, new Object[] {date}),
				onSuccess,
				null);
		}
		/// <summary>
		/// GetDateToPeriod
		/// </summary>
		/// <param name="date">时间</param>
		public global::System.Int32 GetDateToPeriod(global::System.String date)
		{
			return this.Invoke<global::System.Int32>(
				"GetDateToPeriod",
				new HashObject(new String[] {"date"}, new Object[] {date}));
		}
		/// <summary>
		/// GetCurrentLogOnDate
		/// </summary>
		public void GetCurrentLogOnDate(WebServiceSucceedEventHandler<global::System.String> onSuccess)
		{
			this.Invoke<global::System.String>(
				"GetCurrentLogOnDate",
				new HashObject(),
				onSuccess,
				null);
		}
		/// <summary>
		/// GetCurrentLogOnDate
		/// </summary>
		public global::System.String GetCurrentLogOnDate()
		{
			return this.Invoke<global::System.String>(
				"GetCurrentLogOnDate",
				new HashObject());
		}
	}
}
