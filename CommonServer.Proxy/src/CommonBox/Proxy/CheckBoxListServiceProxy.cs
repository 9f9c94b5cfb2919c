/*
 * Binds the base page proxy to the CheckBoxListService path and adds no operations, so callers get
 * only what PageServiceProxy provides.
 */
using Carpa.Net;
using Carpa.Collections;

namespace CommonServer.CommonBox.Proxy
{
    public class CheckBoxListServiceProxy : PageServiceProxy
    {
       /// <summary>
       /// 创建一个本类的对象
       /// </summary>
        public CheckBoxListServiceProxy()
            : base("CommonServer/CommonServer.CommonBox.CheckBoxListService.ajax")
        {}

    }
    
}
