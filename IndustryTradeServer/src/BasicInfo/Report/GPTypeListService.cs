/*
 * Product category list page service; its Initialize only calls the base implementation, so all
 * behaviour comes from BaseListService.
 */
using Galbenia.Web;
using Galbenia.Web.Script;
using Galbenia.XiWa;
using Galbenia.XiWa.Script;
using ServerCommonLibrary;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;
using  CommonServer.Report; 

namespace IndustryTradeServer.BasicInfo.Report
{
    /// <summary>
    /// 商品分类
    /// </summary>
    public class GPTypeListService : BaseListService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
