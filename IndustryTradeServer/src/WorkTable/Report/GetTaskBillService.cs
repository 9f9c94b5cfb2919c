/*
 * Task-bill report for the current user. The service fixes the query to vchtype 501 and the
 * current user's name, and hands paging to GetTaskBillDataSource. The data source runs the
 * task-bill procedure, then adds two columns and fills each row with comma-joined participant
 * names of types 2 and 1. Other web methods return edit types and participants and check whether a
 * task exists.
 */
using CommonServer.Report;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using System.Data;
using Galbenia.XiWa.Script;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Proc;
using ServerCommonLibrary;

namespace IndustryTradeServer.WorkTable.Report
{
    public class GetTaskBillService : BaseReportService
    {
        public override void Initialize()
        {
            // Set before base.Initialize so the base setup already sees UseDoublePage as false.
            UseDoublePage = false;
            base.Initialize();
        }

        protected override void SetQueryParams()
        {
            base.SetQueryParams();
            // These assignments run after the base setup and overwrite its values. The report
            // always queries vchtype 501 with an empty Number, oMode 1 and InputNo set to the
            // current user name.
            queryParams["Vchtype"] = 501;
            queryParams["Number"] = "";
            queryParams["oMode"] = 1;
            queryParams["InputNo"] = CurrentUser.GetCurrentUserName();
        }

        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new GetTaskBillDataSource(AppUtils.ConnectionString, queryParams);
        }
        [NeedSyncProxyAttribute, WebMethod]
        public DataTable GetExigenceType(HashObject hs)
        {
            return OASystemProc.T_OA_EditType(hs);
        }

        [NeedSyncProxyAttribute, WebMethod]
        public DataTable GetPartaker(int Vchcode, int PartakerType)
        {
            return OASystemProc.GetPartaker(Vchcode, PartakerType);
        }

        /// <summary>
        /// 操作权限判断
        /// </summary>
        /// <param name="vchcode"></param>
        /// <returns></returns>
        [NeedSyncProxyAttribute,WebMethod]
        public bool DoJudge(int vchcode)
        {
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                string sql = "";
                // vchcode is an int, so the formatted SQL holds only digits. Returns true when a
                // t_oa_task row with vchtype 501 and that vchcode exists.
                sql = string.Format("if exists ( select * from t_oa_task where vchtype=501 and vchcode = {0}) select 1 else select 0", vchcode);
                return db.ExecuteIntSQL(sql) == 1;
            }
        }
         
    }
    [System.Serializable]
    public class GetTaskBillDataSource : BaseReportPagerSource
    {
        public GetTaskBillDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            // Stores queryParams on the instance; DoQuery reads them from this field when it calls
            // the task-bill procedure.
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            DataTable dt = OASystemProc.P_OA_TaskBill(dbHelper, (HashObject)queryParams);
            // The two columns must exist before the fill pass, because it writes to them by name
            // on every row.
            dt.Columns.Add("partaker");
            dt.Columns.Add("header");
            // Calls the DataTable overload below, which fills partaker and header for every row
            // and returns the same table.
            dt = DoQuery(dt);

            return dt;
        }

        public DataTable DoQuery(DataTable dt)
        {          
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Each result row costs two more GetPartaker calls keyed by its vchcode: type 2
                // fills partaker and type 1 fills header.
                DataTable dy = OASystemProc.GetPartaker(AppUtils.ToInt32(dt.Rows[i]["vchcode"]), 2);
                string partaker = "";
                int a = 0;
                for (int j = 0; j < dy.Rows.Count; j++)
                {
                    // The counter puts a comma before every name except the first. Names A, B, C
                    // give "A,B,C", and no names leave an empty string.
                    if (a!=0)
                    {
                        partaker += ",";
                    }
                    a++;
                    partaker += dy.Rows[j]["fullname"].ToString();
                }
                dt.Rows[i]["partaker"] = partaker;

                DataTable ds = OASystemProc.GetPartaker(AppUtils.ToInt32(dt.Rows[i]["vchcode"]), 1);
                string header = "";
                 a = 0;
                // Same join as above, with a reset to 0 so that header does not start with a comma
                // carried over from the partaker loop.
                for (int j = 0; j < ds.Rows.Count; j++)
                {
                    if (a != 0)
                    {
                        header += ",";
                    }
                    a++;
                    header += ds.Rows[j]["fullname"].ToString();
                }
                dt.Rows[i]["header"] = header;
            }
            return dt;
        }
    }
}
