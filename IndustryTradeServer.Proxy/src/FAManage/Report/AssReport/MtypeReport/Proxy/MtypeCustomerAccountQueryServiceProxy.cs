/*
 * Binds the customer account query proxy to its .ajax path. All query behaviour is inherited from
 * MtypeAccountQueryParentServiceProxy, which this class does not extend.
 */
using IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.Proxy;



namespace IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.Proxy
{
    /// <summary>
    /// 作用：按客户多栏账服务的 Proxy
    /// </summary>
    public class MtypeCustomerAccountQueryServiceProxy : MtypeAccountQueryParentServiceProxy       
    {
        public MtypeCustomerAccountQueryServiceProxy()
             : base("IndustryTradeServer/IndustryTradeServer.FAManage.Report.AssReport.MtypeReport.MtypeCustomerAccountQueryService.ajax")
        {
        }
    }
}
