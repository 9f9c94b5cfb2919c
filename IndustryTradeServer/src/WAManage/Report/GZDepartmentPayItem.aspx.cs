/*
 * Backs the department pay item report. Initialize fills the page header with the department's
 * full name, its head count and the selected year, and GetDataSource fills the grid from
 * P_SC_GetGZDepartItemData. Both read the department from the DTypeId page parameter and the year
 * from SelectIndex2.
 */
using System;
using System.Linq;

using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using CommonServer.Report;
using IndustryTradeServer.SystemInfo;
using System.Data;
using ServerCommonLibrary;

namespace IndustryTradeServer.WAManage.Report
{
    public class GZDepartmentPayItemService : BaseReportService
    {
        public override void Initialize()
        {
            base.Initialize();
            string szDTypeid = PageParams.GetValue<String>("DTypeId");
            Context["DFullName"]  = BaseLocalData.GetDtypeFullName(PageParams.GetValue<String>("DTypeId"));
            // Calls the web method directly, so the head count shown at load matches what the
            // client gets by calling it.
            Context["Dcount"] = GetDepartmentPeopleCount(szDTypeid);
            
            // SelectIndex2 is kept as text here, while GetGridData reads the same key as an Int32
            // for @AccountYear.
            Context["AccountYear"] = PageParams.GetValue<String>("SelectIndex2");

        }

        public override void GetDataSource()
        {
            Context["dataSource"] = GetGridData(PageParams);
        }

        [WebMethod,NeedSyncProxy]
        public String GetDtypeFullName(string typeId)
        {
            return BaseLocalData.GetDtypeFullName(typeId);
        }

        [WebMethod]
        public Int32 GetDepartmentPeopleCount(string szDTypeid)
        {
            // Counts only the employee rows of the department whose sonnum is 0.
            String sql = "select count(typeid) from employee where sonnum = 0 and department = @DTypeID";
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("DTypeID", szDTypeid);
                return dbHelper.ExecuteIntSQL(sql);
            }
        }

        [WebMethod]
        public DataTable GetGridData(IHashObject queryParams)
        {
           //function_no:2090 部门工资项目统计表 存储过程：P_SC_GetGZDepartItemData
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@AccountYear", queryParams.GetValue<Int32>("SelectIndex2"));
                dbHelper.AddParameter("@szDtypeid", queryParams.GetValue<String>("DTypeId"));
                DataTable result = dbHelper.ExecuteProcedure("P_SC_GetGZDepartItemData");
                return result;
            }
        }
    }
}
