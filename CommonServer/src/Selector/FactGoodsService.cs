/*
 * Goods selector variant. After the base setup loads FormData, it sets dataSource to a pager built
 * from a copy of the page parameters with cMode set to "F".
 */
using Galbenia.Web.Ajax;
using Galbenia.Web;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;

namespace CommonServer.Selector
{ 
	public class FactGoodsService : GoodsInfoService
	{ 
        public override void Initialize()
        {
            base.Initialize();
            IHashObject HashParams = PageParams.Clone();
            HashParams["cMode"] = "F";
            Context["dataSource"] = new GoodsInfoDataPager(AppUtils.ConnectionString, (HashObject)HashParams);
        }
	} 
}
