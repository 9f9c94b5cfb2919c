/*
 * Client proxy for a part-stock warning report. Besides the report calls inherited from
 * BaseReportServiceProxy, it fetches settlement, bill-number, tax-rate, user-defined and code data
 * and calls IncVchNumber. Every operation has a callback overload and an overload that returns the
 * Invoke result directly. Both send the same method name and the same keys, so a change to one
 * must be mirrored in the other.
 */
using CommonServer.Report.Proxy;
using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.StockManage.Report.Proxy
{
	public class QryPartStocksWarnServiceProxy : BaseReportServiceProxy
	{
		public QryPartStocksWarnServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.QryPartStocksWarnService.ajax")
		{
		}

		public void GetSettleBtype(string btypeId, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			Invoke<IHashObject>("GetSettleBtype", new HashObject(new string[]{"btypeId"}, btypeId), onSuccess, null);
		}

		public IHashObject GetSettleBtype(string btypeId)
		{
			return Invoke<IHashObject>("GetSettleBtype", new HashObject(new string[]{"btypeId"}, btypeId));
		}

		/// <summary>
		/// GetBillNumber sends only vchtype, unlike IncVchNumber below, which also sends a datetime
		/// string.
		/// </summary>
		public void GetBillNumber(int vchtype, WebServiceSucceedEventHandler<string> onSuccess)
		{
			Invoke<string>("GetBillNumber", new HashObject(new string[]{"vchtype"}, vchtype), onSuccess, null);
		}

		public string GetBillNumber(int vchtype)
		{
			return Invoke<string>("GetBillNumber", new HashObject(new string[]{"vchtype"}, vchtype));
		}

		public void IncVchNumber(int vchtype, string datetime, WebServiceSucceedEventHandler onSuccess)
		{
			Invoke("IncVchNumber", new HashObject(new string[]{"vchtype", "datetime"}, vchtype, datetime), onSuccess, null);
		}

		public void IncVchNumber(int vchtype, string datetime)
		{
			Invoke("IncVchNumber", new HashObject(new string[]{"vchtype", "datetime"}, vchtype, datetime));
		}

		/// <summary>
		/// Parameterless call; the tax rate comes back as a double, either through onSuccess or as
		/// the return value of the next overload.
		/// </summary>
		public void GetTaxRate(WebServiceSucceedEventHandler<double> onSuccess)
		{
			Invoke<double>("GetTaxRate", new HashObject(), onSuccess, null);
		}

		public double GetTaxRate()
		{
			return Invoke<double>("GetTaxRate", new HashObject());
		}

		public void GetUserDefined(string ptypeid, WebServiceSucceedEventHandler<IHashObject> onSuccess)
		{
			Invoke<IHashObject>("GetUserDefined", new HashObject(new string[]{"ptypeid"}, ptypeid), onSuccess, null);
		}

		public IHashObject GetUserDefined(string ptypeid)
		{
			return Invoke<IHashObject>("GetUserDefined", new HashObject(new string[]{"ptypeid"}, ptypeid));
		}

		/// <summary>
		/// Here btypeid and ptypeid are sent in lower case, while GetSettleBtype and
		/// IsBtypeNeedQMCheck use btypeId. Keep each key exactly as written, since the string names
		/// the value.
		/// </summary>
		public void GetBtypeOtherCode(string btypeid, string ptypeid, WebServiceSucceedEventHandler<string> onSuccess)
		{
			Invoke<string>("GetBtypeOtherCode", new HashObject(new string[]{"btypeid", "ptypeid"}, btypeid, ptypeid), onSuccess, null);
		}

		public string GetBtypeOtherCode(string btypeid, string ptypeid)
		{
			return Invoke<string>("GetBtypeOtherCode", new HashObject(new string[]{"btypeid", "ptypeid"}, btypeid, ptypeid));
		}

		/// <summary>
		/// The answer is typed int, not bool, despite the Is prefix. Callers receive whatever
		/// integer the service returns and must interpret it themselves.
		/// </summary>
		public void IsBtypeNeedQMCheck(string btypeId, WebServiceSucceedEventHandler<int> onSuccess)
		{
			Invoke<int>("IsBtypeNeedQMCheck", new HashObject(new string[]{"btypeId"}, btypeId), onSuccess, null);
		}

		public int IsBtypeNeedQMCheck(string btypeId)
		{
			return Invoke<int>("IsBtypeNeedQMCheck", new HashObject(new string[]{"btypeId"}, btypeId));
		}
	}
}
