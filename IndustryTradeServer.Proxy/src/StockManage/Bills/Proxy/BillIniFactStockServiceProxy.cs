/*
 * Extends BillParentServiceProxy with two calls on the service path fixed in the constructor.
 * LoadOtherBillData sends two strings and gets an IHashObject through a callback only.
 * GetStockManagePosition sends a ktypeId and gets an int, either through a callback or as a return
 * value.
 */
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.StockManage.Bills.Proxy
{
    /// <summary>
    /// 现存量初始化
    /// </summary>
    public partial class BillIniFactStockServiceProxy : CommonServer.Bills.Proxy.BillParentServiceProxy
    {
        public BillIniFactStockServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.StockManage.Bills.BillIniFactStockService.ajax")
        {
        }

        /// <summary>
/// 调用其他单据生成(现存量初始化),调用采购订单
/// </summary>
/// <param name="vchcodes">单据内码字符串</param>
/// <param name="dlyorders">单据摘要号字符串</param>
public void LoadOtherBillData (string vchcodes, string dlyorders, WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
{
    // vchcodes and dlyorders travel as two separate strings under their own keys; nothing here
    // checks either value before sending.
    Invoke<Carpa.Collections.IHashObject>("LoadOtherBillData", new Carpa.Collections.HashObject(new string[]{"vchcodes","dlyorders"}, new object[]{vchcodes,dlyorders}), onSuccess, null);
}

/// <summary>
/// 获取仓库的库位管理
/// </summary>
public void GetStockManagePosition (string ktypeId, WebServiceSucceedEventHandler<int> onSuccess)
{
    // The int result reaches the caller through onSuccess; the overload below returns the same
    // value directly.
    Invoke<int>("GetStockManagePosition", new Carpa.Collections.HashObject(new string[]{"ktypeId"}, new object[]{ktypeId}), onSuccess, null);
}public int GetStockManagePosition (string ktypeId)
{
    return Invoke<int>("GetStockManagePosition", new Carpa.Collections.HashObject(new string[]{"ktypeId"}, new object[]{ktypeId}));
}
    }
}
