/*
 * Abstract base for stock detail report proxies such as StockAUnitQtyDetailServiceProxy.
 * Subclasses supply their endpoint path through the protected constructor and inherit CheckFun, an
 * argumentless bool query offered in handler and returning forms.
 */
using Carpa.Collections;
using Carpa.Net;
using CommonServer.Report.Proxy;

namespace IndustryTradeServer.StockManage.Report.Proxy
{
	/// <summary>
	/// 库存明细查询 基类
	/// </summary>
	public abstract class StockDetailBaseServiceProxy : DetailReportParentServiceProxy
	{
		/// <summary>
		/// 构造函数
		/// </summary>
		protected StockDetailBaseServiceProxy(string servicePath)
			: base(servicePath)
		{ }

		#region 公用方法
		public void CheckFun(WebServiceSucceedEventHandler<bool> onSuccess)
		{
			Invoke<bool>("CheckFun", new HashObject(), onSuccess);
		}

		public bool CheckFun()
		{
			return Invoke<bool>("CheckFun", new HashObject());
		} 
		#endregion
	}
}
