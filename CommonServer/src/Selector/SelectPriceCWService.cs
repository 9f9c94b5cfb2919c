/*
 * Offers a price-selection page service that adds nothing to the base page initialization.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;


namespace CommonServer.Selector
{
    public class SelectPriceCWService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
