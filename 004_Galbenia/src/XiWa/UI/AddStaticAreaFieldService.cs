using System.Web;
using Carpa.Common;
using Carpa.Data;
using Carpa.Data.Provider;
using Galbenia.Web;
using Galbenia.Web.Extensions;
using Galbenia.Web.Script;
using Galbenia.Web.UI;
using Galbenia.Web.Ajax;
using Galbenia.Windows.Data;
using Galbenia.XiWa.Script;
using Galbenia.Web.UI.WebControls;
using XwImport;

namespace Galbenia.XiWa.UI
{
    /// <summary>
    /// 快速增加静态统计维度
    /// </summary>
    public class AddStaticAreaFieldService : PageService
    {
        /// <summary>
        /// Only the base initialization runs here.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
