/*
 * Prepares a list-selection page by copying the title and hint page parameters into the page
 * context. The title defaults to 列表选择 and the hint to an empty string.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using System.Data;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace CommonServer.CommonBox
{
    public class MultiRadioBoxService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();

            Context["title"] = PageParams.GetValue<string>("title", "列表选择");
            Context["Hint"] = PageParams.GetValue<string>("hint", "");
        }
    }
}
