using Carpa.Collections;
using Carpa.Net;

namespace IndustryTradeServer.StockManage.Report.Proxy
{
    ///<summary>
    /// 初始存货库存合并表IniGoodsStocksComGroupService类的代理
    ///</summary>
    public class IniGoodsStocksComGroupServiceProxy : IniGoodsParentServiceProxy
    {
        ///<summary>
        /// 构造代理
        ///</summary>
        public IniGoodsStocksComGroupServiceProxy() : base("IndustryTradeServer/IndustryTradeServer.StockManage.Report.IniGoodsStocksComGroupService.ajax") { }    
    }
}
