/*
 * Backs the add and edit dialog for a schedule entry. Initialize copies the query parameters into
 * the context and uses BtnType to pick the add or edit title. GetDataSource loads one task with
 * its timing call and schedule date. DataOperate, GetVchCode and GetTimingCall pass saves and
 * lookups to OASystemProc or to plain SQL.
 */
using System.Linq;
using System.Data;

using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using CommonServer;
using Galbenia.XiWa;
using System.Data.SqlClient;
using ServerCommonLibrary.Common;
using ServerCommonLibrary;
using ServerCommonLibrary.Proc;
using CommonServer.Report;

namespace IndustryTradeServer.WorkTable.BusinessManage.Memorandum
{
    public class ScheduleOperateService : BaseReportService
    {
        public override void Initialize()
        {
            // Initialize does not call base.Initialize; SetQueryParams fills queryParams, and it
            // has to run before queryParams is read below.
            SetQueryParams();
            Context["queryParams"] = queryParams;
            // BtnType 0 is add mode and every other value is edit mode.
            if (queryParams.GetValue<int>("BtnType") ==0)
            {
                Context["title"] = "新增日程";
                Context["IsAddPage"] = true;
            }
            else
            {
                Context["title"] = "修改日程";
                Context["IsAddPage"] = false;
            }

        }

        protected override void SetQueryParams()
        {
            base.SetQueryParams();
        }
        /// <summary>
        /// 获取当前账套的日期
        /// </summary>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public string GetLogonDate()
        {
            return CurrentUser.GetCurrentLogOnDate();
        }

        [WebMethod, NeedSyncProxy]
        public DataTable GetDataSource(int vchcode, int id)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@VchCode", vchcode);
                dbHelper.AddParameter("@id", id);

               // The schedule date is joined on both @id and the task's vchcode, and both joins
               // are left joins. A task without a timing call or schedule row therefore still
               // comes back, with those columns null and PresetTimeType as 0. etypeid is returned
               // twice, the second time as efullname.
               return dbHelper.ExecuteSQL(@"select t.vchcode,date as crtdate,overdate,iscall,subject,summary,etypeid,etypeid AS efullname,inputno,
                                             isovertask,begintime,endtime,updatetime,callvchcode,calldate,isnull(tc.PresetTimeType,0) as PresetTimeType,
                                             t.RepeatTimeType as  FrequencyType,
					                         se.BeginDateTime, se.EndDateTime, t.EndCondition, t.EndConditionDate
				                    from T_OA_Task t 
				                    left join(select vchcode as callvchcode,Date as calldate,PresetTimeType,FrequencyType from T_OA_TimingCall) tc  
					                          on t.vchcode = tc.callvchcode 				  
                                    left join T_OA_ScheduleDate se on se.id = @id and t.vchcode = se.vchcode
					                    where t.vchcode = @VchCode");
            }
        }

        #region 增删改功能
        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="para"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public bool DataOperate(HashObject para)
        {
            int reddata = OASystemProc.P_BS_OA_MemorandumOperate(para);
            int financeiscallwork;
            // A negative result from the procedure yields false; zero or above yields true.
            if (reddata < 0)
                financeiscallwork = 0;
            else
                financeiscallwork = 1;
            return financeiscallwork==1;
        }
        #endregion

        /// <summary>
        /// 获取当前VchCode
        /// </summary>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public int GetVchCode()
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                // Takes the highest vchcode across all tasks, not one tied to this user or
                // session.
                return dbHelper.ExecuteIntSQL(@"select max(vchcode) from t_oa_task");
            }
        }

        /// <summary>
        /// 获取定时提醒数据
        /// </summary>
        /// <param name="hs"></param>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public DataTable GetTimingCall(HashObject hs)
        {
            return OASystemProc.T_OA_EditTimingCall(hs);
        }
    }
}
