/*
 * Wraps four remote queries on one service path, each offered as a callback overload and as a
 * returning overload with identical request payloads. getCurrencyId sends a name string and gets
 * an int, and GetPeriodDateEnds sends an int and gets a hash object. GetCurrentYearDateEnds and
 * GetPeriod take no arguments and send an empty HashObject.
 */
using Carpa.Net;
using Carpa.Collections;

namespace IndustryTradeServer.FAManage.Report.Proxy
{
    public partial class SubjectGatherCondServiceProxy : PageServiceProxy
    {
        public SubjectGatherCondServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.SubjectGatherCondService.ajax")
        {
        }

        public void getCurrencyId (string CurrencyName, WebServiceSucceedEventHandler<int> onSuccess)
{
    // The remote method name is the lowercase literal "getCurrencyId". The string passed to Invoke
    // names the call, not the C# method name, so renaming the method leaves the request unchanged.
    Invoke<int>("getCurrencyId", new Carpa.Collections.HashObject(new string[]{"CurrencyName"}, new object[]{CurrencyName}), onSuccess, null);
}public int getCurrencyId (string CurrencyName)
{
    return Invoke<int>("getCurrencyId", new Carpa.Collections.HashObject(new string[]{"CurrencyName"}, new object[]{CurrencyName}));
}

        /// <summary>
/// 获取本年度会计月期间的会计月起始年-月-日的数据集
/// </summary>
public void GetCurrentYearDateEnds (WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
{
    // There are no arguments, so an empty HashObject is passed rather than null.
    Invoke<Carpa.Collections.IHashObject>("GetCurrentYearDateEnds", new Carpa.Collections.HashObject(), onSuccess, null);
}public Carpa.Collections.IHashObject GetCurrentYearDateEnds ()
{
    return Invoke<Carpa.Collections.IHashObject>("GetCurrentYearDateEnds", new Carpa.Collections.HashObject());
}

/// <summary>
/// 获取会计月的年-月-日的起止数据集
/// </summary>
/// <param name="nPeriod">会计月</param>
public void GetPeriodDateEnds (int nPeriod, WebServiceSucceedEventHandler<Carpa.Collections.IHashObject> onSuccess)
{
    // nPeriod is boxed into the object array under "nPeriod"; its range is not checked here.
    Invoke<Carpa.Collections.IHashObject>("GetPeriodDateEnds", new Carpa.Collections.HashObject(new string[]{"nPeriod"}, new object[]{nPeriod}), onSuccess, null);
}public Carpa.Collections.IHashObject GetPeriodDateEnds (int nPeriod)
{
    return Invoke<Carpa.Collections.IHashObject>("GetPeriodDateEnds", new Carpa.Collections.HashObject(new string[]{"nPeriod"}, new object[]{nPeriod}));
}

/// <summary>
/// 获取当前会计年的当前月份
/// </summary>
public void GetPeriod (WebServiceSucceedEventHandler<int> onSuccess)
{
    Invoke<int>("GetPeriod", new Carpa.Collections.HashObject(), onSuccess, null);
}public int GetPeriod ()
{
    return Invoke<int>("GetPeriod", new Carpa.Collections.HashObject());
}
    }
}
