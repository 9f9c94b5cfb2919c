/*
 * Page service that, after base initialization, looks up a query configuration by the configGuid
 * page parameter and stores it in the context data under config.
 */
using Galbenia.Web.Ajax;
using Galbenia.XiWa.Script;
using Galbenia.Web.Script;
using Galbenia.Web.Common;
using Galbenia.XiWa.Script.Internal;

namespace Galbenia.XiWa.UI
{
    public class QueryConditionService : PageService
    {
        /// <summary>
        /// 初始化页面
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            //初始化配置数据
            Context.Data.Add("config", new XWDataService().GetQueryConfig(PageParams.GetValue<string>("configGuid")));
        }
    }
}
