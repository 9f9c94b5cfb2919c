/*
 * Callback service that, after the base initialization, copies the MaxLayer page parameter, read
 * as an int, into Context.
 */
using System.Data;

using Galbenia.Web.Ajax;
using Galbenia.Web.Script;

namespace Galbenia.Web.UI
{
    /// <summary>
    /// 基础资料浏览器客户端回调处理类
    /// </summary>
    public class BaseInfoLayerService:PageService
    {

        /// <summary>
        /// 初始化工作
        /// </summary>
		public override void Initialize()
        {
            base.Initialize();

            Context["MaxLayer"] = PageParams.GetValue<int>("MaxLayer");
        }
    }
}
