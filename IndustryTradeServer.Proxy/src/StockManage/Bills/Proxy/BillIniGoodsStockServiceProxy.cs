/*
 * Binds the bill base proxy to the BillIniGoodsStockService path and adds one callback-only
 * operation, LoadBuildData, which sends three Int32 codes and receives an IHashObject.
 */
namespace IndustryTradeServer.StockManage.Bills.Proxy
{
	using System;
	using Carpa.Collections;
	using Carpa.Net;

	public class BillIniGoodsStockServiceProxy : CommonServer.Bills.Proxy.BillParentServiceProxy
	{
		public BillIniGoodsStockServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.StockManage.Bills.BillIniGoodsStockService.ajax")
		{
		}
		/// <summary>
		/// LoadBuildData
		/// </summary>
		/// <param name="sourcevchvode">源单编码</param>
		/// <param name="sourcevchtype">源单类型</param>
		/// <param name="dvchtype">目的单类型</param>
		public void LoadBuildData(global::System.Int32 sourcevchvode, global::System.Int32 sourcevchtype, global::System.Int32 dvchtype, WebServiceSucceedEventHandler<global::Carpa.Collections.IHashObject> onSuccess)
		{
			// Compared with the stock-out proxy's LoadBuildData, this one adds dvchtype as a third
			// key after the two source values.
			this.Invoke<global::Carpa.Collections.IHashObject>(
				"LoadBuildData",
				new HashObject(new String[] {"sourcevchvode", "sourcevchtype", "dvchtype"}, new Object[] {sourcevchvode, sourcevchtype, dvchtype}),
				onSuccess,
				null);
		}
	}
}
