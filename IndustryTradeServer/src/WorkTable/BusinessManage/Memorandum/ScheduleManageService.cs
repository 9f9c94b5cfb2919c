/*
 * Backs a schedule and memorandum page for the current user. Initialize fills default query
 * parameters and loads the first task list through OASystemProc.P_BS_OA_Memorandum. The other web
 * methods delete tasks, list the days with schedules in a month, count tasks finished on a day,
 * and check whether a task may be deleted. Every query that filters by etypeid passes
 * CurrentUser.GetCurrentUserName() as that value.
 */
#region Using
using System;
using System.Data;
using System.Collections.Generic;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using System.Collections;
using ServerCommonLibrary.Proc;
using CommonServer.Report;
#endregion

namespace IndustryTradeServer.WorkTable.BusinessManage.Memorandum
{ 
	 public class ScheduleManageService : BaseReportService
	 {
			 public override void Initialize()
			 {
				 // The defaults must be in queryParams before they are copied to the context and
				 // used for the first load.
				 this.SetQueryParams();
				 this.Context["queryParams"] = queryParams;
				 this.Context["dataSource"] = this.GetDataSource((HashObject)queryParams);
			 }
			
		 	 protected override void SetQueryParams()
		     {
		 	     base.SetQueryParams();
		
		 	     // These defaults form the first query the page shows; QDate is the server's
		 	     // current time.
		 	     queryParams["cMode"] = 'R';
		 	     queryParams["lMode"] = 1;
                 queryParams["QryBeginTime"] = "";
		 	     queryParams["QryEndTime"] = "";
		 	     queryParams["vchcode"] = 0;
		 	     queryParams["iscall"] = 2;
		 	     queryParams["subject"] = "";
		 	     queryParams["summary"] = "";
		 	     queryParams["isovertask"] = 2;
                 queryParams["QDate"] = DateTime.Now;
		     }

			 [NeedSyncProxy, WebMethod]
			 public DataTable GetDataSource(HashObject para)
			 {
				 DataTable dt = new DataTable();
				 dt = OASystemProc.P_BS_OA_Memorandum(para) ;
				 return dt;
			 }

		

			/// <summary>
			/// 删除选中的行
			/// </summary>
			[NeedSyncProxy, WebMethod]
			public int DeleteSchedule(IList rowList)
			{
				// Each row uses its own helper and statement with no shared transaction, so a
				// failure part-way through leaves the earlier rows deleted.
				for (int i = 0; i < rowList.Count; i++)
				{
					HashObject row = (HashObject)rowList[i];
					int vchcode = row.GetValue<int>("vchcode");
					using (DbHelper myHelper = AppUtils.CreateDBHelper())
					{
							// The task and its timing-call and schedule-date rows are removed only
							// when the task belongs to the current user; otherwise the statement
							// does nothing.
							string sql = @"if exists (select 1 from T_OA_Task where vchcode = @Vchcode and etypeid = @EtypeId)
                                    begin
                                    delete from T_OA_Task where vchcode = @Vchcode
                                    delete from T_OA_TimingCall where vchcode = @Vchcode
                                    delete from T_OA_ScheduleDate where vchcode = @Vchcode
                                    end";
							myHelper.AddParameter("@Vchcode", vchcode);
							myHelper.AddParameter("@EtypeId", CurrentUser.GetCurrentUserName());
							myHelper.ExecuteNonQuerySQL(sql);
					}
				}
				// Returns how many rows were submitted, not how many were actually deleted.
				return rowList.Count;
			}

		
			/// <summary>
			/// 获取当前月有日程的日期
			/// </summary>
            [NeedSyncProxy, WebMethod]
			public DataTable GetMonthInfo(DateTime dt)
			{
				ArrayList datalist = new ArrayList();
				using (DbHelper myHelper = AppUtils.CreateDBHelper())
				{
					DateTime firstDay = dt;
							// Compares "yyyy-MM" strings. Style 120 gives "yyyy-mm-dd hh:mi:ss",
							// so VARCHAR(7) keeps only year and month. A task is included when the
							// given month lies between its start month and end month, both ends
							// included.
							myHelper.AddParameter("@beginTime", dt.ToString("yyyy-MM"));
							myHelper.AddParameter("@etypeid", CurrentUser.GetCurrentUserName());
							
							return myHelper.ExecuteSQL(@"select CONVERT(VARCHAR(10), se.BeginDateTime, 120) AS BeginDate, 
                                                    CONVERT(VARCHAR(10), se.EndDateTime, 120) AS EndDate
                                             from t_oa_task t
                                             left join T_OA_ScheduleDate se on t.vchcode = se.vchcode and t.vchtype = se.vchtype
                                             where  @beginTime BETWEEN CONVERT(VARCHAR(7), se.BeginDateTime, 120) and CONVERT(VARCHAR(7), se.EndDateTime, 120)  AND 
                                                    t.vchtype = 503 and etypeid = @etypeid");

				}
			}


			/// <summary>
			/// 获取指定日期已完成的任务数
			/// </summary>
            [NeedSyncProxy, WebMethod]
			public int GetDoneCount(DateTime dt)
			{
				using (DbHelper myHelper = AppUtils.CreateDBHelper())
				{
					// A datediff of 0 days matches tasks whose overdate falls on the same calendar
					// day as dt, whatever the time of day.
					string sql = 
@"select count(*) from t_oa_task where etypeid = @EtypeId and datediff(day, overdate, @DateTime) = 0";
					myHelper.AddParameter("@EtypeId", CurrentUser.GetCurrentUserName());
					myHelper.AddParameter("@DateTime", dt);
					return myHelper.ExecuteIntSQL(sql);
				}
			}


			/// <summary>
			/// 检查删除是否有权限
			/// </summary>
            [NeedSyncProxy, WebMethod]
			public bool CheckDelete(int vchcode)
			{
				using (DbHelper myHelper = AppUtils.CreateDBHelper())
				{
					string sql = 
@"select 1 from t_oa_task where etypeid = @EtypeId and vchcode = @Vchcode";
					myHelper.AddParameter("@EtypeId", CurrentUser.GetCurrentUserName());
					myHelper.AddParameter("@Vchcode", vchcode);
					// The result is inverted: false when the task exists and belongs to the
					// current user, true otherwise.
					return (myHelper.ExecuteIntSQL(sql) == 1 ? false : true) ;
				}
			}

            //检查功能权限
            [NeedSyncProxy, WebMethod]
            public bool CheckFunctionNo(int functionno)
            {
                // Pass-through to the shared function-number permission check.
                return ServerCommonLibrary.Common.CommonFunc.GetLimit(functionno);
            }
	}
}
