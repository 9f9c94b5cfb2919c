/*
 * Work table menus for task reports, task fetching, announcements and warnings; eight IMenu
 * classes share the file. The two task menus build query conditions from a TBasicParams with LMode
 * set to eLMode.All and load report pages through MenuFunc. The announcement and warning menus
 * open pages directly through PageManager, either as ordinary pages or modally. Only the
 * announcement type and warning add pages also receive the permission detail string.
 */
using ClientCommonLibrary.Common;
using Galbenia.Windows.Controls;
using CommonClient.Common;
using Carpa.Collections;
using Galbenia.Windows.Controls.Extensions;
using CommonClient.CommonBox;


namespace EvdaLix.MenuRegister.WorkTable
{
    /// <summary>
    /// 工作表-任务报告单
    /// </summary>
    public class TaskReportBillMenu : IMenu
    {
        /// <summary>
        /// Loads the task report with conditions built by ReportQueryCondition.TaskReport and no
        /// extra parameter table.
        /// </summary>
        public void LoadMenu(ClientCommonLibrary.Common.MenuParameters parameters)
        {
            TBasicParams b = new TBasicParams();
            // The purchase report menus pass a default TBasicParams; here LMode is set to All
            // before b is handed to ReportQueryCondition.
            b.LMode = (int)eLMode.All;
            ReportQueryCondition reportCondition = new ReportQueryCondition(b);
            string url = string.Format("{0}/WorkTable/Report/TaskReport.gaml", Assemblys.str_IndustryTrade);
            MenuFunc.LoadMenu(reportCondition.TaskReport(), url, parameters.LoadParams, false);
        }
    }

    /// <summary>
    /// 工作表-获取任务单
    /// </summary>
    public class GetTaskBillMenu : IMenu
    {
        /// <summary>
        /// Fetches tasks through MenuFunc.LoadMenuMul, the variant that also accepts an extra
        /// parameter table.
        /// </summary>
        public void LoadMenu(ClientCommonLibrary.Common.MenuParameters parameters)
        {
            TBasicParams b = new TBasicParams();
            b.LMode = (int)eLMode.All;
            ReportQueryCondition reportCondition = new ReportQueryCondition(b);
            IHashObject addParams = new HashObject();
            addParams["powerdetail"] = parameters.LoadParams.powerDetailStr;
            // The value stored is the operator's name from GlobalStaticParams.CurrOperatorName.
            addParams["ETypeId2"] = GlobalStaticParams.CurrOperatorName;//添加操作员码，防止使用项目管理时 程序认为登陆的是项目经理
            string url = string.Format("{0}/WorkTable/Report/GetTaskBill.gaml", Assemblys.str_IndustryTrade);
            // The conditions, the page path, addParams and the caller's load parameters are passed
            // together in one call.
            MenuFunc.LoadMenuMul(reportCondition.GetTaskBill(), url, addParams, parameters.LoadParams, false);
        }
    }


    /// <summary>
    /// 工作表-公告发布
    /// </summary>
    public class AnnouncementIssueMenu : IMenu
    {
        /// <summary>
        /// Opens the announcement issue page as an ordinary page with no parameters, so it receives
        /// no permission detail string.
        /// </summary>
        public void LoadMenu(ClientCommonLibrary.Common.MenuParameters parameters)
        {
            string url = string.Format("{0}/WorkTable/BusinessManage/Announcement/AnnouncementIssue.gaml", Assemblys.str_IndustryTrade);
            PageManager.ShowPage(url);
        }
    }

    /// <summary>
    /// 工作表-公告列表
    /// </summary>
    public class AnnouncementListMenu : IMenu
    {
        /// <summary>
        /// Opens the announcement list as an ordinary page, also with no parameters.
        /// </summary>
        public void LoadMenu(ClientCommonLibrary.Common.MenuParameters parameters)
        {
            string url = string.Format("{0}/WorkTable/BusinessManage/Announcement/AnnouncementList.gaml", Assemblys.str_IndustryTrade);
            PageManager.ShowPage(url);
        }
    }


    /// <summary>
    /// 工作表-公告类型
    /// </summary>
    public class AnnouncementTypeMenu : IMenu
    {
        /// <summary>
        /// The announcement type page is shown modally and, unlike the issue and list pages, it
        /// receives the permission detail string.
        /// </summary>
        public void LoadMenu(ClientCommonLibrary.Common.MenuParameters parameters)
        {

            IHashObject addParams = new HashObject();
            addParams["powerdetail"] = parameters.LoadParams.powerDetailStr;
            string url = string.Format("{0}/WorkTable/BusinessManage/Announcement/AnnouncementType.gaml", Assemblys.str_IndustryTrade);
            PageManager.ShowModal(url, addParams);

        }
    }


    /// <summary>
    /// 工作表-公告权限
    /// </summary>
    public class AnnouncementRightMenu : IMenu
    {
        /// <summary>
        /// Shown modally like the type page, but without any parameter table.
        /// </summary>
        public void LoadMenu(ClientCommonLibrary.Common.MenuParameters parameters)
        {
            string url = string.Format("{0}/WorkTable/BusinessManage/Announcement/AnnouncementRight.gaml", Assemblys.str_IndustryTrade);
            PageManager.ShowModal(url);
        }
    }

    /// <summary>
    /// 工作表，预警添加
    /// </summary>
    public class WarningAddMenu : IMenu
    {
        /// <summary>
        /// Opens the warning add page modally with the caller's permission detail string.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            
            IHashObject addParams = new HashObject();
            addParams["powerdetail"] = parameters.LoadParams.powerDetailStr;
            string url = string.Format("{0}/WorkTable/BusinessManage/WarningAdd.gaml", Assemblys.str_IndustryTrade);
            PageManager.ShowModal(url, addParams);
        }
    }

    /// <summary>
    /// 工作表，预警信息
    /// </summary>
    public class WarningInfoMenu : IMenu
    {
        /// <summary>
        /// Opens the warning information page as an ordinary page with no parameters, unlike the
        /// modal warning add page.
        /// </summary>
        public void LoadMenu(MenuParameters parameters)
        {
            string url = string.Format("{0}/WorkTable/BusinessManage/WarningInfo.gaml", Assemblys.str_IndustryTrade);
            PageManager.ShowPage(url);
        }
    }
}
