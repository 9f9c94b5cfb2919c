/*
 * Page service for the main window frame that only runs the base initialization and adds no web
 * methods.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;

namespace IndustryTradeServer.SystemInfo
{
    /// <summary>
    /// 业务维护管理框架页(从PageFrame中独立出来单独作为主窗口，由于需要判断权限系统，所以DevExpress版框架选择该方式解决。)
    /// </summary>
    public class GraspMainWindowsService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
