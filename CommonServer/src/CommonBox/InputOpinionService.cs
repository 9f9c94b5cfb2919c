/*
 * Backs an opinion input box. Initialize copies the window title and initial value from the page
 * parameters into Context for the page to show.
 */
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;

namespace CommonServer.CommonBox
{
    /// <summary>
    /// 输入意见服务类
    /// </summary>
    public class InputOpinionService : PageService
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            //窗口属性
            Context["title"] = PageParams.GetValue<string>("title");
            Context["value"] = PageParams.GetValue<string>("value");
        }
    }
}
