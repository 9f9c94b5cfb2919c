/*
 * Backs the schedule item detail page. Initialize prepares query parameters with cMode "R" and
 * publishes them, and GetDataSource reads memorandum rows through P_BS_OA_Memorandum. The other
 * web methods delete an item, mark it done or look up an employee name. Items are identified by
 * vchcode across T_OA_Task, T_OA_TimingCall and T_OA_ScheduleDate.
 */
using System;
using Galbenia.Web.Ajax;
using System.Data;
using Galbenia.Web;
using Galbenia.Web.Script;
using Galbenia.XiWa;
using Galbenia.XiWa.Script;
using CommonServer.Report;
using ServerCommonLibrary;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.WorkTable.BusinessManage.Memorandum
{
    /// <summary>
    /// 安排事项详情
    /// </summary>
    public class ScheduleInfoService : BaseReportService
    {
        public override void Initialize()
        {
            // Initialize calls SetQueryParams directly and does not call base.Initialize, so the
            // context holds only queryParams and the empty SchedulePeriod set here.
            SetQueryParams();

            Context["queryParams"] = queryParams;
            Context["SchedulePeriod"] = "";
        }

        protected override void SetQueryParams()
        {
            base.SetQueryParams();

            // cMode is set after the base has filled the parameters, so it overrides any cMode
            // value the base may have placed.
            queryParams["cMode"] = "R";
        }

        /// <summary>
        /// GetDataSource
        /// </summary>
        [WebMethod]
        [NeedSyncProxy]
        public DataTable GetDataSource(HashObject para)
        {
            DataTable dt = new DataTable();
            dt = OASystemProc.P_BS_OA_Memorandum(para);
            return dt;
        }

        /// <summary>
        /// 删除一行数据
        /// </summary>
        [WebMethod]
        public void DeleteScheduleItem(int code)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The three deletes run only when the task exists with that vchcode and with
                // etypeid equal to @EtypeId, which is bound to the current user name. The deletes
                // themselves filter by vchcode alone.
                string sql = @"if exists (select 1 from T_OA_Task where vchcode = @Vchcode and etypeid = @EtypeId)
                                begin
                                delete from T_OA_Task where vchcode = @Vchcode
                                delete from T_OA_TimingCall where vchcode = @Vchcode
                                delete from T_OA_ScheduleDate where vchcode = @vchcode
                                end";
                dbHelper.AddParameter("@Vchcode", code);
                dbHelper.AddParameter("@EtypeId", CurrentUser.GetCurrentUserName());
                dbHelper.ExecuteNonQuerySQL(sql);
            }
        }

        /// <summary>
        /// 设置完成
        /// </summary>
        [WebMethod]
        public void SetDone(int code)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = "update t_oa_task set isovertask = 1, overdate = @OverDate where vchcode = @Vchcode";
                // The completion time comes from the web server's clock via DateTime.Now.
                dbHelper.AddParameter("@OverDate", DateTime.Now);
                dbHelper.AddParameter("@Vchcode", code);
                dbHelper.ExecuteNonQuerySQL(sql);
            }
        }

        /// <summary>
        /// 根据ID获取员工姓名
        /// </summary>
        [NeedSyncProxy]
        [WebMethod]
        public string GetFullName(string Eid)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = "select fullname from employee where typeid = @TypeId";

                dbHelper.AddParameter("@TypeId", Eid);
                DataRow dr = dbHelper.ExecuteFirstRowSQL(sql);
                if (dr != null)
                    return dr["fullname"].ToString();

                return "";
            }
        }
    }
}
