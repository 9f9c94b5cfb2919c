/*
 * Task bill report. TaskReportService clears the Number filter on initialization and supplies
 * TaskReportDataSource, which reads task bills via P_BS_OA_GetTaskBill. The data source then fills
 * two comma-joined name columns per bill. Helper web methods check that a task still exists and
 * list a task's people by role, both for vchtype 501.
 */
using System;
using System.Linq;
using CommonServer.Report;
using Galbenia.Web.Script;
using System.Data;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.WorkTable.Report
{
    /// <summary>
    /// OA系统报表
    /// </summary>
    public class TaskReportService : BaseReportService
    {
        public override void Initialize()
        {
            UseDoublePage = false;
            base.Initialize();
            // Number is reset to empty on each initialization, so the report starts unfiltered by
            // bill number.
            this.queryParams["Number"] = "";
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new TaskReportDataSource(AppUtils.ConnectionString, queryParams);
        }

        [WebMethod, NeedSyncProxy]
        public DataTable GetExigenceType(HashObject hs)
        {
            return OASystemProc.T_OA_EditType(hs);
        }

        [WebMethod, NeedSyncProxy]
        public void IsDelete(int vchcode, string number)
        {
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                string sql = string.Format("if exists (select * from t_oa_task where vchtype = 501 and vchcode = {0})" +
                                 "select 1 else select 0", vchcode);
                // Raises the error unless a type-501 task with this vchcode exists. number is used
                // only in the message.
                CommonFunc.CheckError(helper.ExecuteIntSQL(sql) == 0, string.Format("单据号为【{0}】的任务单可能已被删除，请刷新后重试。", number));
            }
        }

        [WebMethod, NeedSyncProxy]
        public DataTable GetPartaker(int Vchcode, int PartakerType)
        {
            // The left join to Employee turns Etypeid into names. PartakerType selects which
            // role's people are listed for the given bill.
            string sql = string.Format("select fullname from T_OA_Partaker " + 
                        " z left join (select fullname,typeid "+
                        " from Employee)as t on z.Etypeid=t.typeId where Vchcode={0}" +
                         "and Vchtype=501 and PartakerType={1}", Vchcode, PartakerType);
            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                return helper.ExecuteSQL(sql);
            }
        }
    }

    /// <summary>
    /// 任务单录单查询
    /// </summary>
    [Serializable]
    public class TaskReportDataSource : BaseReportPagerSource
    {
        public TaskReportDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable dt = OASystemProc.P_BS_OA_GetTaskBill(dbHelper, queryParams);
            
            dt.Columns.Add("partaker");
            dt.Columns.Add("partaker2");
           
            // Calls the DataTable overload below, which makes two extra GetPartaker queries for
            // every row returned.
            dt = DoQuery(dt);
            return dt;
        }
        public DataTable DoQuery(DataTable dt)
        {
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                //拼接执行人
                DataTable dtt = OASystemProc.GetPartaker(AppUtils.ToInt32(dt.Rows[i]["vchcode"]), 2);
                // Names are joined with "," and no separator before the first, so "A", "B", "C"
                // give "A,B,C" and no rows give "". Type 2 fills partaker and type 1 fills
                // partaker2.
                string p = "";
                int count = 0;
                for (int row = 0; row < dtt.Rows.Count; row++)
                {
                    if (count != 0)
                    {
                        p += ",";
                    }
                    count++;
                    p += dtt.Rows[row]["fullname"].ToString();

                }
                dt.Rows[i]["partaker"] = p;


                //拼接参与人
                DataTable dttt = OASystemProc.GetPartaker(AppUtils.ToInt32(dt.Rows[i]["vchcode"]), 1);
                string p1 = "";
                int count1 = 0;
                for (int row = 0; row < dttt.Rows.Count; row++)
                {
                    if (count1 != 0)
                    {
                        p1 += ",";
                    }
                    count1++;
                    p1 += dttt.Rows[row]["fullname"].ToString();

                }
                dt.Rows[i]["partaker2"] = p1;
            }
            
            return dt;

        }
    }
}
