/*
 * Page that, after base initialization, places the application's version string in the page
 * context under the key "url".
 */
using Carpa.Base;
using Galbenia.Web;
using Galbenia.Web.Common;
using Galbenia.Web.Framework;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace GalreLix
{
    public class PriceSystemClient : Galbenia.Web.Script.Page
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["url"] = ServerCommonLibrary.Common.AppUtils.GetVersionString();
        }
    }
}
