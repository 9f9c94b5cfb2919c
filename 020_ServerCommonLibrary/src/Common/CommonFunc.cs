using System;
using System.Data;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using Galbenia.Web.Script;

namespace ServerCommonLibrary.Common
{
    /// <summary>
    /// 公共函数: checks, transactions, system values (T_Gbl_SysDataCw), rights of the current user,
    /// periods and the application's folders, shared by every service.
    /// </summary>
    public static class CommonFunc
    {
        #region 校验与事务
        /// <summary>
        /// Throws with the message (formatted with args when given) when the condition holds.
        /// </summary>
        public static void CheckError(bool condition, string message, params object[] args)
        {
            if (condition)
                throw new Exception(args != null && args.Length > 0 ? string.Format(message, args) : message);
        }

        public static void CommitTransaction(DbHelper dbHelper)
        {
            dbHelper.CommitTransaction();
        }

        /// <summary>
        /// Called on error paths: a rollback that fails (no transaction open) is ignored, so the
        /// first error is the one that is reported.
        /// </summary>
        public static void RollbackTransaction(DbHelper dbHelper)
        {
            try
            {
                dbHelper.RollbackTransaction();
            }
            catch
            {
            }
        }
        #endregion

        #region 数据
        public static DataRow ExecuteFirstRowSQL(DbHelper dbHelper, string sql)
        {
            return dbHelper.ExecuteFirstRowSQL(sql);
        }

        public static DataRow ExecuteFirstRowSQL(string sql)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
                return ExecuteFirstRowSQL(dbHelper, sql);
        }

        /// <summary>
        /// The subvalue of the row whose subname is name (any case) in a subname/subvalue table;
        /// "" when there is none.
        /// </summary>
        public static string GetSubValue(DataTable dt, string name)
        {
            foreach (DataRow row in dt.Rows)
                if (string.Equals(Convert.ToString(row["subname"]).Trim(), name, StringComparison.OrdinalIgnoreCase))
                    return Convert.ToString(row["subvalue"]);
            return "";
        }

        /// <summary>
        /// An empty table with one text column for each comma-separated name.
        /// </summary>
        public static DataTable GetNewDataTable(string columns)
        {
            DataTable dt = new DataTable();
            foreach (string column in columns.Split(','))
                dt.Columns.Add(column.Trim(), typeof(string));
            return dt;
        }

        /// <summary>
        /// 系统值: the SubValue of T_Gbl_SysDataCw for the name, trimmed; "" when there is none.
        /// </summary>
        public static string GetSysValue(DbHelper dbHelper, string name)
        {
            dbHelper.AddParameter("@SubName", name);
            object value = dbHelper.ExecuteScalerSQL("Select SubValue From T_Gbl_SysDataCw Where SubName = @SubName");
            return value == null ? "" : value.ToString().Trim();
        }

        public static string GetSysValue(string name)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
                return GetSysValue(dbHelper, name);
        }

        public static void SetSysValue(DbHelper dbHelper, string name, string value)
        {
            dbHelper.AddParameter("@SubName", name);
            dbHelper.AddParameter("@SubValue", value);
            dbHelper.ExecuteNonQuerySQL(@"if exists(Select 1 From T_Gbl_SysDataCw Where SubName = @SubName)
                                            Update T_Gbl_SysDataCw Set SubValue = @SubValue Where SubName = @SubName
                                          else
                                            Insert Into T_Gbl_SysDataCw(SubName, SubValue) Values(@SubName, @SubValue)");
        }

        public static void SetSysValue(string name, string value)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
                SetSysValue(dbHelper, name, value);
        }

        /// <summary>
        /// 系统参数是否启用: the T_GBL_SysCon row of the id has Stats 1.
        /// </summary>
        public static bool GetSysCon(int conId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@ConId", conId);
                return dbHelper.ExecuteIntSQL("Select Count(1) From dbo.T_GBL_SysCon Where ConID = @ConId and Stats = 1") > 0;
            }
        }

        public static bool CheckIniOver(DbHelper dbHelper)
        {
            return GetSysValue(dbHelper, "IniOver") == "1";
        }

        public static bool CheckIniOver()
        {
            return GetSysValue("IniOver") == "1";
        }

        public static int GetPeriod()
        {
            return AppUtils.ToInt32(GetSysValue("Period"));
        }

        public static int GetCurrentYear()
        {
            return AppUtils.ToInt32(GetSysValue("CurrentYear"));
        }

        /// <summary>
        /// 进销存当前账期的起止日期
        /// </summary>
        public static string CurrJxcPeriodToStartDate()
        {
            return MonthCommon.SixPeriodToStartDate(AppUtils.ToInt32(MonthCommon.GetCurrentJxcPeriodSix()));
        }

        public static string CurrJxcPeriodToEndDate()
        {
            return MonthCommon.SixPeriodToEndDate(AppUtils.ToInt32(MonthCommon.GetCurrentJxcPeriodSix()));
        }

        /// <summary>
        /// 单据名称: the name GlobalStaticParams keeps for the bill type; "" for an unknown type.
        /// </summary>
        public static string GetBillCaption(int vchtype)
        {
            return GlobalStaticParams.GetBillInfoName(vchtype);
        }

        /// <summary>
        /// 单据处理的错误信息: the stored procedures return only a code.
        /// </summary>
        public static string GetBillMessage(DbHelper dbHelper, int code)
        {
            return string.Format("单据处理失败（错误号：{0}）。", Math.Abs(code));
        }

        /// <summary>
        /// 记录操作日志: what was done (operation) to which bill, by whom. The log's table is not
        /// known here, so the entry goes to the trace listeners.
        /// </summary>
        public static void OperationLog(DbHelper dbHelper, string operation, int vchtype, int vchcode)
        {
            System.Diagnostics.Trace.TraceInformation("{0:yyyy-MM-dd HH:mm:ss} {1} {2} vchtype={3} vchcode={4}",
                DateTime.Now, CurrentUser.GetCurrentUserId(), operation, vchtype, vchcode);
        }

        public static void OperationLog(string operation, int vchtype, int vchcode)
        {
            OperationLog(null, operation, vchtype, vchcode);
        }

        /// <summary>
        /// 证书信息 (certificate code and safe code) kept with the system values.
        /// </summary>
        public static void SaveCertInfo(DbHelper dbHelper, string certCode, string safeCode)
        {
            SetSysValue(dbHelper, "CertCode", certCode);
            SetSysValue(dbHelper, "SafeCode", safeCode);
        }

        public static void LoadDbCertInfo(DbHelper dbHelper, ref string certCode, ref string safeCode)
        {
            certCode = GetSysValue(dbHelper, "CertCode");
            safeCode = GetSysValue(dbHelper, "SafeCode");
        }
        #endregion

        #region 权限
        /// <summary>
        /// 功能权限: one of the current user's groups holds the function, in the system's or in a
        /// plug-in's rights.
        /// </summary>
        public static bool GetLimit(int functionNo)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@LimitNo", functionNo);
                dbHelper.AddParameter("@UserId", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteIntSQL(@"Select Count(1) From (
                        Select LimitNo From T_Gbl_UserPower Where LimitNo = @LimitNo and GroupId in (Select GroupId From UserToGroup Where UserId = @UserId)
                        Union All
                        Select LimitNo From T_PlugIn_UserPower Where Version = 'BS' and LimitNo = @LimitNo and GroupId in (Select GroupId From UserToGroup Where UserId = @UserId)) t") > 0;
            }
        }

        /// <summary>
        /// The right of the function whose OnClick is the given name; no such function, no right.
        /// </summary>
        public static bool GetLimit(string onClick)
        {
            int functionNo;
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@OnClick", onClick);
                functionNo = AppUtils.ToInt32(dbHelper.ExecuteScalerSQL("Select Top 1 FunctionNo From T_GBL_FunctionList Where OnClick = @OnClick"));
            }
            return functionNo != 0 && GetLimit(functionNo);
        }

        /// <summary>
        /// 是否可见成本: the function's ViewCost detail right.
        /// </summary>
        public static bool CheckViewCost(int functionNo)
        {
            return new CheckFunction().CheckDetailRight(functionNo, (int)FuncDetailPowers.ViewCost);
        }

        /// <summary>
        /// The plug-in (its ManageName) that registered the menu function; "" for the system's own.
        /// </summary>
        public static string GetPlugInManageName(int functionNo)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@FunctionNo", functionNo);
                object value = dbHelper.ExecuteScalerSQL("Select Top 1 ManageName From T_PlugIn_Menu Where Version = 'BS' and FunctionNo = @FunctionNo");
                return value == null ? "" : value.ToString();
            }
        }
        #endregion

        #region 版本
        public static bool IsCMSQ()
        {
            return VersionSystem.PubMainVersion == "CMSQ";
        }

        public static bool IsGM()
        {
            return VersionSystem.PubMainVersion == "GM";
        }
        #endregion

        #region 字符串
        public static bool CheckExists(string chkStr, string arrStr)
        {
            return AppUtils.CheckExists(chkStr, arrStr);
        }

        /// <summary>
        /// Text for a procedure that puts it between quotes: single quotes doubled.
        /// </summary>
        public static string FormatSqlStrParam(string value)
        {
            return (value ?? "").Replace("'", "''");
        }

        /// <summary>
        /// A comma-separated id list for a procedure: ids trimmed, single quotes doubled.
        /// </summary>
        public static string FormatSqlIdParam(string ids)
        {
            string[] parts = (ids ?? "").Split(',');
            for (int i = 0; i < parts.Length; i++)
                parts[i] = FormatSqlStrParam(parts[i].Trim());
            return string.Join(",", parts);
        }

        /// <summary>
        /// Length in bytes of a double-byte character set: characters beyond Latin-1 count 2.
        /// </summary>
        public static int GetByteLength(string value)
        {
            int length = 0;
            foreach (char c in value ?? "")
                length += c > 255 ? 2 : 1;
            return length;
        }
        #endregion

        #region 路径与网络
        /// <summary>
        /// 应用程序名: the web application's virtual path, which tells accounts of several sites on
        /// one database server apart.
        /// </summary>
        public static string URL
        {
            get { return HttpRuntime.AppDomainAppVirtualPath ?? ""; }
        }

        /// <summary>
        /// The web application's root folder, ending with a separator.
        /// </summary>
        public static string GetSystemDirectory()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            return dir.EndsWith("\\") || dir.EndsWith("/") ? dir : dir + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// The account's backup folder (Backup\dbName\ under the application), created if missing.
        /// </summary>
        public static string GetBackUpPath(string dbName)
        {
            string path = GetSystemDirectory() + "Backup\\" + dbName + "\\";
            Directory.CreateDirectory(path);
            return path;
        }

        public static string GetBackupIniPath(string dbName)
        {
            return GetBackUpPath(dbName) + "Backup.ini";
        }

        /// <summary>
        /// The page at the address as text (UTF-8); "" when it cannot be had.
        /// </summary>
        public static string GetUrlHtml(string url)
        {
            try
            {
                using (WebClient client = new WebClient { Encoding = Encoding.UTF8 })
                    return client.DownloadString(url);
            }
            catch
            {
                return "";
            }
        }
        #endregion
    }
}
