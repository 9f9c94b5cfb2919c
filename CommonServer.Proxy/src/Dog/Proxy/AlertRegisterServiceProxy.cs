/*
 * Binds the AlertRegisterService path to the base proxy and declares no calls of its own.
 */
using Carpa.Net;
using Carpa.Collections;

namespace CommonServer.Dog.Proxy
{
    public class AlertRegisterServiceProxy : PageServiceProxy
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public AlertRegisterServiceProxy() : base("CommonServer/CommonServer.Dog.AlertRegisterService.ajax") { }

    }
}
