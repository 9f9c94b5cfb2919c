/*
 * Serves the employee pay report. Initialize sets report function 1285 and report type "E",
 * switches off double paging, and places the GZDetainZero setting in the page context. The paging
 * source passes the type, department, employee and begin and end dates to
 * P_XIWA_GetEmployePayReport, and keeps a second result set as the summary. Further web methods
 * return a system setting, the salary item list and whether an employee id exists.
 */
using System.Data;
using System.Data.Common;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using CommonServer.Report;



namespace IndustryTradeServer.WAManage.Report
{
    public class GZEmployePayReportService : GatherReportParentService
    {
        #region 障碍方法

        public override void Initialize()
        {
            base.functionno = 1285;
            base.PageParams["Type"] = "E";
            this.UseDoublePage = false;

            base.Initialize();

            base.Context["DetainType"] = GetSysValueCW("GZDetainZero");
        }

        private IHashObject GetGZTotal()
        {
            var tblResult = IndustryTradeServer.WAManage.BusinessManage.GZDbHelp.GetSalaryItemList();

            IHashObject result = new HashObject();

            string YF = "";
            string YK = "";

            for (int i = 0; i < tblResult.Rows.Count; i++)
            {
                DataRow dr = tblResult.Rows[i];
                string t = dr["type"].ToString();
                if (t == "I")
                    YF = YF + "+SalaryItem" + i.ToString();

                if (t == "D")
                    YK = YK + "+SalaryItem" + i.ToString();
            }

            YF = YF.Substring(1);
            YK = YK.Substring(1);
            result["YF"] = YF;
            result["YK"] = YK;
            // Turning "+" into "-" makes every deduction subtract. For example, YF
            // "SalaryItem0+SalaryItem2" and YK "SalaryItem1+SalaryItem3" give SF
            // "SalaryItem0+SalaryItem2-SalaryItem1-SalaryItem3".
            YK = YK.Replace("+", "-");
            result["SF"] = YF + "-" + YK.Replace("-", "-");
            result["HS"] = result.GetValue<string>("SF") + "SalaryItem1";
            return result;
        }
        #endregion

        #region 基类障碍方法
        [WebMethod]
        public override BaseReportPagerSource GetGridData(HashObject queryParams)
        {
            return new GZEmployeePayReportPageDataSource(AppUtils.ConnectionString, queryParams);
        }
        #endregion
        #region 前台方法

        [WebMethod]
        [NeedSyncProxy]
        public string GetSysValueCW(string name)
        {
            return CommonFunc.GetSysValue(name);
        }

        [WebMethod]
        [NeedSyncProxy]
        public DataTable GetSalaryItemList()
        {
            return IndustryTradeServer.WAManage.BusinessManage.GZDbHelp.GetSalaryItemList();
        }
        
        [WebMethod]
        [NeedSyncProxy]
        public bool CheckEmployeeExists(string etypeid)
        {
            string szSQL = "select count(typeid) from dbo.employee where typeid = @ETypeID";
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("ETypeID", etypeid);

                // Returns true when at least one employee row has this typeid.
                return db.ExecuteIntSQL(szSQL) > 0;
            }
        }
        #endregion

        


    }
    [System.Serializable]
    public class GZEmployeePayReportPageDataSource : BaseReportPagerSource
    {
        public GZEmployeePayReportPageDataSource(string value, HashObject queryParams)
            : base(value, queryParams)
        { }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            dbHelper.AddParameter("@Type", queryParams.GetValue<string>("Type"));
            dbHelper.AddParameter("@DTypeID", queryParams.GetValue<string>("DTypeId"));
            
            dbHelper.AddParameter("@ETypeID", queryParams.GetValue<string>("ETypeId"));

            dbHelper.AddParameter("@PeriodBegin", queryParams.GetValue<string>("BeginDate"));
            dbHelper.AddParameter("@PeriodEnd", queryParams.GetValue<string>("EndDate"));


            DataTable[] dts = dbHelper.ExecuteProcedureEx("P_XIWA_GetEmployePayReport");
            // As in the department report, a second result set becomes the summary table and the
            // first set fills the grid.
            if (dts.Length > 1)
                this.doSumTable = dts[1];
            return dts[0];
        }
    }
}
