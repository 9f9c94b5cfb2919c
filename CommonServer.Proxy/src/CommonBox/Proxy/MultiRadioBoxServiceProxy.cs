/*
 * Proxy for the multi-radio-box service. It only sets the service URL and adds no methods of its
 * own.
 */
namespace CommonServer.CommonBox.Proxy
{
    using Carpa;
    using Carpa.Net;

    /// <summary>
    /// 单据多选条件查询框通用服务代理
    /// </summary>
    public class MultiRadioBoxServiceProxy : PageServiceProxy
    {
        public MultiRadioBoxServiceProxy()
            : base("CommonServer/CommonServer.CommonBox.MultiRadioBoxService.ajax")
        {
        }
    }
}
