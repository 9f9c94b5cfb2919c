/*
 * Lets the page choose which account database the OA setting points to, using the CarpaDbConn
 * connection. GetCurrentOAAccount and GetDataBaseList fill Context on load. SetOAAccount first
 * checks the supplied user and password against those in the connection string. Only then does it
 * create or update the single-column GraspcwZt_OA table with the chosen name.
 */
using System;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using System.Data;
using System.Configuration;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.SystemInfo
{
    public class SetOAService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            // An empty string means there is no OA table, or the stored name matches no DBName in
            // GraspCWZT.
            Context["Account"] = this.GetCurrentOAAccount();
            Context["AccountList"] = this.GetDataBaseList();
        }

        /// <summary>
        /// 获取当前设置的OA帐套
        /// </summary>
        /// <returns></returns>
        public string GetCurrentOAAccount()
        {

            string connstring = ConfigurationManager.ConnectionStrings["CarpaDbConn"].ToString();
            using (DbHelper dbHelper = new DbHelper(connstring, true))
            {

                // With no OA table, the batch returns '' at once. Otherwise it joins on OAName =
                // DBName, and ISNULL turns a missing match into ''.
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
                return dbHelper.ExecuteScalerSQL(sql).ToString();
            }
        }
        /// <summary>
        /// 获取数据库列表
        /// </summary>
        /// <returns></returns>
        public DataTable GetDataBaseList()
        {

            string connstring = ConfigurationManager.ConnectionStrings["CarpaDbConn"].ToString();
            using (DbHelper dbHelper = new DbHelper(connstring, true))
            {
                // Lists the order, database name and full name of each account in GraspCWZT.
                string sql = "Select [order], DBName, fullname From GraspCWZT ";

                DataTable dt = dbHelper.ExecuteSQL(sql);
                return dt;
            }
        }
        /// <summary>
        /// 设置OA帐套
        /// </summary>
        /// <param name="dbName"></param>
        /// <param name="userid"></param>
        /// <param name="pwd"></param>
        /// <returns></returns>
        [WebMethod]
        public void SetOAAccount(string dbName,string userid,string pwd)
        {

            string connstring = ConfigurationManager.ConnectionStrings["CarpaDbConn"].ToString();
            // Runs before any SQL, so a credential mismatch stops the change before the database
            // is touched.
            CheckLoginOn(connstring, userid, pwd);
            using (DbHelper dbHelper = new DbHelper(connstring, true))
            {
                // RAISERROR at severity 16 fails the call when the name is not in sysdatabases. On
                // first use the table is created with one inserted row, and later calls update
                // every row to the new name.
                string sql = @"--判断当前所选帐套是否存在
                                IF Not EXISTS(SELECT 1 FROM master.dbo.sysdatabases WHERE name=@OAName)
                                BEGIN
                                    RAISERROR('启用失败，所选帐套不存在。',16,1)
                                    RETURN
                                END
                                --判断是否存在GraspcwZt_OA表 没有则创建
                                IF NOT EXISTS(SELECT 1 FROM sysobjects WHERE id = object_id('GraspcwZt_OA') AND type = 'U')
                                begin
                                    CREATE TABLE GraspcwZt_OA
                                    (
	                                    oaname   VARCHAR(50) NULL
                                    )
                                    Insert Into GraspcwZt_OA(oaname) Values(@OAName)
                                    Return
                                end
                                Update GraspcwZt_OA Set oaname=@OAName
                               ";
                dbHelper.AddParameter("@OAName", dbName);
                dbHelper.ExecuteNonQuerySQL(sql);
            }


        }
        public void CheckLoginOn(string connstr, string userid, string pwd)
        {
            string accUid = "";
            string accPwd = "";
            // The pattern needs User ID immediately followed by Password, each ending with a
            // semicolon. For example, "User ID=sa;Password=x;" gives sa and x.
            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"User ID=([^;]+);Password=([^;]*);"
                );
            // On no match, both expected values keep their initial values, and the comparison
            // below uses those.
            if (reg.IsMatch(connstr))
            {
                accUid=reg.Match(connstr).Groups[1].Value;
                accPwd=reg.Match(connstr).Groups[2].Value;
            }
            // The user id is compared ignoring case, and the password exactly. A mismatch in
            // either passes the message to CheckError.
            CommonFunc.CheckError(!string.Equals(accUid, userid, StringComparison.OrdinalIgnoreCase) || !string.Equals(accPwd, pwd, StringComparison.Ordinal), "数据库登录失败，用户名或密码错误。");

        }
    }

}
