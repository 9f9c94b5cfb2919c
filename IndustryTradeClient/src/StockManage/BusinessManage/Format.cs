using Carpa.Collections;

namespace IndustryTradeClient.StockManage.BusinessManage
{
    /// <summary>
    /// 生产、领料、退料单执行完成后，返回返回过账对象列表
    /// </summary>
    /// <param name="result">过账对象列表</param>
    public delegate void ProduceListHandler(IHashObjectList result);
}
