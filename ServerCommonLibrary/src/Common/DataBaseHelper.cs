/*
 * Administers SQL Server databases for accounts. It backs them up and restores them with
 * BACKUP/RESTORE statements, creates a new account by restoring a template backup, runs upgrade
 * scripts split on GO lines, and asks a remote web service for a backup. Backup, restore and
 * account creation each open their own DbHelper on the CarpaDbConn connection string from
 * configuration. The script and upgrade methods use instead the connection string given to the
 * constructor. Names and paths are spliced into SQL text through QuoteName and QuoteString, and
 * backup file names are first checked with IsInBackupFolder. UpdateStoreProc runs
 * UpdateGradeSystemInfo before its main script and stops at the first non-empty error message.
 */
using System;
using System.Data;
using Galbenia.Web.Script;
using System.IO;
using System.Configuration;
using System.Collections;
using System.Data.SqlClient;
using System.Text;
using ServerCommonLibrary.Proc;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace ServerCommonLibrary.Common
{
    public class DataBaseHelper
    {
        /// <summary>
        /// 长时间操作请求超时的设置时间
        /// </summary>
        private const int requestTimeOut = 300;
        /// <summary>
        /// Connection string for the script and upgrade methods only; backup, restore and CreateZT
        /// read CarpaDbConn from configuration instead.
        /// </summary>
        private string connectStr = "";
        public DataBaseHelper(string connectstr)
        {
            connectStr = connectstr;
        }

        /// <summary>
        /// 转义SQL标识符中的右方括号
        /// </summary>
        private static string QuoteName(string name)
        {
            // Doubling ] lets a name sit inside [ ] in SQL text, so a]b becomes [a]]b]. Null is
            // returned unchanged.
            return name == null ? name : name.Replace("]", "]]");
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string QuoteString(string value)
        {
            // Doubling ' keeps a value inside a '...' literal, so O'Neil becomes 'O''Neil'. Null
            // is returned unchanged.
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// 判断文件路径是否位于备份文件夹之内
        /// </summary>
        private static bool IsInBackupFolder(string basePath, string fullPath)
        {
            // The allowed folder is built from basePath and the target is resolved in full, so a
            // file name containing .. segments cannot pass the prefix test once it resolves
            // outside that folder.
            string sep = Path.DirectorySeparatorChar.ToString();
            // An empty or null base path falls back to the current directory, and GetFullPath
            // resolves relative parts.
            string baseDir = Path.GetFullPath(string.IsNullOrEmpty(basePath) ? "." + sep : basePath);
            // Without a trailing separator, the last segment is treated as a file name and
            // dropped. For example, D:\Bak\acc becomes D:\Bak\, so the allowed folder is then the
            // parent.
            if (!baseDir.EndsWith(sep))
                baseDir = Path.GetDirectoryName(baseDir) + sep;
            string target = Path.GetFullPath(fullPath);
            // The prefix test ignores case. For example, base D:\Bak\ with file ..\x.bak resolves
            // to D:\x.bak, which fails the test.
            return target.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
        }

        #region 数据库自动备份

        /// <summary>
        /// 设置数据库的自动备份
        /// </summary>
        /// <param name="use">是否启用</param>
        /// <param name="interval">时间间隔</param>
        /// <param name="startTime">开始时间</param>
        public void SetAutoBackup(bool use, int interval, string startTime)
        {
            string proc;
            // A is sent to the database task procedure when enabling and D when disabling. The
            // interval and start time go along in both cases, together with the long request
            // timeout.
            if (use)
            {
                proc = "A";
            }
            else
            {
                proc = "D";
            }
            SystemInfoProc.P_Gbl_UpdateDBTask(proc, "", interval, startTime, requestTimeOut);

            // The system values are written only after the task call returns, so if that call
            // throws, the stored settings are not changed. Disabling only sets UseAutoBackup to 0
            // and keeps the old interval and time.
            if (use)
            {
                CommonFunc.SetSysValue("UseAutoBackup", "1");
                CommonFunc.SetSysValue("AutoBackupDate", interval.ToString());
                CommonFunc.SetSysValue("BackupTime", startTime);
            }
            else
            {
                CommonFunc.SetSysValue("UseAutoBackup", "0");
            }
        }

        #endregion

        #region 备份恢复数据库

        /// <summary>
        /// 备份数据库
        /// </summary>
        /// <param name="accountName">当前操作的数据库名称</param>
        /// <param name="fileName">备份文件于backup文件夹下的路径</param>
        /// <returns></returns>
        public int BackupDataBase(string accountName, string fileName)
        {
            // The using block disposes the connection on every return, including the -1 paths.
            using (DbHelper dbHelper = new DbHelper(ConfigurationManager.ConnectionStrings["CarpaDbConn"].ToString()))
            {
                try
                {
                    //获取备份路径       
                    string backPath = CommonFunc.GetBackUpPath(accountName);
                    // A fileName that would place the backup outside the account's backup folder
                    // gives -1 before any SQL runs.
                    if (!IsInBackupFolder(backPath, backPath + fileName))
                        return -1;
                    // In SQL Server, WITH FORMAT writes a new media set, overwriting whatever
                    // backup the target file held.
                    string sql = "BackUp DataBase [{0}] TO DISK='{1}' With Format";
                    sql = string.Format(sql, QuoteName(accountName), QuoteString(backPath + fileName));
                    dbHelper.ExecuteNonQuerySQL(sql);
                    // The INI record is written only after the BACKUP statement has succeeded.
                    SaveIni(fileName, accountName);
                    return 1;
                }
                catch
                {
                    // Any failure, whether in path lookup, the backup itself or the INI write, is
                    // reported as -1 with no detail.
                    return -1;
                }
            }

        }

        
        /// <summary>
        /// 保存ini文件
        /// </summary> 
        private void SaveIni(string fileName, string accountName)
        {
            string sBackFileName = fileName;
            string accName = accountName;
            string sDbName = "[" + accName + "]";
            string sBackupIniPath = CommonFunc.GetBackupIniPath(accName);
            IniHelper csIniHelp = new IniHelper(sBackupIniPath);

            // Each backup gets its own INI section named by the backup file name, so backing up
            // again to the same name overwrites that section's keys. For example, account Acc1
            // saved as a.bak gives DATABASENAME=[Acc1], ZTNAME=Acc1, BACKUPNAME=a.bak and today's
            // date as yyyy-MM-dd.
            csIniHelp.WriteString(sBackFileName, "DATABASENAME", sDbName);
            csIniHelp.WriteString(sBackFileName, "ZTNAME", accName);
            csIniHelp.WriteString(sBackFileName, "BACKUPNAME", fileName);
            csIniHelp.WriteString(sBackFileName, "DATE", DateTime.Now.ToString("yyyy-MM-dd"));
        }




        /// <summary>
        /// 恢复数据库
        /// </summary>
        /// <param name="fileName">备份文件</param>
        /// <param name="timeOut">设置超时间隔(大于30才作数)</param>
        /// <returns></returns>
        public int RestoreDataBase(string fileName, int timeOut)
        {
            // Restores the current user's public database over itself from a file in its backup
            // folder. Any SqlException ends in a thrown exception.
            int result = 0;

            string currentDbName = CurrentUser.GetCurrentPubDBName();

            string bakPath = CommonFunc.GetBackUpPath(currentDbName);
            string fullPath = bakPath + fileName;
            // Both checks use the same message, so a name that resolves outside the folder is
            // reported as a missing file.
            CommonFunc.CheckError(!IsInBackupFolder(bakPath, fullPath), "备份文件【{0}】不存在！", fileName);
            CommonFunc.CheckError(!File.Exists(fullPath), "备份文件【{0}】不存在！", fileName);

            DbHelper dbHelper = new DbHelper(ConfigurationManager.ConnectionStrings["CarpaDbConn"].ToString());
            try
            {
                // 断开所有连接
                DisconnectAllUser(currentDbName, dbHelper);

                // Sessions on the database are killed first, because RESTORE WITH REPLACE needs
                // the database free of other users. The trailing SELECT @@ERROR makes the batch
                // return the restore's error code, which ExecuteIntSQL reads as the result. A
                // timeout of 30 or more replaces the helper's default; for example, 20 is ignored.
                string sql = string.Format("RESTORE DATABASE [{0}] FROM DISK='{1}' WITH REPLACE SELECT @@ERROR", QuoteName(currentDbName), QuoteString(fullPath));
                // 恢复这样的操作是很慢的，可能会超时，故加大超时时间
                if (timeOut >= 30) dbHelper.CommandTimeout = timeOut;

                try
                {
                    result = dbHelper.ExecuteIntSQL(sql);
                    CommonFunc.CheckError(result != 0, "恢复数据时发生未知错误，错误号：{0}，请与开发商联系解决！", result.ToString());
                }
                catch (SqlException ex)
                {
                    // The server error number selects the message shown. Numbers not listed fall
                    // through to the generic exception below, so this block never returns
                    // normally.
                    result = ex.Number;
                    //  只针对3241，3254 进行相应的错误提示，
                    // 3241, "File '{1}' is not a valid BACKUP file."
                    // 3254, "Restore of server '{1}' database '{0}' not supported."
                    CommonFunc.CheckError(result == 3241 || result == 3254, "文件【{0}】不是有效的SQL数据库备份文件，请检查。", fileName);
                    // 3101, "Restore cannot be performed while other users are using the database being restored."
                    // 3604, "Restore detected an inconsistency on the boot page of database '{0}'."
                    CommonFunc.CheckError(result == 3101 || result == 3604, "其他用户正在使用该数据库，造成数据恢复失败，\n请确认全部用户都已退出！");
                    // -2，超时足异常
                    CommonFunc.CheckError(result == -2, "可能数据库备份文件较大，恢复时间较长，请求已超时，\n请稍候再重新登录查看账套是否已恢复，系统将退出！");
                    throw new Exception("恢复数据时发生未知错误！\n错误信息：" + ex.Message);
                }

                // 清空连接池
                SqlConnection.ClearAllPools();

                //Update_ok_gbl_user
                SystemAccCommon.UpdateOneSysAccUser(currentDbName);

                // Pools are cleared before returning because their connections may point at
                // sessions killed above. The account's user list is then refreshed.
                return result;
            }
            finally
            {
                // Disposal runs on every path, including the exceptions raised above.
                if (dbHelper != null) dbHelper.Dispose();
            }
        }

        /// <summary>
        /// 恢复数据库
        /// </summary>
        /// <param name="fileName">备份文件</param>
        /// <param name="timeOut">设置超时间隔(大于30才作数)</param>
        /// <param name="nowdbName">当前操作的数据库名称</param>
        /// <param name="newdbName">恢复到的数据库名称</param>
        /// <returns></returns>
        public int RestoreDataBase(string fileName, int timeOut, string nowdbName, string newdbName)
        {
            // Follows the same sequence as the overload above, with one difference in which name
            // is used where. The backup folder, the sessions killed and the user-list refresh use
            // nowdbName, while the database restored is newdbName. This overload does not clear
            // connection pools.
            int result = 0;

            string bakPath = CommonFunc.GetBackUpPath(nowdbName);
            string fullPath = bakPath + fileName;
            CommonFunc.CheckError(!IsInBackupFolder(bakPath, fullPath), "备份文件【{0}】不存在！", fileName);
            CommonFunc.CheckError(!File.Exists(fullPath), "备份文件【{0}】不存在！", fileName);

            DbHelper dbHelper = new DbHelper(ConfigurationManager.ConnectionStrings["CarpaDbConn"].ToString());
            try
            {
                // 断开所有连接
                DisconnectAllUser(nowdbName, dbHelper);

                // newdbName is bracket-escaped and the file path quote-escaped before they are
                // spliced in.
                string sql = string.Format("RESTORE DATABASE [{0}] FROM DISK='{1}' WITH REPLACE SELECT @@ERROR", QuoteName(newdbName), QuoteString(fullPath));
                // 恢复这样的操作是很慢的，可能会超时，故加大超时时间
                if (timeOut >= 30) dbHelper.CommandTimeout = timeOut;

                try
                {
                    result = dbHelper.ExecuteIntSQL(sql);
                    CommonFunc.CheckError(result != 0, "恢复数据时发生未知错误，错误号：{0}，请与开发商联系解决！", result.ToString());
                }
                catch (SqlException ex)
                {
                    // Same error-number mapping as the other overload; unlisted numbers end in the
                    // generic exception.
                    result = ex.Number;
                    //  只针对3241，3254 进行相应的错误提示，
                    // 3241, "File '{1}' is not a valid BACKUP file."
                    // 3254, "Restore of server '{1}' database '{0}' not supported."
                    CommonFunc.CheckError(result == 3241 || result == 3254, "文件【{0}】不是有效的SQL数据库备份文件，请检查。", fileName);
                    // 3101, "Restore cannot be performed while other users are using the database being restored."
                    // 3604, "Restore detected an inconsistency on the boot page of database '{0}'."
                    CommonFunc.CheckError(result == 3101 || result == 3604, "其他用户正在使用该数据库，造成数据恢复失败，\n请确认全部用户都已退出！");
                    // -2，超时足异常
                    CommonFunc.CheckError(result == -2, "可能数据库备份文件较大，恢复时间较长，请求已超时，\n请稍候再重新登录查看账套是否已恢复，系统将退出！");
                    throw new Exception("恢复数据时发生未知错误！\n错误信息：" + ex.Message);
                }


                //Update_ok_gbl_user
                SystemAccCommon.UpdateOneSysAccUser(nowdbName);

                return result;
            }
            finally
            {
                if (dbHelper != null) dbHelper.Dispose();
            }
        }

        /// <summary>
        /// 清空连接到当前数据库的用户
        /// </summary>
        /// <param name="dbName">当前数据库</param>
        /// <param name="dbHelper">数据访问对象</param>
        private void DisconnectAllUser(string dbName, DbHelper dbHelper)
        {
            // sp_who returns one row per server session, with its spid and database name.
            string sql = "sp_who";
            DataTable dt = dbHelper.ExecuteSQL(sql);
            // Errors while killing are swallowed, so the restore is still attempted even if some
            // sessions remain.
            try
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // The match is an exact, case-sensitive string comparison, so a name differing
                    // only in case is not matched.
                    if (dt.Rows[i]["dbname"].ToString() == dbName)
                    {
                        // spid is taken from the server's own sp_who result and spliced into the
                        // KILL statement.
                        sql = "kill " + dt.Rows[i]["spid"].ToString();
                        dbHelper.ExecuteNonQuerySQL(sql);
                    }
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// 删除备份
        /// </summary>
        /// <param name="fileName">文件名</param>
        public void DeleteBackupFile(string fileName)
        {
            try
            {
                string dbName = CurrentUser.GetCurrentPubDBName();

                string backPath = CommonFunc.GetBackUpPath(dbName);
                string filePathAndName = backPath + fileName;

                //删除备份档配置文件
                IniHelper csIniHelp = new IniHelper(CommonFunc.GetBackupIniPath(dbName));
                // Erases the section keyed by fileName, which is the same key SaveIni writes for
                // that backup.
                csIniHelp.EraseSection(fileName);
            }
            catch (Exception)
            {
                // 客户端的异常不回传到应用服务器
            }
        }

        #endregion
        #region 数据库脚本升级
        public string LoadSqlScript(string filePath)
        {
            // The long timeout is set before delegating, and the helper is disposed when the
            // script finishes or fails.
            using (DbHelper dbHelper = new DbHelper(connectStr, true))
            {
                dbHelper.CommandTimeout = requestTimeOut;

                return LoadSqlScript(filePath, dbHelper);
            }
        }

        /// <summary>
        /// 将细分的数据库的更新SQL按GO分批遍历并执行。
        /// </summary>
        /// <param name="filePath">文件名</param>
        /// <param name="dbHelper">数据访问对象</param>
        /// <returns>
        /// 发生错误返回发生错误信息，成功则返回""
        /// </returns>
        public static string LoadSqlScript(string filePath, DbHelper dbHelper)
        {
            // Returns an empty string on success and a message otherwise. Exceptions are caught
            // and turned into their message, so callers test the returned text instead of
            // catching.
            string msg = "";
            try
            {
                if (!File.Exists(filePath))
                {
                    msg = "要执行的SQL脚本不存在。";
                    return msg;
                }
                string commandText = "";
                string line;
                // Encoding.GetEncoding(0) reads the file in the system default encoding.
                StreamReader sr = new StreamReader(filePath, Encoding.GetEncoding(0));
                ArrayList sList = new ArrayList();
                dbHelper.CommandTimeout = requestTimeOut;
                // Lines are gathered until one that reads GO after trimming, in any case. Blank
                // lines are dropped and each kept line ends in \r\n. For example, the lines
                // "create table t(a int)", "go", "" and "select 1" run "create table t(a int)\r\n"
                // at the GO and "select 1\r\n" as the last batch.
                while (sr.Peek() > -1)
                {
                    line = sr.ReadLine();
                    if (string.IsNullOrEmpty(line))
                    {
                        continue;
                    }

                    if (line.Trim().ToUpper() != "GO")
                    {
                        commandText += line;
                        commandText += "\r\n";
                    }
                    else if (!string.IsNullOrEmpty(commandText))
                    {
                        ExecSql(commandText, dbHelper, sr);
                        // sList records only batches that end with a GO line.
                        sList.Add(commandText);
                        commandText = "";
                    }
                }
                // 最后一批
                if (!string.IsNullOrEmpty(commandText))
                    ExecSql(commandText, dbHelper, sr);

                sr.Close();
                // Because only GO-ended batches are counted, a script with no GO line returns this
                // message even though its text was executed as the last batch.
                if (sList.Count == 0) msg = "所选SQL文件有错误，请检查。";

            }
            catch (Exception exp)
            {
                // A failing batch stops the script here, and no later batches run.
                return exp.Message;
            }
            return msg;

        }

        /// <summary>
        /// 执行批量Ｓｑｌ
        /// </summary>
        /// <param name="commandText"></param>
        /// <param name="dbHelper"></param>
        /// <param name="sr"></param>
        private static void ExecSql(string commandText, DbHelper dbHelper, StreamReader sr)
        {
            try
            {
                dbHelper.ExecuteNonQuerySQL(commandText);
            }
            catch (SqlException exp)
            {
                // The reader is closed before rethrowing so the file is released. The SqlException
                // is rewrapped as a plain Exception that carries only its message.
                sr.Close();
                throw new Exception(exp.Message);
            }
        }

        /// <summary>
        /// 升级存储过程、视图、函数
        /// </summary>
        /// <returns></returns>
        public string UpdateStoreProc()
        {
            // The special upgrade runs first, and any error from it is returned without running
            // the main script.
            string msg = UpdateGradeSystemInfo();
            if (!string.IsNullOrEmpty(msg))
                return msg;
            string filePath = CommonFunc.GetSystemDirectory() + @"Server\Data\graspb50.sql";
            msg = this.LoadSqlScript(filePath);
            if (string.IsNullOrEmpty(msg))
            {
                //升级多组织管理相关存储过程
                filePath = CommonFunc.GetSystemDirectory() + @"bin\AffiliatedAgency.sql";
                // The multi-organisation script runs only when the main script succeeded, the file
                // exists and CompanyFlag is 1 or 2. Otherwise msg stays empty.
                if (File.Exists(filePath))
                {
                    using (DbHelper dbHelper = new DbHelper(connectStr, true))
                    {
                        string sql = @"if exists(Select 1 From T_Gbl_SysDataCw Where SubName = 'CompanyFlag' and SubValue in ('1', '2'))
                                            Select 1
                                        Else
                                            Select 0";

                        if (dbHelper.ExecuteIntSQL(sql) == 1)
                            msg = this.LoadSqlScript(filePath);

                        // The prefix is added only when the multi-organisation script itself
                        // returned an error.
                        if (!string.IsNullOrEmpty(msg))
                            msg = "多组织管理升级报错：" + msg;
                    }
                }
            }
            return msg;
        }

        /// <summary>
        /// 更新账户版本
        /// </summary>
        /// <returns></returns>
        public string UpdateAccount()
        {
            using (DbHelper dbHelper = new DbHelper(connectStr, true))
            {
                string sql;
                // The old VERSION2 is read before it is overwritten, so it can be written back if
                // the upgrade script fails.
                string oldVersion2 = CommonFunc.GetSysValue(dbHelper, "version2");

                #region 先将账户版本号作为期初没有结束的版本，跑完升级脚本后如果没有报错，则说明已经期初转账结束了。
                sql = "Update t_gbl_sysdatacw Set SubValue = @SubValue where subname = 'VERSION2'";
                dbHelper.Command.Parameters.Clear();
                dbHelper.AddParameter("@SubValue", 3680);
                dbHelper.ExecuteNonQuerySQL(sql);

                // Version4 is set to NET whether or not the row exists. On script failure it is
                // blanked rather than restored to its earlier value.
                sql = @"if exists(Select 1 From T_Gbl_SysDataCw Where SubName = 'Version4')
	                        Update T_Gbl_SysDataCw Set SubValue = 'NET' Where SubName = 'Version4'
                        else
	                        Insert Into T_Gbl_SysDataCw(SubName, SubValue) Values('Version4', 'NET')";
                dbHelper.Command.Parameters.Clear();
                dbHelper.ExecuteNonQuerySQL(sql);
                #endregion

                string filePath = CommonFunc.GetSystemDirectory() + @"Server\Data\graspaccountb50.sql";
                string msg = this.LoadSqlScript(filePath);
                if (!string.IsNullOrEmpty(msg))
                {
                    // Parameters are cleared before each reuse of the shared command, so a value
                    // from an earlier statement is not sent again.
                    sql = "Update t_gbl_sysdatacw Set SubValue = @SubValue where subname = 'VERSION2'";
                    dbHelper.Command.Parameters.Clear();
                    dbHelper.AddParameter("@SubValue", oldVersion2);
                    dbHelper.ExecuteNonQuerySQL(sql);

                    sql = @"Update t_gbl_sysdatacw Set SubValue = '' where subname = 'Version4'";
                    dbHelper.Command.Parameters.Clear();
                    dbHelper.ExecuteNonQuerySQL(sql);
                }
                else
                {
                    // These follow-up steps run only after a successful script, and they depend on
                    // the version read before the upgrade. AppUtils.ToInt32 converts the stored
                    // text to a number.
                    if (AppUtils.ToInt32(oldVersion2) == 680)
                    {
                        // IsJxc is reset to 0 for every month first. Months before the current
                        // Period are set to 1 only when IniOver is 1, and JxcPeriod is seeded from
                        // Period.
                        sql = @"if not exists(Select 1 From T_Gbl_SysDataCw Where SubName = 'JxcPeriod')
                                  Insert Into T_Gbl_SysDataCw(SubName, SubValue) Values('JxcPeriod', '0')
                               
                                Declare @Period int
                                Select @Period = Cast(SubValue as Int) From T_Gbl_SysDataCw Where SubName = 'Period'
                                Update T_Gbl_SysDataCw Set SubValue = Cast(@Period as nVarchar(10)) Where SubName = 'JxcPeriod'
                                Update T_Gbl_MonthProc Set IsJxc = 0
                                if exists(Select 1 From T_Gbl_SysDataCw Where SubName = 'IniOver' and LTrim(RTrim(SubValue)) = '1')
                                  Update T_Gbl_MonthProc Set IsJxc = 1 Where Period < @Period";
                        dbHelper.Command.Parameters.Clear();
                        dbHelper.ExecuteNonQuerySQL(sql);
                    }

                    if (AppUtils.ToInt32(oldVersion2) < 4680)
                    {
                        // WeiWaiFeeType is emptied and refilled with four fixed rows, so any rows
                        // it held before are lost.
                        sql = @"Truncate Table WeiWaiFeeType
                                Insert Into WeiWaiFeeType([Type], FullName)
                                Select '00001', '加工费' Union All
                                Select '00002', '增值税' Union All
                                Select '00003', '消费税' Union All
                                Select '00004', '其他加工费'";
                        dbHelper.Command.Parameters.Clear();
                        dbHelper.ExecuteNonQuerySQL(sql);
                    }
                }

                return msg;
            }
        }

        /// <summary>
        /// 细分存储过程升级，升级完成后，向UpGradeSystemInfo表中插入一条记录，若表中已存在该条，则不再执行该脚本。
        /// </summary>
        /// <returns>错误信息，成功则为""</returns>
        public string UpdateGradeSystemInfo()
        {
            // A UpGradeSystemInfo row with version V14.5 and file name SpecialUpgrade marks this
            // upgrade. When that row is found, the method returns an empty string without running
            // SpecialUpgrade.sql.
            using (DbHelper dbHelper = new DbHelper(connectStr, true))
            {
                string strSql = "";
                strSql = @"if not exists(Select 1 From UpGradeSystemInfo Where Version = 'V14.5' and sFileName = 'SpecialUpgrade')
                                Insert Into UpGradeSystemInfo(Version, sFileName) Values('V14.5', 'SpecialUpgrade')";
                // Inserts the marker row if it is absent; the existence check below runs after
                // this insert.
                dbHelper.ExecuteNonQuerySQL(strSql);

                strSql = "if exists(Select 1 From UpGradeSystemInfo Where Version = @Version and sFileName = @FileName)\r\n                            Select 1\r\n                        Else\r\n                            Select 0";
                dbHelper.AddParameter("@Version", "V14.5");
                dbHelper.AddParameter("@FileName", "SpecialUpgrade");
                if (dbHelper.ExecuteIntSQL(strSql) == 1)
                    return "";

                string filePath = CommonFunc.GetSystemDirectory() + string.Format(@"Server\Data\{0}.sql", "SpecialUpgrade");

                string msg = this.LoadSqlScript(filePath);
                if (string.IsNullOrEmpty(msg))
                {
                    strSql = @"if not exists(Select 1 From UpGradeSystemInfo Where Version = @Version and sFileName = @FileName)
                                Insert Into UpGradeSystemInfo(Version, sFileName) Values(@Version, @FileName)";

                    // The marker insert is reached only when the script succeeded. Parameters are
                    // cleared first because the same command already carries @Version and
                    // @FileName from the check above.
                    dbHelper.Command.Parameters.Clear();
                    dbHelper.AddParameter("@Version", "V14.5");
                    dbHelper.AddParameter("@FileName", "SpecialUpgrade");
                    dbHelper.ExecuteNonQuerySQL(strSql);
                }
                return msg;
            }
        }
        #endregion

        #region 新建账套
        /// <summary>
        /// 新建账套
        /// </summary>
        /// <param name="ztName">账套名称</param>
        /// <param name="demo">是否为教学样例账套</param>
        /// <param name="fullPath">用于恢复的备份文件路径（物理路径全名），为空时使用默认备份文件</param>
        /// <remarks>失败时抛出异常</remarks>
        public void CreateZT(string ztName, bool demo, string fullPath = "")
        {
            #region 恢复数据库
            // Failures leave this method by exception; nothing is returned.
            using (DbHelper dbHelper = new DbHelper(ConfigurationManager.ConnectionStrings["CarpaDbConn"].ToString()))
            {
                string sql = "";
                string path = CommonFunc.GetSystemDirectory() + @"Server\Data\";

                #region 确认同名账套是否存在
                sql = @"if exists(select 1 from sysdatabases where name = '{0}')
                            Select 1
                        Else
                            Select 0";
                // ztName sits inside a string literal here, so only quotes are escaped. Any error
                // from the lookup is replaced by a message suggesting special characters in the
                // name.
                sql = string.Format(sql, QuoteString(ztName));
                int result = -1;
                try
                {
                    result = dbHelper.ExecuteIntSQL(sql);
                }
                catch
                {
                    throw new Exception("执行SQL时发生错误，请检查账套名是否包含特殊字符。");
                }
                // An existing database with this name stops creation before any restore runs.
                CommonFunc.CheckError(result > 0, "创建账套失败，数据库中可能已存在名为“{0}”的账套，请重新命名后再试一次！", ztName);
                #endregion

                #region 恢复数据
                string name;
                // Without fullPath, the template is DemoAcnt for a demo account and graspcwb
                // otherwise, both in the server data folder. The backup's logical files
                // calmebex20_data and calmebex20_log are moved to that folder under the new name.
                // For example, ztName Sales gives Server\Data\Sales.mdf and Sales.ldf.
                if (string.IsNullOrEmpty(fullPath))
                {
                    name = demo ? "DemoAcnt" : "graspcwb";
                    // 从默认路径恢复新建账套
                    sql = string.Format(@"restore database [{0}] from disk='{1}' with move 'calmebex20_data' to '{2}.mdf',move 'calmebex20_log' to '{2}.ldf'", QuoteName(ztName), QuoteString(path + name), QuoteString(path + ztName));

                }
                else
                    // 从指定路径恢复新建账套
                    sql = string.Format(@"restore database [{0}] from disk='{1}' with move 'calmebex20_data' to '{2}.mdf',move 'calmebex20_log' to '{2}.ldf'", QuoteName(ztName), QuoteString(fullPath), QuoteString(path + ztName));

                try
                {
                    // The account's user list is loaded only after the restore succeeds.
                    dbHelper.ExecuteNonQuerySQL(sql);

                    //Update_ok_gbl_user
                    SystemAccCommon.LoadOneSysAccUser(ztName);
                }
                catch (SqlException ex)
                {
                    // The server error number selects the message shown, and several numbers map
                    // to the name-conflict message.
                    int errVal = ex.Number;
                    // 3141，3142,
                    // "The last backup taken is too old; updates cannot be applied."
                    CommonFunc.CheckError(errVal == 3141 || errVal == 3142, "创建账套失败，数据库中可能已存在名为“{0}”的账套，请重新命名后再试一次！", ztName);
                    //  3604
                    CommonFunc.CheckError(errVal == 3604, "创建账套失败，您使用的不是SQL SERVER 2005数据库，不能新建账套！");
                    //  170,
                    CommonFunc.CheckError(errVal == 170, "创建账套失败，不能使用数字开头的字符串作为数据库名称！");
                    //  3108,
                    CommonFunc.CheckError(errVal == 3108, "创建账套失败，不能使用master作为数据库名称！");
                    //  3147,
                    CommonFunc.CheckError(errVal == 3147, "创建账套失败，不能使用tempdb作为数据库名称！");
                    CommonFunc.CheckError(errVal == 3101, "创建账套失败，数据库中可能已存在名为“{0}”的账套，并且正在使用，请重新命名后再试一次！", ztName);
                    // Numbers not matched above are rethrown as a plain Exception carrying only
                    // the server message.
                    throw new Exception(ex.Message);
                }

                #endregion
            }
            #endregion
        }

        #endregion

        #region CalmebexCloud数据库变更的备份
        /// <summary>
        /// 数据库备份
        /// </summary>
        /// <param name="ADataBaseName">数据库名称</param>
        /// <param name="AMsg">错误信息</param>
        /// <returns></returns>
        public bool CalmebexCloudBackUpDataBase(string ADataBaseName, ref string AMsg)
        {
            try
            {
                // Sends the database name and this server's CommonFunc.URL to the remote
                // BackUpDataBaseSync method; the reply is parsed as JSON text.
                object oJSONResult = WebServiceHelper.InvokeWebService("http://sync.cloudbackup.example/WebService/WebService.asmx", "BackUpDataBaseSync", ADataBaseName, CommonFunc.URL, "YOUR_SYNC_SERVICE_KEY");

                JObject jsonObj = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(oJSONResult.ToString());
                AMsg = jsonObj.GetValue<string>("Message");
                // Result is compared case-insensitively to true, so True or TRUE also count. Any
                // exception, such as a failed call or an unparsable reply, gives false with its
                // message in AMsg.
                return jsonObj.GetValue<string>("Result").ToLower().Equals("true");
            }
            catch (Exception ex)
            {
                AMsg = ex.Message;
                return false;
            }
        }
        #endregion
    }
}
