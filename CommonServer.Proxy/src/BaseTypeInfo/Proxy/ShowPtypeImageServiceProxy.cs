using Carpa.Net;
using Carpa.Collections;

namespace CommonServer.BaseTypeInfo.Proxy {
    /// <summary>
    /// ShowPtypeImageService的代理类
    /// </summary>
    public class ShowPtypeImageServiceProxy : PageServiceProxy {

        /// <summary>
        /// 构造函数
        /// </summary> 
        public ShowPtypeImageServiceProxy()
            : base("CommonServer/CommonServer.BaseTypeInfo.ShowPtypeImageService.ajax") { }
    }


}
