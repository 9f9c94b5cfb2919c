/*
 * Binds the base page proxy to the InputNumBoxService path and adds no operations, so callers get
 * only what PageServiceProxy provides.
 */
using Carpa.Net;
using Carpa.Collections;

namespace CommonServer.CommonBox.Proxy
{
    public class InputNumBoxServiceProxy : PageServiceProxy
    {
       /// <summary>
       /// 创建一个本类的对象
       /// </summary>
        public InputNumBoxServiceProxy()
            : base("CommonServer/CommonServer.CommonBox.InputNumBoxService.ajax")
        {}

    }
    
}
