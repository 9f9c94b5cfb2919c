/*
 * Production material selector: after base setup it builds the goods pager under dataSource from a
 * clone of the page parameters, with cMode set to "P" on that clone.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace CommonServer.Selector
{
    /// <summary>
    /// 生产物料选择类
    /// </summary>
    public class ScGoodsInfoService : GoodsInfoService
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            IHashObject param = PageParams.Clone();
            param["cMode"] = "P";
            Context["dataSource"] = new GoodsInfoDataPager(AppUtils.ConnectionString, (HashObject)param);
        }
    }
}
