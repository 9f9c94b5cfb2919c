/*
 * Manages the IndustryTradeSystem database on the SQL Server named by the CarpaDbConn connection
 * string; that database links account names, their databases and their login users.
 * CreateSystemAccount restores it from a backup file when it is missing. Most other methods open a
 * helper through CreateSysAccDbHelper, which points the connection at that database, while
 * HasSystemAccount and NeedUpdateSysAccount use the connection string unchanged. Each method
 * creates and disposes its own DbHelper, adds parameters, then runs a query or stored procedures.
 * UpdateAccount applies a patch script split at GO lines.
 */
using System;
using System.Collections;
using System.Linq;
using System.Text;
using Galbenia.Web.Script;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;

namespace ServerCommonLibrary.Common
{
    /// <summary>
    /// 账户相关的，以后所有账户相关的方法都写在这里。不要和业务放在一起。
    /// </summary>
    public static class SystemAccCommon
    {
        #region 私有变量

        /// <summary>
        /// Command timeout in seconds, applied while a patch script runs.
        /// </summary>
        private const int requestTimeOut = 300;

        #endregion

        #region 公开的方法

        /// <summary>
        /// 建立业通体系账户
        /// </summary>
        public static int CreateSystemAccount()
        {
            // Returns 1 when the database already exists or the restore succeeds, and -1 when the
            // existence check or the restore throws. The instance-name query and the folder
            // creation sit outside both try blocks, so errors there reach the caller.
            using (DbHelper dbHelper = new DbHelper(ConfigurationManager.ConnectionStrings["CarpaDbConn"].ToString()))
            {
                string commandText = "";
                // The backup is read from a file named IndustryTradeSystem in Server\Data. The
                // data and log files go into Server\Data or an instance subfolder.
                string sysAccBaseBackDir = CommonFunc.GetSystemDirectory() + @"Server\Data\IndustryTradeSystem";
                string dataSourceFilePath = CommonFunc.GetSystemDirectory() + @"Server\Data\";

                commandText = @"if exists(select 1 from sysdatabases where name = @DbName)
                            Select 1
                        Else
                            Select 0";
                try
                {
                    dbHelper.AddParameter("@DbName", "IndustryTradeSystem");
                    if (dbHelper.ExecuteIntSQL(commandText) == 1)
                        return 1;
                }
                catch
                {
                    return -1;
                }

                //当有多个Sqlserver实例的时候，系统数据库会有相应的实例名的目录
                string InstanceName = "";
                // SERVERPROPERTY('InstanceName') is NULL on a default instance, and IsNull turns
                // that into ''. A named instance such as SQL2 sends the files to
                // Server\Data\SQL2\, and a name containing a backslash is not used as a folder.
                commandText = @"Select IsNull(SERVERPROPERTY('InstanceName'), '') as InstanceName";
                DataTable dt;
                dt = dbHelper.ExecuteSQL(commandText);
                if (dt.Rows.Count > 0)
                    InstanceName = dt.Rows[0][0].ToString().Trim();
                if (!string.IsNullOrEmpty(InstanceName) && !InstanceName.Contains(@"\"))
                    dataSourceFilePath = dataSourceFilePath + InstanceName + @"\";
                if (!Directory.Exists(dataSourceFilePath))
                    Directory.CreateDirectory(dataSourceFilePath);

                // MOVE places the backup's logical files, IndustryTradeSystem and
                // IndustryTradeSystem_Log, in the chosen folder rather than in the paths recorded
                // in the backup.
                commandText = @"restore database [IndustryTradeSystem] from disk='{0}' with move 'IndustryTradeSystem' to '{1}IndustryTradeSystem.mdf',move 'IndustryTradeSystem_Log' to '{1}IndustryTradeSystem.ldf'";
                commandText = string.Format(commandText, sysAccBaseBackDir, dataSourceFilePath);
                try
                {
                    dbHelper.ExecuteNonQuerySQL(commandText);
                    return 1;
                }
                catch
                {
                    return -1;
                }
            }
        }

        /// <summary>
        /// 这里要新建立一个，因为和其他地方的数据库的连接不一样
        /// </summary>
        /// <returns></returns>
        private static DbHelper CreateSysAccDbHelper()
        {
            // Switches the catalog by exact text replacement. A connection string that lacks
            // exactly "Initial Catalog=Master;", with the same case and the semicolon, is used
            // unchanged.
            string DbConnectionString = ConfigurationManager.ConnectionStrings["CarpaDbConn"].ToString().Replace(@"Initial Catalog=Master;", "Initial Catalog=IndustryTradeSystem;");
            return new DbHelper(DbConnectionString, true);
        }

        /// <summary>
        /// 清空系统账户的数据
        /// </summary>
        public static void ClearSysAccAndUser()
        {
            using (DbHelper dbHelper = CreateSysAccDbHelper())
            {
                // Both tables are emptied in one batch. TRUNCATE also resets identity values, so
                // ids start again from their seed.
                string commandText = @"Truncate Table Account 
                               Truncate Table LoginUser";
                dbHelper.ExecuteNonQuerySQL(commandText);
            }
        }

        /// <summary>
        /// 根据用户的账户密码，返回这个用户可以访问的账户
        /// </summary>
        public static DataTable LoadAccountByUser(string UserName, string PassWord)
        {
            using (DbHelper dbHelper = CreateSysAccDbHelper())
            {
                try
                {
                    // A user matches by code or by full name. PWDCOMPARE checks the password
                    // against the stored hash, and a NULL stored password is compared as the hash
                    // of '', so an empty password matches it. ISNULL turns a NULL result into a
                    // mismatch. Hidden accounts and accounts tied to another app name are left
                    // out. Grouping removes duplicate accounts when several LoginUser rows match,
                    // and higher versions sort first.
                    string commandText = @"Select a.AccountName, a.DbName
                                From IndustryTradeSystem.dbo.Account a
                                    Inner Join IndustryTradeSystem.dbo.LoginUser b On a.Id = b.AccountId
                                Where a.HideAccount = 0 and
                                    (IsNull(a.AppName, '') = '' or a.AppName = @AppName) and
                                    (b.UserCode = @User or b.FullName = @User) and
                                    ISNULL(PWDCOMPARE(@Password, ISNULL(b.Password, PWDENCRYPT(''))), 0) = 1
                                Group By a.AccountName, a.DbName, a.Version
                                Order By a.Version Desc, a.AccountName";
                    dbHelper.AddParameter("@AppName", CommonFunc.URL);
                    dbHelper.AddParameter("@User", UserName);
                    dbHelper.AddParameter("@Password", PassWord);
                    return dbHelper.ExecuteSQL(commandText);
                }
                catch
                {
                    // Any failure returns an empty table, so a caller cannot tell an error from a
                    // user with no accounts.
                    return new DataTable();
                }
            }
        }

        /// <summary>
        /// 根据账套数据库的名称,返回账套中文简称
        /// </summary>
        public static string GetAccountNameFromDbName(string dbName)
        {
            using (DbHelper dbHelper = CreateSysAccDbHelper())
            {
                // When no row matches, the query returns @DbName itself, and the code also falls
                // back to dbName when the stored name is NULL or empty, so an unknown "X" returns
                // "X".
                string commandText = @"if exists(Select 1 From Account Where DBName = @DbName)
                                    Select AccountName From Account Where DBName = @DbName
                                Else
                                    Select @DbName as AccountName";
                dbHelper.AddParameter("@DbName", dbName);
                DataRow dr = CommonFunc.ExecuteFirstRowSQL(dbHelper, commandText);
                string accountName = dr["accountname"].ToString();
                accountName = string.IsNullOrEmpty(accountName) ? dbName : accountName;
                return accountName;
            }
        }

        /// <summary>
        /// 根据账套中文简称得到账套编号
        /// </summary>
        public static int GetZtNoFromAccountName(string accountName)
        {
            using (DbHelper dbHelper = CreateSysAccDbHelper())
            {
                // Returns 0 for an unknown name, because the Else branch selects 0 as ID.
                string commandText = @"if exists(Select 1 From Account Where AccountName = @AccountName)
                                    Select [ID] From Account Where AccountName = @AccountName
                                Else
                                    Select 0 as [ID]";
                dbHelper.AddParameter("@AccountName", accountName);
                DataRow dr = CommonFunc.ExecuteFirstRowSQL(dbHelper, commandText);
                return Convert.ToInt32(dr["id"]);
            }
        }

        /// <summary>
        /// 根据账套数据库的名称得到账套编号
        /// </summary>
        public static int GetZtNoFromDbName(string dbName)
        {
            using (DbHelper dbHelper = CreateSysAccDbHelper())
            {
                // Same lookup keyed by database name; returns 0 when nothing matches.
                string commandText = @"if exists(Select 1 From Account Where DBName = @DbName)
                                    Select [ID] From Account Where DBName = @DbName
                                Else
                                    Select 0 as [ID]";
                dbHelper.AddParameter("@DbName", dbName);
                DataRow dr = CommonFunc.ExecuteFirstRowSQL(dbHelper, commandText);
                return Convert.ToInt32(dr["id"]);
            }
        }

        /// <summary>
        /// 根据账套中文简称得到账套数据库的名称
        /// </summary>
        public static string GetDbNameFromAccountName(string accountName)
        {
            using (DbHelper dbHelper = CreateSysAccDbHelper())
            {
                // Falls back to the account name itself when no row matches or the stored DBName
                // is NULL or empty.
                string commandText = @"if exists(Select 1 From Account Where AccountName = @AccountName)
                                    Select DBName From Account Where AccountName = @AccountName
                                Else
                                    Select @AccountName as DBName";
                dbHelper.AddParameter("@AccountName", accountName);
                DataRow dr = CommonFunc.ExecuteFirstRowSQL(dbHelper, commandText);
                string dbName = dr["dbname"].ToString();
                dbName = string.IsNullOrEmpty(dbName) ? accountName : dbName;
                return dbName;
            }
        }

        /// <summary>
        /// 判断有没有系统账户数据库
        /// </summary>
        public static bool HasSystemAccount()
        {
            string DbConnectionString = ConfigurationManager.ConnectionStrings["CarpaDbConn"].ToString();
            using (DbHelper dbHelper = new DbHelper(DbConnectionString, true))
            {
                // Runs on the unchanged connection, and DB_ID returns NULL when the database is
                // absent.
                string commandText = "if DB_ID('IndustryTradeSystem') IS NOT NULL Select 1 Else Select 0";
                return dbHelper.ExecuteIntSQL(commandText) == 1;
            }
        }

        /// <summary>
        /// 得到正式账套的数量
        /// </summary>
        public static int FormallyAccountCount()
        {
            using (DbHelper dbHelper = CreateSysAccDbHelper())
            {
                // Counts accounts with IsFormally = 1 that belong to no app or to the app in
                // CommonFunc.URL, the same visibility rule that LoadAccountByUser uses.
                string commandText = @"Select Count(*) From Account Where IsFormally = 1 and (IsNull(AppName, '') = '' or AppName = @AppName)";
                dbHelper.AddParameter("@AppName", CommonFunc.URL);
                return dbHelper.ExecuteIntSQL(commandText);
            }
        }

        /// <summary>
        /// 判断是否是正式账套
        /// </summary>
        public static int SysAccountFormally(string ADbName)
        {
            using (DbHelper dbHelper = CreateSysAccDbHelper())
            {
                string commandText = @"Select IsFormally From Account Where DbName = @DbName";
                dbHelper.AddParameter("@DbName", ADbName);
                DataRow dr = CommonFunc.ExecuteFirstRowSQL(dbHelper, commandText);
                // Returns 0 when no account has this database name.
                return dr == null ? 0 : AppUtils.ToInt32(dr["isformally"]);
            }
        }

        /// <summary>
        /// 是系统账户获取最大账套版本在不在
        /// </summary>
        public static bool NeedUpdateSysAccount()
        {
            string DbConnectionString = ConfigurationManager.ConnectionStrings["CarpaDbConn"].ToString();
            using (DbHelper dbHelper = new DbHelper(DbConnectionString, true))
            {
                // Returns true unless SysConfig holds a VersionNodetail row whose SubValue is at
                // least the given threshold, so a missing row also counts as needing an update.
                // The three-part table name lets this query run on the unchanged connection.
                string commandText = @"if not exists(Select 1 From IndustryTradeSystem..SysConfig Where SubName = 'VersionNodetail' and SubValue >= @VersionNodetail)
                                  Select 1
                                Else
                                  Select 0";
                dbHelper.AddParameter("@VersionNodetail", "20181115");
                return dbHelper.ExecuteIntSQL(commandText) == 1;
            }
        }

        /// <summary>
        /// 获取所有的账套
        /// </summary>
        public static DataTable GetDataBaseList()
        {
            using (DbHelper dbHelper = CreateSysAccDbHelper())
            {
                // Lists every other database on the server, leaving out the four system databases
                // and IndustryTradeSystem, in dbid order.
                string commandText = @"Select [Name] From master..sysdatabases Where [Name] not in ('master', 'tempdb', 'model', 'msdb', 'IndustryTradeSystem') Order BY dbid";
                return dbHelper.ExecuteSQL(commandText);
            }
        }

        /// <summary>
        /// 表：[IndustryTradeSystem]..[LoginUser]重记录系统账户的账套；[IndustryTradeSystem]..[Account]中记录系统账户的账户 。
        /// </summary>
        public static void UpdateSysAccUser()
        {
            using (DbHelper dbHelper = CreateSysAccDbHelper())
            {
                // Passes no parameters; the stored procedure does all the work.
                dbHelper.ExecuteNonQueryProcedure("P_GBL_ReLoadAccountUser"); //调系统存储过程
            }
        }

        /// <summary>
        /// 删除一个账套信息
        /// </summary>
        public static void DeleteOneSysAccount(string AccountName)
        {
            using (DbHelper dbHelper = CreateSysAccDbHelper())
            {
                // LoginUser rows are deleted first because they are found through Account by id;
                // if the two statements were swapped, the users of that account would be left
                // behind.
                string commandText = @"Delete From LoginUser Where exists(Select 1 From Account Where Id = LoginUser.AccountId and AccountName = @AccountName)
                               Delete From Account Where AccountName = @AccountName";
                dbHelper.AddParameter("@AccountName", AccountName);
                dbHelper.ExecuteNonQuerySQL(commandText);
            }
        }

        /// <summary>
        /// 根据账套名称更新账户用户表
        /// </summary>
        public static void LoadOneSysAccUser(string AccountName)
        {
            using (DbHelper dbHelper = CreateSysAccDbHelper())
            {
                dbHelper.AddParameter("@AccountName", AccountName);
                dbHelper.ExecuteNonQueryProcedure("P_GBL_LoadOneAccountUser"); //调系统存储过程
            }
        }

        /// <summary>
        /// 根据账套名称更新账套账户表
        /// </summary>
        public static void UpdateOneSysAccUser(string AccountName)
        {
            // Every exception is swallowed, so the caller never learns of a failure. If the first
            // procedure throws, the second one is skipped.
            try
            {
                using (DbHelper dbHelper = CreateSysAccDbHelper())
                {
                    dbHelper.AddParameter("@AccountName", AccountName);
                    dbHelper.ExecuteNonQueryProcedure("P_Gbl_UpdateSysAccountVersion");//调系统存储过程
                    // Parameters build up on the helper's command, so they are cleared between the
                    // two procedures; without this the second call would carry a duplicate
                    // @AccountName.
                    dbHelper.Command.Parameters.Clear();
                    dbHelper.AddParameter("@AccountName", AccountName);
                    dbHelper.AddParameter("@AppName", CommonFunc.URL);
                    dbHelper.ExecuteNonQueryProcedure("P_Gbl_UpdateSysAccountUser");//调系统存储过程
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 更新账套版本
        /// </summary>
        public static string UpdateAccount()
        {
            using (DbHelper dbHelper = CreateSysAccDbHelper())
            {
                // Returns an empty string on success and otherwise the message from LoadSqlScript.
                string filePath = CommonFunc.GetSystemDirectory() + @"Server\Data\{0}.sql";
                filePath = string.Format(filePath, "SysAccountPatch");
                return LoadSqlScript(dbHelper, filePath);
            }
        }

        #endregion
        #region 临时的私有方法

        /// <summary>
        /// Splits the script into batches at lines that read GO, trimmed and in any case, and runs
        /// each batch as soon as its GO is read. Lines are trimmed and blank ones dropped. Text
        /// after the last GO never runs, so "A, GO, B" runs only A. Returns an empty string on
        /// success, a message when the file is missing or no batch ran, and the exception message
        /// on the first failure, after earlier batches have already run.
        /// </summary>
        private static string LoadSqlScript(DbHelper dbHelper, string filePath)
        {
            string strResult = "";
            try
            {
                if (!File.Exists(filePath))
                {
                    strResult = "要执行的SQL脚本不存在。";
                    return strResult;
                }
                // GetEncoding(0) gives the system's default encoding, so the script must be saved
                // in that encoding for non-ASCII text to read correctly.
                StreamReader sr = new StreamReader(filePath, Encoding.GetEncoding(0));
                ArrayList xArray = new ArrayList();
                string thisCommandText = "";
                string strReadLine = "";
                dbHelper.CommandTimeout = requestTimeOut; //运行SQL脚本，超时300秒
                while (sr.Peek() > -1)
                {
                    strReadLine = sr.ReadLine().Trim();
                    if (strReadLine == "")
                    {
                        //空串继续ReadLine()；
                        continue;
                    }
                    // A GO line with extra text after it, such as a comment, is not a separator
                    // and becomes part of the batch.
                    if (strReadLine.Trim().ToUpper() != "GO")
                    {
                        thisCommandText += strReadLine;
                        thisCommandText += "\r\n";
                    }
                    else
                    {
                        // Consecutive GO lines produce no empty batch.
                        if (thisCommandText.Trim() == "")
                        {
                            continue;
                        }
                        else
                        {
                            ExecSql(thisCommandText, dbHelper, sr);
                            xArray.Add(thisCommandText);
                            thisCommandText = "";
                        }
                    }
                }
                sr.Close();
                if (xArray.Count == 0)
                    strResult = "所选SQL文件有错误，请检查。";
            }
            catch (Exception fileE)
            {
                return fileE.Message;
            }
            return strResult;
        }

        /// <summary>
        /// Closes the reader before rethrowing so the file is released, and keeps only the
        /// SqlException's message, which the catch in LoadSqlScript returns. Other exception types
        /// pass through without closing the reader here.
        /// </summary>
        private static void ExecSql(string commandText, DbHelper dbHelper, StreamReader sr)
        {
            try
            {
                dbHelper.ExecuteNonQuerySQL(commandText);
            }
            catch (SqlException Ex)
            {
                sr.Close();
                throw new Exception(Ex.Message);
            }
        }

        #endregion
    }
}
