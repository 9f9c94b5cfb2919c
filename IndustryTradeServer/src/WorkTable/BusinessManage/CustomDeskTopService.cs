/*
 * Serves the desktop column layout to the web client through a single web method that returns a
 * stored procedure's table.
 */
using ServerCommonLibrary.Proc;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;
using System.Data;

namespace IndustryTradeServer.WorkTable.BusinessManage
{
    /// <summary>
    /// 自定义桌面的方法
    /// </summary>
    public class CustomDeskTopService : PageService
    {
        public override void Initialize()
        {
                   

            base.Initialize();
        }

        #region 获取桌面栏目
        [WebMethod]
        public DataTable GetDeskTop()
        {

            // Fixed arguments 1 and "0" are always passed, and no caller-specific value is added.
            return OASystemProc.P_OA_GetDeskTop(1, "0");
        }
        #endregion
    }
}
