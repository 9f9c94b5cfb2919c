using System;
using System.Collections.Generic;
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

        public static string GetStrValueFromSQL(DbHelper dbHelper, string sql)
        {
            object value = dbHelper.ExecuteScalerSQL(sql);
            return value == null ? "" : value.ToString();
        }

        /// <summary>
        /// 基本资料的全路径 (names from the top class down to the type, ＼ between them).
        /// </summary>
        public static string GetBaseFullPath(string table, string typeId)
        {
            IHashObject param = new HashObject();
            param["table"] = table;
            param["typeid"] = typeId;
            return Proc.BaseInfoProc.P_Bas_GetBaseFullPath(param);
        }

        /// <summary>
        /// 基本资料: one record of the kind (mode) by its type id.
        /// </summary>
        public static IHashObject GetBaseInfo(string mode, string typeId)
        {
            return Proc.BaseInfoProc.GetBSBaseInfo(mode, typeId);
        }

        /// <summary>
        /// 设置系统参数: the T_GBL_SysCon row's Stats (1 on, 0 off).
        /// </summary>
        public static void SetSysCon(int conId, int stats)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@ConId", conId);
                dbHelper.AddParameter("@Stats", stats);
                dbHelper.ExecuteNonQuerySQL("Update dbo.T_GBL_SysCon Set Stats = @Stats Where ConID = @ConId");
            }
        }

        public static void SetSysCon(int conId, bool stats)
        {
            SetSysCon(conId, stats ? 1 : 0);
        }

        public static string GetStrValueFromSQL(string sql)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                object value = dbHelper.ExecuteScalerSQL(sql);
                return value == null ? "" : value.ToString();
            }
        }

        public static int GetIntValueFromSQL(string sql)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
                return AppUtils.ToInt32(dbHelper.ExecuteScalerSQL(sql));
        }

        /// <summary>
        /// Adds the column to the table unless the table has it already.
        /// </summary>
        public static void CreateColumn(DataTable dt, string columnName, Type type)
        {
            if (!dt.Columns.Contains(columnName))
                dt.Columns.Add(columnName, type);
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

        /// <summary>
        /// 全部系统参数 (ConID, Stats) of T_GBL_SysCon.
        /// </summary>
        public static DataTable GetAllSysCon(DbHelper dbHelper)
        {
            return dbHelper.ExecuteSQL("Select ConID, Stats From dbo.T_GBL_SysCon");
        }

        /// <summary>
        /// The bill types and their names (vchtype, name) that GlobalStaticParams keeps.
        /// </summary>
        public static IHashObjectList GetAllVchtype(DbHelper dbHelper)
        {
            return GlobalStaticParams.GetBillInfoNames();
        }

        /// <summary>
        /// 已注册的应用: the plug-in files (ManageName) registered in T_PlugIn_RegDll, in order.
        /// </summary>
        public static List<string> InitAllPlugInDll(DbHelper dbHelper)
        {
            List<string> result = new List<string>();
            foreach (DataRow row in dbHelper.ExecuteSQL("Select ManageName From T_PlugIn_RegDll Where Version = 'BS' Order By OrderNo").Rows)
                result.Add(row["ManageName"].ToString());
            return result;
        }

        /// <summary>
        /// The plug-in bill types and the plug-in (billmanage) that handles each.
        /// </summary>
        public static DataTable GetPluginBillManage(DbHelper dbHelper)
        {
            return dbHelper.ExecuteSQL("Select Vchtype as vchtype, DllName as billmanage From T_Inf_PlugIn_Vchtype Where MainVersion = 'BS'");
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
        /// 期初建账日期 (inidate of the system values).
        /// </summary>
        public static string GetIniDate(DbHelper dbHelper)
        {
            return GetSysValue(dbHelper, "inidate");
        }

        /// <summary>
        /// 开账日期: the first day of the opening period.
        /// </summary>
        public static string GetOpenDate()
        {
            return GetPeriodToStartDate(GetOpenPeriod());
        }

        /// <summary>
        /// 会计年度的起止日期 of the current year.
        /// </summary>
        public static string GetYearStartDate()
        {
            string startDate = "", endDate = "";
            MonthCommon.AccountYearDateEnds(GetCurrentYear(), ref startDate, ref endDate);
            return startDate;
        }

        public static string GetYearEndDate()
        {
            string startDate = "", endDate = "";
            MonthCommon.AccountYearDateEnds(GetCurrentYear(), ref startDate, ref endDate);
            return endDate;
        }

        /// <summary>
        /// The date lies in the current accounting year.
        /// </summary>
        public static bool CheckDateInCurYear(string date)
        {
            return MonthCommon.DateToSixPeriod(date) / 100 == GetCurrentYear();
        }

        /// <summary>
        /// The date lies in the opening period or after it.
        /// </summary>
        public static bool CheckDateOpenPeriod(string date)
        {
            return MonthCommon.DateToSixPeriod(date) >= GetOpenPeriod();
        }

        /// <summary>
        /// The date lies in the six-digit period.
        /// </summary>
        public static bool CheckDateInPeriod(string date, int period)
        {
            return MonthCommon.DateToSixPeriod(date) == period;
        }

        /// <summary>
        /// 单据日期所在账期: a period from the opening one on; 0 for an earlier date.
        /// </summary>
        public static int BillDateToPeriod(string billDate)
        {
            return BillFunc.GetBillPeriod(billDate);
        }

        public static int BillDateToPeriod(DbHelper dbHelper, string billDate)
        {
            return BillFunc.GetBillPeriod(billDate);
        }

        public static int GetJxcPeriod()
        {
            return AppUtils.ToInt32(GetSysValue("JxcPeriod"));
        }

        public static int GetJxcPeriod(DbHelper dbHelper)
        {
            return AppUtils.ToInt32(GetSysValue(dbHelper, "JxcPeriod"));
        }

        public static int GetPeriod(DbHelper dbHelper)
        {
            return AppUtils.ToInt32(GetSysValue(dbHelper, "Period"));
        }

        public static int GetOpenPeriod()
        {
            return AppUtils.ToInt32(GetSysValue("OpenPeriod"));
        }

        /// <summary>
        /// 账期的起止日期: a month of the current year (1 to 12) or a six-digit period.
        /// </summary>
        public static string GetPeriodToStartDate(int period)
        {
            string startDate = "", endDate = "";
            MonthCommon.YearPeriodToDate(GetCurrentYear(), period, ref startDate, ref endDate);
            return startDate;
        }

        public static string GetPeriodToEndDate(int period)
        {
            string startDate = "", endDate = "";
            MonthCommon.YearPeriodToDate(GetCurrentYear(), period, ref startDate, ref endDate);
            return endDate;
        }

        public static string CurrPeriodToStartDate()
        {
            string startDate = "", endDate = "";
            MonthCommon.CurrPeriodToDate(ref startDate, ref endDate);
            return startDate;
        }

        public static string CurrPeriodToEndDate()
        {
            string startDate = "", endDate = "";
            MonthCommon.CurrPeriodToDate(ref startDate, ref endDate);
            return endDate;
        }

        /// <summary>
        /// The six-digit period that holds the date; 0 outside every period.
        /// </summary>
        public static int DateToPeriod(string date)
        {
            return MonthCommon.DateToSixPeriod(date);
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

        /// <summary>
        /// An operation on a bill that the log names by its kind (such as 扎单) instead of its type.
        /// </summary>
        public static void OperationLog(DbHelper dbHelper, string operation, Carpa.ExportHelper.ExportItem item, int vchcode)
        {
            System.Diagnostics.Trace.TraceInformation("{0:yyyy-MM-dd HH:mm:ss} {1} {2} {3} vchcode={4}",
                DateTime.Now, CurrentUser.GetCurrentUserId(), operation, item, vchcode);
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
            return GetLimit(functionNo, CurrentUser.GetCurrentUserId());
        }

        private static bool GetLimit(int functionNo, string userId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
                return GetLimit(dbHelper, functionNo, userId);
        }

        public static bool GetLimit(DbHelper dbHelper, int functionNo)
        {
            return GetLimit(dbHelper, functionNo, CurrentUser.GetCurrentUserId());
        }

        private static bool GetLimit(DbHelper dbHelper, int functionNo, string userId)
        {
            dbHelper.AddParameter("@LimitNo", functionNo);
            dbHelper.AddParameter("@UserId", userId);
            return dbHelper.ExecuteIntSQL(@"Select Count(1) From (
                    Select LimitNo From T_Gbl_UserPower Where LimitNo = @LimitNo and GroupId in (Select GroupId From UserToGroup Where UserId = @UserId)
                    Union All
                    Select LimitNo From T_PlugIn_UserPower Where Version = 'BS' and LimitNo = @LimitNo and GroupId in (Select GroupId From UserToGroup Where UserId = @UserId)) t") > 0;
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
        /// 模块权限: the user's right to the function whose caption is given.
        /// </summary>
        public static bool CheckFunction(string caption, string userId)
        {
            int functionNo;
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Caption", caption);
                functionNo = AppUtils.ToInt32(dbHelper.ExecuteScalerSQL("Select Top 1 FunctionNo From T_GBL_FunctionList Where Caption = @Caption"));
            }
            return functionNo != 0 && GetLimit(functionNo, userId);
        }

        /// <summary>
        /// 应用权限: one of the current user's groups holds the plug-in's function.
        /// </summary>
        public static bool GetPlugInLimit(string manageName, int functionNo)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@ManageName", manageName);
                dbHelper.AddParameter("@LimitNo", functionNo);
                dbHelper.AddParameter("@UserId", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteIntSQL(@"Select Count(1) From T_PlugIn_UserPower Where Version = 'BS' and ManageName = @ManageName and LimitNo = @LimitNo
                        and GroupId in (Select GroupId From UserToGroup Where UserId = @UserId)") > 0;
            }
        }

        /// <summary>
        /// The plug-in function's detail rights; CheckFunction finds the plug-in by the function.
        /// </summary>
        public static string GetPlugInDetailLimitString(string manageName, int functionNo)
        {
            return GetDetailLimitString(functionNo);
        }

        /// <summary>
        /// 明细权限: detail position relation (1-based) of the function.
        /// </summary>
        public static bool GetDetailLimit(int functionNo, int relation)
        {
            return new CheckFunction().CheckDetailRight(functionNo, relation);
        }

        public static bool CheckDetailLimit(int functionNo, int relation)
        {
            return GetDetailLimit(functionNo, relation);
        }

        public static string GetDetailLimitString(int functionNo)
        {
            return new CheckFunction().GetDetailLimitString(functionNo);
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

        /// <summary>
        /// 账套操作员数: the operators of the account, its built-in one (00000) not counted.
        /// </summary>
        public static int GetCurrUserCount(DbHelper dbHelper)
        {
            return dbHelper.ExecuteIntSQL("Select Count(*) From T_Gbl_LoginUser Where ETypeId <> '00000'");
        }

        /// <summary>
        /// 安全钥匙: an operator bound to a key (T_GBL_LoginUser.Pass_Code) logs on only with that
        /// key. -100: the key's control is not installed on the client; -1: no key or another key;
        /// 0: the logon may go on.
        /// </summary>
        public static int CheckToKen(DbHelper dbHelper, bool isKen, string passCode, bool hasInstallControl, string userId)
        {
            dbHelper.AddParameter("@EtypeId", userId);
            object bound = dbHelper.ExecuteScalerSQL("Select Pass_Code From T_GBL_LoginUser Where EtypeId = @EtypeId");
            string boundCode = bound == null ? "" : bound.ToString().Trim();
            if (boundCode == "")
                return 0;
            if (!hasInstallControl)
                return -100;
            if (!isKen || !string.Equals(boundCode, (passCode ?? "").Trim(), StringComparison.OrdinalIgnoreCase))
                return -1;
            return 0;
        }

        /// <summary>
        /// 提示停留时间 (seconds) of the bill pop-up tips.
        /// </summary>
        public static int GetTipTime(DbHelper dbHelper)
        {
            return AppUtils.ToInt32(GetSysValue(dbHelper, "TipTime"));
        }

        /// <summary>
        /// 当前操作员管理员标志 (1 for a manager).
        /// </summary>
        public static int GetManagerID()
        {
            return CurrentUser.GetCurrentIsAdmin();
        }

        public static bool GetManager()
        {
            return CurrentUser.GetCurrentIsAdmin() == 1;
        }

        /// <summary>
        /// 数据权限是否启用: the system values that switch on the rights by customer (134),
        /// supplier (135), goods (137) and department (138), as the warning messages read them.
        /// </summary>
        public static bool UseBCtypeRights()
        {
            return GetSysCon(134);
        }

        public static bool UseBVtypeRights()
        {
            return GetSysCon(135);
        }

        public static bool UseBtypeRights()
        {
            return UseBCtypeRights() || UseBVtypeRights();
        }

        public static bool UsePtypeRights()
        {
            return GetSysCon(137);
        }

        public static bool UseDepartmentRights()
        {
            return GetSysCon(138);
        }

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
        /// The text cut to maxLeng characters, the last three being "...".
        /// </summary>
        public static string GetMaxString(string value, int maxLeng)
        {
            if (value.Length > maxLeng)
                return value.Substring(0, maxLeng - 3) + "...";
            return value;
        }

        /// <summary>
        /// The password of an automatic logon, kept encrypted (DES, Base64).
        /// </summary>
        public static string MD5Encrypt(string value)
        {
            return string.IsNullOrEmpty(value) ? "" : Des.Des.Encrypt(value, PasswordKey, PasswordKey);
        }

        public static string MD5Decrypt(string value)
        {
            return string.IsNullOrEmpty(value) ? "" : Des.Des.Decrypt(value, PasswordKey, PasswordKey);
        }

        private const string PasswordKey = "GrPwdKey";

        /// <summary>
        /// A base-info id for a procedure: no id means the root (00000), which is all of them.
        /// </summary>
        public static string ChangeBasicVaule(string typeId)
        {
            return string.IsNullOrEmpty(typeId) ? "00000" : typeId;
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
        /// 自定义图片: the web application serves custom images from its Img folder.
        /// </summary>
        public static bool CheckCustomImageExists(string imageName)
        {
            return File.Exists(GetSystemDirectory() + "Img\\" + imageName);
        }

        /// <summary>
        /// 科目类别 of the account's database, kept in SysDef.AtypeClass under its name.
        /// </summary>
        public static void LoadAtypeClass(string dbName)
        {
            string connectionString = System.Configuration.ConfigurationManager.ConnectionStrings["CarpaDbConn"].ToString()
                .Replace("Initial Catalog=Master;", string.Format("Initial Catalog={0};", dbName));
            List<TAtypeClass> list = new List<TAtypeClass>();
            using (DbHelper dbHelper = new DbHelper(connectionString, true))
            {
                foreach (DataRow row in dbHelper.ExecuteSQL("Select FullName, TypeID, Direction, BalanceC, InitProp From dbo.T_CW_AtypeClass").Rows)
                    list.Add(new TAtypeClass
                    {
                        acName = row["FullName"].ToString(),
                        acTypeID = row["TypeID"].ToString(),
                        acDirection = row["Direction"].ToString(),
                        acBalanceC = AppUtils.ToInt32(row["BalanceC"]),
                        acInitProp = row["InitProp"].ToString()
                    });
            }
            lock (SysDef.AtypeClass)
                SysDef.AtypeClass[dbName] = list;
        }

        /// <summary>
        /// 内测数据: facts of this installation (versions, registration) for the trace.
        /// </summary>
        public static void SetTrackingInfo(string name, string value)
        {
            System.Diagnostics.Trace.TraceInformation("Tracking {0}={1}", name, value);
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
