/*
 * Adds nothing to the base PageService: Initialize only calls base.Initialize, and no context
 * values or web methods are defined.
 */
using Galbenia.Web.Ajax;
using CommonServer.Report;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.BasicInfo.BusinessManage
{
    public class SetSaleModifyPriceService : PageService
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
