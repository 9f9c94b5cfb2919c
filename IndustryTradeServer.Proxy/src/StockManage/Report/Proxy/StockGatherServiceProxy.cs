/*
 * Adds one parameterless CheckFun call, in callback and direct forms, to the stock-gather base
 * proxy bound to the StockGatherService path. Both forms send an empty HashObject and expect a
 * bool.
 */
namespace IndustryTradeServer.StockManage.Report.Proxy
{
    public class StockGatherServiceProxy: IndustryTradeServer.StockManage.Report.Proxy.StockGatherBaseServiceProxy
    {
	    public StockGatherServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.StockGatherService.ajax")
	    {
	    }

        public void CheckFun(Carpa.Net.WebServiceSucceedEventHandler<bool> onSuccess)
        {
            base.Invoke<bool>("CheckFun", new Carpa.Collections.HashObject(), onSuccess, null);
        }

        public bool CheckFun()
        {
            return base.Invoke<bool>("CheckFun", new Carpa.Collections.HashObject());
        }
    }
}
