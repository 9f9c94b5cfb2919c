/*
 * Runs the goods selector setup, then replaces the page data source with a GoodsInfoDataPager
 * built from a clone of the page parameters with cMode set to "S".
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;

namespace CommonServer.Selector
{
    public class StocksGoodsService : GoodsInfoService
    {
        public override void Initialize()
        {
            base.Initialize();
            IHashObject hashObject = PageParams.Clone();
            hashObject["cMode"] = "S";
            Context["dataSource"] = new GoodsInfoDataPager(AppUtils.ConnectionString, (HashObject)hashObject); 
      
        }
    }
}
