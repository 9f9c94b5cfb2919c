/*
 * Goods selector that reuses GoodsInfoService's setup and then places in Context a
 * GoodsInfoDataPager whose parameters carry cMode "W".
 */
using System.Collections;
using System.Collections.Generic;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace CommonServer.Selector
{
    /// <summary>
    /// 商品选择器
    /// </summary>
    public class WeiWaiGoodsInfoService : GoodsInfoService
    {
        #region 页面接口

        /// <summary>
        /// 页面初始化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // cMode is set on the clone, not on PageParams. The assignment follows
            // base.Initialize, so this pager is the dataSource left in Context.
            var pageParams = PageParams.Clone();
            ((IDictionary<string, object>)pageParams)["cMode"] = "W";
            Context["dataSource"] = new GoodsInfoDataPager(AppUtils.ConnectionString, (HashObject)pageParams);
        }
       
        #endregion
    }
}
