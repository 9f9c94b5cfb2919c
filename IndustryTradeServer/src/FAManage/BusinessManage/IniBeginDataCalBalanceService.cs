/*
 * Runs only the PageService setup in Initialize and adds no context values or web methods of its
 * own.
 */
using System.Web;

using Galbenia.Web.Ajax;
using Galbenia.Web.Script;


using ServerCommonLibrary;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;


namespace IndustryTradeServer.FAManage.BusinessManage
{
    /// <summary>
    ///     XiWa Portal Program  期初数据试算平衡
    /// </summary>
    public class IniBeginDataCalBalanceService : PageService
    {
        #region ----- 初始化 -----
        /// <summary>
        ///     初始化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();


        }
        #endregion

  
    }
}
