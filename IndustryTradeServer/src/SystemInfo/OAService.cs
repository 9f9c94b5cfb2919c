/*
 * Exposes account-set data to an OA system through an ASMX web service. The list of account sets
 * and the configured OA account name come from the master connection "CarpaDbConn". User lists,
 * login checks and user details use a per-account connection built by GetAccountConnectionString.
 * Most methods catch every exception and return an empty, named table or an empty string instead
 * of an error.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Web.Services;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.SystemInfo
{
    /// <summary>
    /// 提供OA调用的WebService服务
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [ToolboxItem(false)]
    public class OAService : System.Web.Services.WebService
    {
        /// <summary>
        /// OA获取此务所里中的所有账套的信息。 
        /// </summary>
        /// <returns>账套信装DataTable表，返回的数据包括：[order]帐套顺序、DBName,帐套名称、 fullname,帐套描述</returns>
        [WebMethod]
        public DataTable GetDataBaseList()
        {
            // The table is created before the try so that a failure still returns an empty table
            // named DBList.
            DataTable dt = new DataTable();
            try
            {
                string connectionString = System.Configuration.ConfigurationManager.ConnectionStrings["CarpaDbConn"].ToString();
                using (DbHelper db = new DbHelper(connectionString, true))
                {
                    string sql = @"Select [order], DBName, fullname From GraspCWZT ";
                    dt = db.ExecuteSQL(sql);
                }
            }
            catch (Exception)
            {

            }
            // A DataTable needs a TableName before it can be serialized into a web service
            // response.
            dt.TableName = "DBList";
            return dt;
        }


        /// <summary>
        /// OA获取网上报税设置的账套名称
        /// </summary>
        /// <returns>OA中用户账套名称,若没有设置则返回空的字值</returns>
        [WebMethod]
        public string GetOAAccout()
        {
            try
            {
                string connectionString = System.Configuration.ConfigurationManager.ConnectionStrings["CarpaDbConn"].ToString();
                using (DbHelper db = new DbHelper(connectionString, true))
                {
                    // The script returns '' when the GraspCWZT_OA table does not exist. Otherwise
                    // it returns the OAName only when that name matches an existing DBName in
                    // GraspCWZT, and '' when there is no match.
                    string sql = @"--判断是否存在OA设置表
                           IF NOT EXISTS ( SELECT 1 FROM    dbo.sysobjects
                                WHERE   id = OBJECT_ID(N'[dbo].GraspCWZT_OA')
                                    AND OBJECTPROPERTY(id, N'IsUserTable') = 1 )
                           begin
                                select '' 
                                return 
                           end
                           --判断设置的OA帐套是否存在
                           SELECT ISNULL( (SELECT IsNull(OAName,'') FROM GraspCWZT_OA,GraspCWZT WHERE OAName = DBName),'')";
                    return db.ExecuteScalerSQL(sql).ToString();
                }
            }
            catch (Exception)
            {

            }
            // Reached only when the query throws, so any failure looks to the caller like "not
            // set".
            return "";
        }

        /// <summary>
        /// 获每帐套下的用户列表
        /// </summary>
        /// <param name="dBName">账套名称</param>
        /// <returns>账套下用户列表：[etypeid] 员工类别编码，[fullname] 员工名称，[password] 密码,[comment] 备注</returns>
        [WebMethod]
        public DataTable GetUserList(string dBName)
        {
            // This call sits outside the try, so a missing "CarpaDbConn" entry reaches the caller
            // as an exception rather than an empty table.
            string connectionString = GetAccountConnectionString(dBName);
            DataTable dt = new DataTable();
            try
            {
                dt = SystemInfoProc.P_Gbl_GetLogOnUser(connectionString);
                if (dt.Rows.Count > 0)
                {
                    // Making etypeid the primary key lets Rows.Find look up the user "00000" so it
                    // can be removed from the list.
                    dt.PrimaryKey = new DataColumn[] { dt.Columns["etypeid"] };
                    DataRow dr = dt.Rows.Find("00000");
                    if (dr != null)
                        dt.Rows.Remove(dr);
                }
            }
            catch (Exception)
            {

            }
            dt.TableName = "UserList";
            return dt;
        }

        /// <summary>
        /// 用户登入系统后获取登入员工的详细资料。
        /// </summary>
        /// <param name="accountName">账套名称</param>
        /// <param name="eTypeId">用户名</param>
        /// <param name="passWord">密码</param>
        /// <returns>登入员工的详细资料:etypeid 员工类别编码 ; fullname 员工名称；department 部门符称；tel 电话；address 地址；birthday 生日；sex 性别。</returns>
        [WebMethod]
        public DataTable LogIn(string accountName, string eTypeId, string passWord)
        {
            DataTable dt = new DataTable();
            try
            {
                string connectionString = GetAccountConnectionString(accountName);
                using (DbHelper db = new DbHelper(connectionString, true))
                {
                    db.AddParameter("@typeid", eTypeId);
                    // This first query checks that the id exists in both employee and
                    // t_gbl_loginuser. Its column values are not read afterwards.
                    DataRow dr = CommonFunc.ExecuteFirstRowSQL(db, @"select b.password,b.ismanager,a.typeid, case when a.typeid='00000' then a.Comment 
                          else a.fullname end as fullname from employee a, t_gbl_loginuser b
                          where a.typeid=b.etypeid and a.typeid=@typeid");
                    // The exception this raises is caught by the handler below, so an unknown user
                    // gets an empty UserInfo table, not the message.
                    CommonFunc.CheckError(dr == null, "找不到用户。");

                    // The details query runs only when the password check passes, so a wrong
                    // password also returns an empty table.
                    if (this.CheckPasswordIsRight(eTypeId, passWord, connectionString))
                    {
                        string sqlTransText = @"select e.typeid,e.fullname,d.fullname as department,e.tel,e.address,
                                        e.birthday,e.sex,b.isManager from employee e left join department d on e.department = d.typeid
                                        ,t_gbl_LoginUser b
                                        where e.typeid = @typeid and e.typeid = b.etypeid";
                        db.AddParameter("@typeid", eTypeId);

                        dt = db.ExecuteSQL(sqlTransText);
                    }
                }
            }
            catch (Exception)
            {

            }
            dt.TableName = "UserInfo";
            return dt;
        }

        /// <summary>
        /// 检查密码是否正确（OA集成调用）
        /// </summary>
        /// <param name="userId">用户名</param>
        /// <param name="userPass">密码</param>
        /// <param name="connectStr">数据库连接</param>
        /// <returns>true 成功  |  false 失败</returns>
        public bool CheckPasswordIsRight(string userId, string userPass, string connectStr)
        {
            // Only a procedure result of exactly 1 counts as a correct password; any other value
            // gives false.
            return SystemInfoProc.P_Gbl_CheckPassword(new object[]{userId, userPass}, connectStr) == 1;
        }

        /// <summary>
        /// If the master string does not contain the exact, case-sensitive text "Initial
        /// Catalog=Master;", it is returned unchanged and dbName is ignored. Otherwise only the
        /// catalog is replaced. For example, "Data Source=s;Initial Catalog=Master;User ID=u" with
        /// dbName "acc1" becomes "Data Source=s;Initial Catalog=acc1;User ID=u".
        /// </summary>
        private static string GetAccountConnectionString(string dbName)
        {
            string masterConnection = System.Configuration.ConfigurationManager.ConnectionStrings["CarpaDbConn"].ToString();
            if (masterConnection.IndexOf("Initial Catalog=Master;", StringComparison.Ordinal) < 0)
                return masterConnection;
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(masterConnection);
            builder.InitialCatalog = dbName;
            return builder.ConnectionString;
        }
    }
}
