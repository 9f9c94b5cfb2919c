/*
 * Warning proxy that only supplies the ARAPWarning1 service address to
 * BaseWarningParentServiceProxy and declares no members beyond its constructor.
 */
namespace IndustryTradeServer.WorkTable.BusinessManage.Warning.Proxy
{
    /// <summary>
    /// 应收应付预警描述
    /// </summary>
    public class ARAPWarning1ServiceProxy : BaseWarningParentServiceProxy
    {
        public ARAPWarning1ServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.WorkTable.BusinessManage.Warning.ARAPWarning1Service.ajax")
        { }
    }
}
