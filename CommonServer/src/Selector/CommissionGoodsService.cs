/*
 * Reuses the goods selector, but replaces its data source with a pager whose parameters carry
 * cMode "C".
 */
using Galbenia.XiWa.Script;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;

namespace CommonServer.Selector
{
    public class CommissionGoodsService : GoodsInfoService
    {

        public override void Initialize()
        {
            base.Initialize();
            // The mode is written into the clone returned by Clone, and that clone is what the
            // pager receives.
            IHashObject hashPageParams = this.PageParams.Clone();
            hashPageParams["cMode"] = "C";
            // This runs after base.Initialize, so this pager is what Context["dataSource"] holds
            // when Initialize returns.
            this.Context["dataSource"] = new GoodsInfoDataPager(AppUtils.ConnectionString, (HashObject)hashPageParams);
        }
    }
}
