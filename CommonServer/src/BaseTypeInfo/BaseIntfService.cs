/*
 * Exposes two web methods shared across pages. One is a permission check that hands a function
 * number to CommonFunc.GetLimit. The other clears the profile cache of each listed
 * base-information table by its key, so that later reads rebuild the data.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using Galbenia.XiWa.Script;

namespace CommonServer.BaseTypeInfo
{
    /// <summary>
    /// 通用接口
    /// </summary>
    public class BaseIntfService : PageService
    {
        public override void  Initialize()
        {
 	        base.Initialize();
        }

        /// <summary>
        /// 检查是否有授权
        /// </summary>
        /// <param name="functionNo"></param>
        /// <returns></returns>
        [WebMethod]
        public bool CheckLimit(int functionNo)
        {
            // Returns whatever CommonFunc.GetLimit reports for the number, with no extra checks
            // here.
            return CommonFunc.GetLimit(functionNo);
        }

        /// <summary>
        /// 刷新基础资料
        /// </summary>
        [WebMethod]
        public void RefreshBasinfo()
        {
            // Only the keys listed here are cleared, each by its own call. A new cached table is
            // refreshed only if its key string is added to this list, and that key must match the
            // one used elsewhere. For example, "mtype" below is the same key that MtypeInfoService
            // invalidates after its writes.
            XWProfileCache.Current.ClearBaseInfoCache("ptype"); //清除商品缓存
            XWProfileCache.Current.ClearBaseInfoCache("stock"); //清除仓库缓存
            XWProfileCache.Current.ClearBaseInfoCache("btype"); //清除往来资料缓存
            XWProfileCache.Current.ClearBaseInfoCache("bvtype"); //清除供应商类别缓存
            XWProfileCache.Current.ClearBaseInfoCache("bctype"); //清除客户类别缓存
            XWProfileCache.Current.ClearBaseInfoCache("bwtype"); //清除往来单位类别缓存
            XWProfileCache.Current.ClearBaseInfoCache("employee"); //清除职员缓存
            XWProfileCache.Current.ClearBaseInfoCache("areatype"); //清除地区类别缓存
            XWProfileCache.Current.ClearBaseInfoCache("department"); //清除部门缓存
            XWProfileCache.Current.ClearBaseInfoCache("brandtype"); //清除品牌类别缓存

            XWProfileCache.Current.ClearBaseInfoCache("t_goodsprop"); //清除商品附属资料缓存
            XWProfileCache.Current.ClearBaseInfoCache("mtype"); //清除商品类别缓存
            XWProfileCache.Current.ClearBaseInfoCache("custom1"); //清除自定义资料1缓存
            XWProfileCache.Current.ClearBaseInfoCache("custom2"); //清除自定义资料2缓存
            XWProfileCache.Current.ClearBaseInfoCache("custom3"); //清除自定义资料3缓存
            XWProfileCache.Current.ClearBaseInfoCache("custom4"); //清除自定义资料4缓存
            XWProfileCache.Current.ClearBaseInfoCache("jtype"); //清除季节类别缓存
            XWProfileCache.Current.ClearBaseInfoCache("atypecw"); //清除会计科目缓存
            XWProfileCache.Current.ClearBaseInfoCache("workshop"); //清除车间缓存
            XWProfileCache.Current.ClearBaseInfoCache("vchtype"); //清除单据类型缓存
            XWProfileCache.Current.ClearBaseInfoCache("gztype"); //清除工种类别缓存
            XWProfileCache.Current.ClearBaseInfoCache("gxtype"); //清除工序缓存
            XWProfileCache.Current.ClearBaseInfoCache("gxtype2"); //清除附属工序缓存
            XWProfileCache.Current.ClearBaseInfoCache("position"); //清除职务资料缓存
            XWProfileCache.Current.ClearBaseInfoCache("titype"); //清除库存类别缓存
        }
    }
}
