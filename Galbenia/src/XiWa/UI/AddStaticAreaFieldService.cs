/*
 * A page service whose Initialize only calls the base PageService Initialize and adds no behavior
 * of its own.
 */
using System.Web;
using Carpa.Common;
using Galbenia.Web;
using Galbenia.Web.Script;
using Galbenia.Web.UI;
using Galbenia.Web.Ajax;
using Galbenia.XiWa.Script;

namespace Galbenia.XiWa.UI
{
    /// <summary>
    /// 快速增加静态统计维度
    /// </summary>
    public class AddStaticAreaFieldService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
