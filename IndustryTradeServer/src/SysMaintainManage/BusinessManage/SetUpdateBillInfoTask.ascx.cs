/*
 * Reads, creates and removes the SQL Server Agent job that refreshes bill search information for
 * one account set. GetCurrentDBTask looks the job up in msdb by the name 单据搜索信息更新任务_ followed by
 * the account set name. AddTask and ChoseAutoUpdate first run P_RunAgent, then hand the account
 * set to P_AddBillInfoUpdate or P_CloseBillInfoUpdate, and turn negative return codes into error
 * messages.
 */
using System;
using System.Data;

using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage
{
    /// <summary>
    /// 单据信息更新任务设置
    /// </summary>
    public class SetUpdateBillInfoTaskService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        #region 查询当前账套的单据信息更新任务
        [NeedSyncProxy, WebMethod]
        public DataRow GetCurrentDBTask(String DBName)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                //更改查询当前账套任务的SQL
                string sql = @"use msdb "
                           + " SELECT 1 as mode,STUFF(STUFF(RIGHT(CAST(1000000+c.active_start_time AS NVARCHAR),6),3,0,':'),6,0,':') as StartTime,c.freq_interval as intervaldays"
                           + " FROM sysjobs a "
                           + " LEFT JOIN sysjobschedules b "
                           + " ON a.job_id = b.job_id"
                           + " LEFT JOIN dbo.sysschedules c"
                           + " ON b.schedule_id = c.schedule_id"
                           + " where a.name=@JobName"
                           + @" union all select 2 as mode,'01:00:00' as StartTime, 1 as intervaldays order by mode";
                dbHelper.AddParameter("@JobName", "单据搜索信息更新任务_" + DBName);
                // The union always adds a mode 2 fallback row (01:00:00, every 1 day), and order
                // by mode puts the job's own row first, so Rows[0] is the stored schedule when the
                // job exists and the default otherwise. StartTime turns the integer HHMMSS value
                // into text: 13000 becomes 1013000, its right six digits are 013000, and the two
                // STUFF calls make that 01:30:00.
                return dbHelper.ExecuteSQL(sql).Rows[0];

            }
        }
        #endregion

        #region 设置单据信息更新任务（添加、修改）
        [WebMethod]
        public void AddTask(string ZTName, int DateBetween, string UTime)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                // P_RunAgent is called before any parameter is added, and a return of -4 or -1
                // from it counts as an agent start failure.
                int iResult = dbHelper.ExecuteReturnValueProcedure("P_RunAgent");
                CommonFunc.CheckError(iResult == -4 || iResult == -1, "代理启动失败。");
                dbHelper.AddParameter("@ZTName", ZTName);
                dbHelper.AddParameter("@DaysBetween", DateBetween);
                dbHelper.AddParameter("@Time", UTime);
                // From P_AddBillInfoUpdate, -1 means enabling failed and -3 or -4 means the agent
                // is not running.
                iResult = dbHelper.ExecuteReturnValueProcedure("P_AddBillInfoUpdate");
                CommonFunc.CheckError(iResult == -1, "自动更新开启失败。");
                CommonFunc.CheckError(iResult == -3 || iResult == -4, "代理尚未启动。");
            }
        }
        #endregion

        #region 根据账套取消任务
        [WebMethod]
        public void ChoseAutoUpdate(string ZTName)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                int iResult = dbHelper.ExecuteReturnValueProcedure("P_RunAgent");
                CommonFunc.CheckError(iResult == -4 || iResult == -1, "代理启动失败。");
                //当前账套是否有自动更新任务
                dbHelper.AddParameter("@ZTName", ZTName);
                iResult = dbHelper.ExecuteReturnValueProcedure("P_CloseBillInfoUpdate");
                // For closing, -1 means the account set has no such job, while -3 and -4 keep the
                // same agent meaning as in AddTask.
                CommonFunc.CheckError(iResult == -1, "当前账套还没有单据搜索信息自动更新任务。");
                CommonFunc.CheckError(iResult == -3 || iResult == -4, "代理尚未启动。");
            }
        }
        #endregion
    }
}
