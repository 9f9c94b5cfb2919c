/*
 * After base setup, exposes a SelfDataQueryPagerSource built from the page parameters and the
 * self-data connection string under the context key "dataSource".
 */
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using Galbenia.XiWa.Script;
using Galbenia.XiWa.Script.Internal;

namespace Galbenia.Web.UI
{
    public class XWSelfDataSelectorPageService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();

            this.Context["dataSource"] = new SelfDataQueryPagerSource(PageParams, SelfDataAppUtils.GetConnectionString());
        }

    }
}
