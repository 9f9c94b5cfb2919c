/*
 * Binds the MultiCheckBoxService path to the base proxy and adds no calls of its own.
 */
using Carpa.Net;
using Carpa.Collections;

namespace CommonServer.CommonBox.Proxy
{
    public class MultiCheckBoxServiceProxy : PageServiceProxy
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public MultiCheckBoxServiceProxy() : base("CommonServer/CommonServer.CommonBox.MultiCheckBoxService.ajax") { }

    }
}
