/*
 * Selector proxy for the Vchtype selector service. It only passes that URL to
 * BaseSelectorServiceProxy.
 */
namespace CommonServer.Selector.Proxy
{
    using CommonServer.Selector;


    /// <summary>
    /// 单据类型选择器服务代理
    /// </summary>
    public class VchtypeSelectorServiceProxy : BaseSelectorServiceProxy
    {
        public VchtypeSelectorServiceProxy() : base("CommonServer/CommonServer.Selector.VchtypeSelectorService.ajax")
        {
        }
     
    }
}
