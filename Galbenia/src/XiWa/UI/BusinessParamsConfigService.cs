/*
 * Exposes an ajax page method that looks up a business data provider by name in
 * XWSettings.BusinessDataProviders and returns that provider's GetParams result unchanged.
 */
using Galbenia.XiWa.Script;
using Galbenia.Web.Ajax;

namespace Galbenia.XiWa.UI
{
    public class BusinessParamsConfigService : PageService
    {
        // 方法
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// 取得业务数据的参数。
        /// </summary>
        /// <param name="businessDataName">业务数据名称</param>
        /// <returns>参数</returns>
        [NeedSyncProxy]
        [WebMethod]
        public object GetBusinessDataParams(string businessDataName)
        {
            IXWBusinessDataProvider provider = XWSettings.BusinessDataProviders[businessDataName];
            object result = provider.GetParams();
            return result;
        }
    }
}
