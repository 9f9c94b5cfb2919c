/*
 * Provides the server-side web methods behind the process-plan list and a caption-only
 * inspection-item list. DeleteWorkPlan, EnablePlan and DisablePlan each open their own DbHelper,
 * call a stored procedure and turn its return code into an error message through
 * CommonFunc.CheckError. Enabling and disabling call CheckData first, so the permission and
 * stale-row checks run before the procedure.
 */
namespace IndustryTradeServer.BasicInfo.Report
{
    using System;
    using System.Linq;
    using Galbenia.Web.Script;
    using System.Data;
    using Galbenia.Web.Ajax;
    using CommonServer.Report;
    using CommonServer;
    using ServerCommonLibrary.Common;

    //所属子系统：报表中心
    public class WorkPlanListService : BaseListService
    {

        public override void Initialize()
        {
            base.Initialize();
            // The caption is written after base initialization has run, so it is the value left in
            // Context afterwards.
            Context["baseInfoCaption"] = "工序计划";
        }

        /// <summary>
        /// 删除当前工序计划明细数据
        /// </summary>
        /// <param name="gjnumber">工序计划编号</param>
        [WebMethod]
        public int DeleteWorkPlan(string gjnumber)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The plan number goes in as @typeid, and @dbname selects the workplan table for
                // the shared delete procedure.
                dbHelper.AddParameter("@typeid", gjnumber);
                dbHelper.AddParameter("@dbname", "workplan");
                dbHelper.AddOutputParameter("@prm_ErrorMsg", "");
                IHashObject outputParams;
                int result = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_BAS_DeleteBaseInfo", out outputParams);
                // A result of -5 carries the procedure's own reason text from the output
                // parameter. Results other than -5 and -1 are returned to the caller unchanged.
                CommonFunc.CheckError(result == -5, string.Format("{0}，不能被删除。", outputParams["@prm_ErrorMsg"].ToString()));
                CommonFunc.CheckError(result == -1, "删除失败，该记录已被删除或数据库忙。");
                return result;
            }
        }
        /// <summary>
        /// 启用工序计划单
        /// </summary>
        [WebMethod]
        public int EnablePlan(IHashObject rowdata)
        {
            // Throws on missing permission, a deleted row or a changed row, so the procedure below
            // only runs on a current row.
            this.CheckData(rowdata);
            using (DbHelper dbhelper = AppUtils.CreateDBHelper())
            {
                var vchcode = rowdata.GetValue<int>("vchcode");
                dbhelper.AddParameter("@Vchcode", vchcode);
                dbhelper.AddParameter("@LogonDate", CurrentUser.GetCurrentLogOnDate());
                // Enable and disable share one procedure, and @CMode picks the branch: "E" here,
                // "D" in DisablePlan.
                dbhelper.AddParameter("@CMode", "E");
                dbhelper.AddOutputParameter("@prm_ErrorMsg", "");
                IHashObject outputParams;
                int result = dbhelper.ExecuteOutputParameterProcedureAndReturnValue(@"P_BAS_EnOrDisableWorkPLan", out outputParams);

                CommonFunc.CheckError(result == -1, "所选工序计划没有被停用。");
                CommonFunc.CheckError(result == -5, "该记录已被删除，请检查。");
                return result;
            }
        }

        /// <summary>
        /// 停用工序计划单
        /// </summary>
        [WebMethod]
        public int DisablePlan(IHashObject rowdata)
        {
            this.CheckData(rowdata);
            using (DbHelper dbhelper = AppUtils.CreateDBHelper())
            {
                var vchcode = rowdata.GetValue<int>("vchcode");
                dbhelper.AddParameter("@Vchcode", vchcode);
                dbhelper.AddParameter("@LogonDate", CurrentUser.GetCurrentLogOnDate());
                dbhelper.AddParameter("@CMode", "D");
                dbhelper.AddOutputParameter("@prm_ErrorMsg", "");
                IHashObject outputParams;
                int result = dbhelper.ExecuteOutputParameterProcedureAndReturnValue(@"P_BAS_EnOrDisableWorkPLan", out outputParams);

                // Disabling has more failure codes than enabling. -2 is a date rule, and -3 adds
                // the procedure's reason text from the output parameter.
                CommonFunc.CheckError(result == -1, "所选工序计划已被停用，不能再次停用。");
                CommonFunc.CheckError(result == -2, "停用日期应不小于生效日期。");
                //比如:工序计划不能用于生产计划
                CommonFunc.CheckError(result == -3, outputParams["@prm_ErrorMsg"].ToString() + "，不能被停用。");
                CommonFunc.CheckError(result == -5, "该记录已被删除，请检查。");
                return result;
            }
        }

        [WebMethod, NeedSyncProxy]
        public void CheckData(IHashObject rowdata)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // cMode 1 needs the right tested by GetDetailLimit(1986, 4), and cMode 3 needs the
                // one tested by (1986, 23). A missing cMode defaults to 0, so neither check
                // applies.
                CommonFunc.CheckError(!CommonFunc.GetDetailLimit(1986, 4) && rowdata.GetValue<int>("cMode", 0) == 1, "你没有工序计划单的修改权限，不能修改。");
                CommonFunc.CheckError(!CommonFunc.GetDetailLimit(1986, 23) && rowdata.GetValue<int>("cMode", 0) == 3, "你没有工序计划单的复制权限，不能修改。");
                // Doubling single quotes keeps the vchcode text inside the quoted SQL literal. A
                // null vchcode becomes an empty string.
                string vchcodeText = (rowdata.GetValue<string>("vchcode") ?? string.Empty).Replace("'", "''");
                string sqlText = string.Format("SELECT CAST([pubufts] AS INT) FROM workplan WHERE vchcode = '{0}'", vchcodeText);
                string sqlText2 = string.Format("IF EXISTS(select * from workplan where vchcode = '{0}') SELECT 1 ELSE  SELECT 0", vchcodeText);
                int pubufts = AppUtils.ToInt32(dbHelper.ExecuteScalerSQL(sqlText));
                // The existence check raises before the pubufts comparison, so a deleted row
                // reports deletion rather than a change.
                CommonFunc.CheckError(dbHelper.ExecuteIntSQL(sqlText2) == 0, "当前所选工序计划已被删除，不能修改，请刷新数据重新操作。");
                // pubufts is compared as an int against the value the client sent. Any difference
                // means the row changed after the client loaded it.
                CommonFunc.CheckError(!(pubufts == rowdata.GetValue<int>("pubufts")), "当前所选工序计划已变更，不能修改，请刷新数据重新操作。");
            }
        }

        public override DataTable GetDataFromDB(IHashObject param)
        {
            DataTable dt = new DataTable();
            return dt;
        }

    }


    #region 检验项目

    public class TItypeListService : BaseListService
    {
        public override void Initialize()
        {
            base.Initialize();
            // Only the caption differs from the base list service.
            Context["baseInfoCaption"] = "检验项目";
        }
    }
    #endregion
}
