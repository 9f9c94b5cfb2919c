/*
 * Lists every permission group of one kind, chosen by the cMode letter, and marks the ones the
 * employee given by EtypeID already belongs to. Initialize reads both page parameters, sets a
 * title for the mode and fills the grid from GetData. SetEmployeeToBaseGroup is the web method
 * that sends the mode, the employee and the chosen group ids to a stored procedure. The mode
 * letter must match between the page and the method so that both address the same group tables.
 */
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;
using System.Data;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage
{
    public class BaseRightsGroupEmployeeService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            // Only C, S, K, P, D and A are mapped; any other letter leaves the title empty.
            char cmode = PageParams.GetValue<char>("cMode");
            string title = "";
            switch (cmode)
            {
                case 'C':
                    title = "权限组(客户)";
                    break;
                case 'S':
                    title = "权限组(供应商)";
                    break;
                case 'K':
                    title = "权限组(仓库)";
                    break;
                case 'P':
                    title = "权限组(存货档案)";
                    break;
                case 'D':
                    title = "权限组(部门)";
                    break;
                case 'A':
                    title = "权限组(会计科目)";
                    break;
                default:
                    break;
            }
            Context["Title"] = title;
            // The same letter drives GetData, so the title and the listed groups always describe
            // the same group kind.
            Context["datasource"] = GetData(cmode, PageParams.GetValue<string>("EtypeID"));
        }
        [WebMethod]
        public int SetEmployeeToBaseGroup(char cMode,string etypeid, string selectGroupId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@cMode", cMode);
                dbHelper.AddParameter("@EtypeID", etypeid);
                dbHelper.AddParameter("@GroupId", selectGroupId);
                // The result is the procedure's return value, not a row count; its meaning is
                // defined by the procedure.
                return dbHelper.ExecuteReturnValueProcedure("P_SetEBeyondBaseRightGroup");
            }
        }

        /// <summary>
        /// Maps the mode to a group table, its key column and the per-employee link table. For A
        /// the key column is GroupId; for the other letters it shares the table name. For example,
        /// K gives KrightGroup, KrightGroup and T_EtypeID_KrightGroup.
        /// </summary>
        private DataTable GetData(char cMode,string etypeid)
        {
            string tableName = "";
            string tableFieldName = "";
            string detailTableName = "";
            switch (cMode)
            {
                case 'C':
                    tableName = "CrightGroup";
                    tableFieldName = "CrightGroup";
                    detailTableName = "T_EtypeID_CrightGroup";
                    break;
                case 'S':
                    tableName = "SrightGroup";
                    tableFieldName = "SrightGroup";
                    detailTableName = "T_EtypeID_SrightGroup";
                    break;
                case 'K':
                    tableName = "KrightGroup";
                    tableFieldName = "KrightGroup";
                    detailTableName = "T_EtypeID_KrightGroup";
                    break;
                case 'P':
                    tableName = "PrightGroup";
                    tableFieldName = "PrightGroup";
                    detailTableName = "T_EtypeID_PrightGroup";
                    break;
                case 'D':
                    tableName = "DrightGroup";
                    tableFieldName = "DrightGroup";
                    detailTableName = "T_EtypeID_DrightGroup";
                    break;
                case 'A':
                    tableName = "ARightGroup";
                    tableFieldName = "GroupId";
                    detailTableName = "T_EtypeID_ARightGroup";
                    break;
                default:
                    break;
            }
            // Left-joins all groups to this employee's link rows: Selected is 1 where a link row
            // exists, otherwise 0. The group whose key is 1 is always left out. Table and column
            // names are spliced in from the switch values, while the employee id stays a
            // parameter.
            string sql = "SELECT " + tableName + "." + tableFieldName + " AS ID," + "RightName" +
                         "," +
                         "CASE WHEN t1." + tableFieldName +
                         " IS NULL THEN 0 ELSE 1 " +
                         " END AS Selected" +
                         " FROM  " + tableName +
                         "  LEFT JOIN " +
                         "(SELECT * FROM " + detailTableName + " WHERE EtypeID = @EtypeID) t1" +
                         " ON " + tableName + "." + tableFieldName + " = t1." + tableFieldName +" Where "+ tableName + "." + tableFieldName + " <> 1";
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Binds the filter inside the derived table t1, so the join only sees this
                // employee's rows.
                dbHelper.AddParameter("@EtypeID", etypeid);
                return dbHelper.ExecuteSQL(sql);
            }
        }
    }
}
