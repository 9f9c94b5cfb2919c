using Carpa.Collections;
using Carpa.Net;
using CommonServer.Report;
using CommonServer.Report.Proxy;

namespace IndustryTradeServer.BasicInfo.Report.Proxy {
    /// <summary>
    /// 类WTypeListServiceProxy是供开发人员使用来定义自己的自动化类.开发人员
    /// 可以编辑这个类来可以定制他自己的自动化类
    /// </summary>
    public class WTypeListServiceProxy : BaseListServiceProxy {
        /// <summary>
        /// 构造函数
        /// </summary>
        public WTypeListServiceProxy()
            : base("IndustryTradeServer/IndustryTradeServer.BasicInfo.Report.WTypeListService.ajax") {
        }
    }
}
