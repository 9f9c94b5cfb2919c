/*
 * Serves the system event log page. Initialize chooses one of two paged report data sources
 * according to a system setting and stores the Versionno system value for export. Web methods
 * clear the log, write a log entry that records query conditions, and fetch the log through the
 * same procedure with IsPaging set to 0. Both data source classes keep the page parameters and,
 * when their report base class calls its query hook, run the same event-log procedure wrapper and
 * return its first table. They differ only in the base class they extend and the hook they
 * override.
 */
using System;
using System.Data;
using Galbenia.Web.Ajax;
using CommonServer.Report;
using ServerCommonLibrary.Proc;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using Galbenia.XiWa.Script;

namespace IndustryTradeServer.SysMaintainManage.Report
{
    /// <summary>
    /// 系统日志
    /// </summary>
    public class SysEventLogService : PageService
    {
        /// <summary>
        /// 查询界面初始化（无条件）
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            Context["Title"] = "系统日志";

            // IsDBToPager is true when the DBToPagerType setting is off; in that case the
            // XW_SPPAGER source is used, and otherwise the XW_DBPAGER one.
            if (IsDBToPager())
                Context["dataSource"] = new SysEventLogDataSource(AppUtils.ConnectionString, (HashObject)PageParams);
            else
                Context["dataSource"] = new SysEventLogDataSourceOther(AppUtils.ConnectionString, (HashObject)PageParams);

            // The Versionno system value is given to the page under the Export key.
            Context["Export"] = GetExport("Versionno");
        }

        /// <summary>
        /// 清除日志
        /// </summary>
        /// <returns>清除结果</returns>
        [WebMethod]
        public int DeleteEventLog()
        {
            // The wrapper's count or status is returned to the client as it is.
            int result = SystemInfoProc.DeleteEventLog();
            return result;
        }

        /// <summary>
        /// 是否使用XW_SPPAGER分页
        /// </summary>
        /// <returns></returns>
        [NeedSyncProxy]
        [WebMethod]
        public bool IsDBToPager()
        {
            // The setting's value is negated: a set DBToPagerType means the other pager is used.
            return !CommonFunc.GetSysCon(GlobalSysCon.DBToPagerType);
        }

        /// <summary>
        /// 记录多次重新加载的条件
        /// </summary>
        /// <param name="model">查询条件</param>
        [WebMethod]
        public void InsertEventLog(string model)
        {
            // The timestamp is the server's local time as text in a 24-hour year-month-day
            // hours:minutes:seconds form.
            string date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            string computerName = GlobalStaticParams.HostName;
            // The user code and name come from the current session, and the host name from a
            // global setting, so the client only supplies the condition text.
            string userCode = CurrentUser.GetCurrentUserId();
            string userName = CurrentUser.GetCurrentUserName();
            SystemInfoProc.InsertEventLog(date, computerName, userCode, userName, model);
        }

        /// <summary>
        /// 获得是否增加过版本号
        /// </summary>
        /// <param name="versionno"></param>
        /// <returns></returns>
        private string GetExport(string versionno)
        {
            return SystemInfoProc.GetSysValue(versionno);
        }

        /// <summary>
        /// 加载所需日志方法
        /// </summary>
        /// <param name="hashObject">参数表</param>
        /// <returns>所要的日志表</returns>
        [WebMethod]
        public DataTable GetAllLog(HashObject hashObject)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The paging inputs are placed on the helper before the wrapper runs: IsPaging 0,
                // PageSize 50 and PageIndex 0. PageTotal is registered as an output parameter.
                dbHelper.AddParameter("@IsPaging", 0);
                dbHelper.AddParameter("@PageSize", 50);
                dbHelper.AddParameter("@PageIndex", 0);
                dbHelper.AddOutputParameter("@PageTotal", 0);
                // Only the first of the returned tables goes back to the client, and the helper is
                // disposed when the using block ends.
                return SystemInfoProc.P_Jxc_GetEventLog(dbHelper, hashObject)[0];
            }
        }
    }

    /// <summary>
    /// 报表数据源（XW_SPPAGER）
    /// </summary>
    [Serializable]
    public class SysEventLogDataSource : BaseReportPagerSource
    {

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="value"></param>
        /// <param name="queryParams"></param>
        public SysEventLogDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            // The parameters are also assigned to queryParams, which DoQuery hands to the
            // procedure wrapper.
            this.queryParams = queryParams;
        }

        /// <summary>
        /// 执行查询 
        /// </summary>
        /// <param name="dbHelper">数据库执行类</param>
        /// <returns>返回查询结果</returns>
        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // The wrapper returns an array of tables; only the first is used as the report data.
            DataTable[] tbs = SystemInfoProc.P_Jxc_GetEventLog(dbHelper, queryParams);
            return tbs[0];
        }

    }

    /// <summary>
    /// 报表数据源（XW_DBPAGER）
    /// </summary>
    [Serializable]
    public class SysEventLogDataSourceOther : BaseReportPagerSourceOther
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="value"></param>
        /// <param name="queryParams"></param>
        public SysEventLogDataSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            // The parameters are assigned to queryParams, which DoExQuery passes to the same
            // wrapper as the other source.
            this.queryParams = queryParams;
        }

        /// <summary>
        /// 执行查询 
        /// </summary>
        /// <param name="dbHelper">数据库执行类</param>
        /// <returns>返回查询结果</returns>
        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            // Identical query to SysEventLogDataSource.DoQuery, reached through the other base
            // class's hook.
            DataTable[] tbs = SystemInfoProc.P_Jxc_GetEventLog(dbHelper, queryParams);
            return tbs[0];
        }
    }
}
