/*
 * Groups four proxies, each bound in its constructor to its own service path. CheckBuy and
 * SavePeriod use the untyped Invoke with a plain WebServiceSucceedEventHandler, so no typed value
 * comes back. The query calls use Invoke<T>, and several also have a returning overload.
 * AccountantCheckServiceProxy adds nothing to RPBaseReportServiceProxy, and
 * AccountantCheckConditionServiceProxy exposes only a callback form of GetInfo.
 */
using System.Collections;
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.GeneralManage.BusinessManage.Proxy
{
    /// <summary>
    /// 核查采购委托分支业务
    /// </summary>
    public partial class CheckBuyServiceProxy : PageServiceProxy
    {
        public CheckBuyServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.GeneralManage.BusinessManage.CheckBuyService.ajax")
        {
        }

        /// <summary>
/// 核实采购合同
/// </summary>
public void CheckBuy (Carpa.Collections.IHashObject checkParams, WebServiceSucceedEventHandler onSuccess)
{
    // CheckBuy has only a callback overload and its handler is non-generic, so callers receive no
    // typed result from it.
    Invoke("CheckBuy", new Carpa.Collections.HashObject(new string[]{"checkParams"}, new object[]{checkParams}), onSuccess, null);
}    }

    /// <summary>
    /// 现金流量计会计期间设置
    /// </summary>
    public partial class CashPeriodSetServiceProxy : PageServiceProxy
    {
        public CashPeriodSetServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.GeneralManage.BusinessManage.CashPeriodSetService.ajax")
        {
        }

        /// <summary>
/// 设置技术开始期间
/// </summary>
public void SavePeriod (int period, WebServiceSucceedEventHandler onSuccess)
{
    // SavePeriod sends the period as a boxed int under "period" and has no returning overload.
    // Code that must run after the save therefore belongs in onSuccess.
    Invoke("SavePeriod", new Carpa.Collections.HashObject(new string[]{"period"}, new object[]{period}), onSuccess, null);
}

/// <summary>
/// 获取启用月份
/// </summary>
public void GetIniMonth (WebServiceSucceedEventHandler<int> onSuccess)
{
    // GetIniMonth exists only in callback form here, unlike GetOpenPeriod below, which also has a
    // returning overload.
    Invoke<int>("GetIniMonth", new Carpa.Collections.HashObject(), onSuccess, null);
}

/// <summary>
/// 获取库存启用的会计月
/// </summary>
public void GetOpenPeriod (WebServiceSucceedEventHandler<int> onSuccess)
{
    Invoke<int>("GetOpenPeriod", new Carpa.Collections.HashObject(), onSuccess, null);
}public int GetOpenPeriod ()
{
    return Invoke<int>("GetOpenPeriod", new Carpa.Collections.HashObject());
}

/// <summary>
/// 获取列表设置
/// </summary>
public void GetGridData (Carpa.Collections.IHashObject queryParams, WebServiceSucceedEventHandler<System.Collections.IList> onSuccess)
{
    // queryParams is nested as one value under the key "queryParams" rather than spread into
    // separate keys.
    Invoke<System.Collections.IList>("GetGridData", new Carpa.Collections.HashObject(new string[]{"queryParams"}, new object[]{queryParams}), onSuccess, null);
}public System.Collections.IList GetGridData (Carpa.Collections.IHashObject queryParams)
{
    return Invoke<System.Collections.IList>("GetGridData", new Carpa.Collections.HashObject(new string[]{"queryParams"}, new object[]{queryParams}));
}

/// <summary>
/// --判断当前会计年下是否存在初始化数据
/// </summary>
public void IsExistsIniBills (string startDate, WebServiceSucceedEventHandler<bool> onSuccess)
{
    // IsExistsIniBills and IsExistsBills send the same "startDate" string payload to different
    // remote methods. The string is passed without parsing, so its format is whatever the caller
    // supplies.
    Invoke<bool>("IsExistsIniBills", new Carpa.Collections.HashObject(new string[]{"startDate"}, new object[]{startDate}), onSuccess, null);
}public bool IsExistsIniBills (string startDate)
{
    return Invoke<bool>("IsExistsIniBills", new Carpa.Collections.HashObject(new string[]{"startDate"}, new object[]{startDate}));
}

/// <summary>
/// --判断当前会计年下是否存在已审核的单据
/// </summary>
public void IsExistsBills (string startDate, WebServiceSucceedEventHandler<bool> onSuccess)
{
    Invoke<bool>("IsExistsBills", new Carpa.Collections.HashObject(new string[]{"startDate"}, new object[]{startDate}), onSuccess, null);
}public bool IsExistsBills (string startDate)
{
    return Invoke<bool>("IsExistsBills", new Carpa.Collections.HashObject(new string[]{"startDate"}, new object[]{startDate}));
}public void PeriodToStartDate (int period, WebServiceSucceedEventHandler<string> onSuccess)
{
    // PeriodToStartDate takes an int period and yields a string, the same type IsExistsIniBills
    // and IsExistsBills take as startDate, so its result can be passed to them directly.
    Invoke<string>("PeriodToStartDate", new Carpa.Collections.HashObject(new string[]{"period"}, new object[]{period}), onSuccess, null);
}public string PeriodToStartDate (int period)
{
    return Invoke<string>("PeriodToStartDate", new Carpa.Collections.HashObject(new string[]{"period"}, new object[]{period}));
}
    }

    /// <summary>
    /// 财务对账报表
    /// </summary>
    public partial class AccountantCheckServiceProxy : IndustryTradeServer.GeneralManage.Report.Proxy.RPBaseReportServiceProxy
    {
        /// <summary>
        /// Only the service path is supplied here; the calls come from RPBaseReportServiceProxy.
        /// </summary>
        public AccountantCheckServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.GeneralManage.BusinessManage.AccountantCheckService.ajax")
        {
        }

    }

    public partial class AccountantCheckConditionServiceProxy : PageServiceProxy
    {
        public AccountantCheckConditionServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.GeneralManage.BusinessManage.AccountantCheckConditionService.ajax")
        {
        }

        public void GetInfo (WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
{
    // GetInfo takes no arguments, sends an empty HashObject and has no returning overload.
    Invoke<Carpa.Collections.IHashObject>("GetInfo", new Carpa.Collections.HashObject(), onSuccess, null);
}    }
}
