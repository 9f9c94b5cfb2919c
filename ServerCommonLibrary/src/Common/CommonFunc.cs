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

        #region 基本资料与账期 (source inferred: see each member)
        /// <summary>
        /// 存货税率: the goods' Tax (the column the goods' save procedure takes as @Tax); the
        /// system rate AllRate when the goods have none.
        /// </summary>
        public static double GetPtypeTaxRate(string ptypeId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@PtypeId", ptypeId);
                object tax = dbHelper.ExecuteScalerSQL("Select Tax From Ptype Where TypeId = @PtypeId");
                if (tax == null || tax == DBNull.Value)
                    return Func.ToTotal(GetSysValue(dbHelper, "AllRate"));
                return Func.ToTotal(tax);
            }
        }

        /// <summary>
        /// 存货图片: the goods' pictures (PtypeGraph -> xw_image), put in the upload store that
        /// GoodsImage.gspx serves, under keys prefix1..prefix3 by their picture slot.
        /// </summary>
        public static HashObject GetPtypeImage(string ptypeId, string keyPrefix)
        {
            HashObject result = new HashObject();
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@PtypeId", ptypeId);
                DataTable dt = dbHelper.ExecuteSQL(@"Select g.GraphOrder, i.Image From PtypeGraph g
                                                     Inner Join xw_image i On i.ord = g.xwImageOrder Where g.Ptypeid = @PtypeId");
                foreach (DataRow row in dt.Rows)
                {
                    byte[] image = row["Image"] as byte[];
                    if (image == null)
                        continue;
                    string name = Guid.NewGuid().ToString("N") + ".png";
                    ImageOperate.AddUploadGoodsImage(name, image);
                    result[keyPrefix + row["GraphOrder"]] = name;
                }
            }
            return result;
        }

        /// <summary>
        /// 往来单位预设价格的名称, as the Btype queries name PrePrice: a supplier's (isclient 0)
        /// purchase price or a customer's sale price.
        /// </summary>
        public static string GetBtypePrePriceName(int prePrice, int isClient)
        {
            string[] names = isClient == 0
                ? new[] { "最新采购价", "本供应商上次采购价", "不使用预设采购价" }
                : new[] { "最新售价", "本客户最新售价", "使用一级批发价", "使用二级批发价", "使用三级批发价", "使用四级批发价", "使用五级批发价", "使用参考零售价", "不使用预设售价" };
            return prePrice >= 0 && prePrice < names.Length ? names[prePrice] : "";
        }

        /// <summary>
        /// 月末已结: the bill date lies in a period before the current business period (JxcPeriod).
        /// </summary>
        public static bool IsEndPeriod(string billDate)
        {
            int period = MonthCommon.DateToSixPeriod(billDate);
            return period != 0 && period < GetJxcPeriod();
        }

        /// <summary>
        /// The date lies in a period not yet closed: the current business period or after it.
        /// </summary>
        public static bool CheckDateInDisCheckOutPeriod(string date)
        {
            return MonthCommon.DateToSixPeriod(date) >= GetJxcPeriod();
        }

        /// <summary>
        /// 当前进销存账期 (six-digit), as MonthCommon reads it.
        /// </summary>
        public static int GetJxcPeriod1()
        {
            return AppUtils.ToInt32(MonthCommon.GetCurrentJxcPeriodSix());
        }

        /// <summary>
        /// 单据默认科目: the first leaf account (atypecw) that is in use.
        /// </summary>
        public static IHashObject GetBillAtypePropertyFirstLeafId(DbHelper dbHelper)
        {
            DataRow row = dbHelper.ExecuteFirstRowSQL("Select Top 1 TypeID as atypeid, FullName as afullname From atypecw Where SonNum = 0 and Deleted <> 1 Order By TypeID");
            IHashObject result = new HashObject();
            result["atypeid"] = row == null ? "" : row["atypeid"].ToString();
            result["afullname"] = row == null ? "" : row["afullname"].ToString();
            return result;
        }

        /// <summary>
        /// The full name of a base-info record (typeid, fullname of its table).
        /// </summary>
        public static string GetBasicFullName(string typeId, string tableName, string mode)
        {
            CheckError(!System.Text.RegularExpressions.Regex.IsMatch(tableName ?? "", "^[A-Za-z_][A-Za-z0-9_]*$"), "基本资料表名无效。");
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@TypeId", typeId);
                object value = dbHelper.ExecuteScalerSQL(string.Format("Select FullName From {0} Where TypeID = @TypeId", tableName));
                return value == null ? "" : value.ToString();
            }
        }

        /// <summary>
        /// The right to see and change cost and profit in the function's report: its ViewCost right.
        /// </summary>
        public static bool CheckModifyTotal(int functionNo)
        {
            return CheckViewCost(functionNo);
        }

        /// <summary>
        /// 数量合计行: shown unless the system value switches it off (0).
        /// </summary>
        public static bool IsShowQtyFooter()
        {
            return GetSysValue("ShowQtyFooter") != "0";
        }

        public static bool IsShowAssistantQtyFooter()
        {
            return GetSysValue("ShowAssistantQtyFooter") != "0";
        }

        /// <summary>
        /// 出纳账已启用: the system value RPInitOver, which locking and unlocking the cashier set.
        /// </summary>
        public static bool CheckRPIniOver()
        {
            return GetSysValue("RPInitOver") == "1";
        }

        /// <summary>
        /// 外币: the currency's row of T_CW_Waibi.
        /// </summary>
        public static DataRow GetForeignInfo(int foreignId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@ForeignId", foreignId);
                return dbHelper.ExecuteFirstRowSQL("Select * From T_CW_Waibi Where Deleted <> 1 and ForeignId = @ForeignId");
            }
        }

        /// <summary>
        /// 对照科目: the account that t_cw_SubjectContrast sets for the item (AP_ID, AR_ID, ...).
        /// </summary>
        public static string GetContrastAtypeId(DbHelper dbHelper, string projectName)
        {
            dbHelper.AddParameter("@ProjectNameEN", projectName);
            object value = dbHelper.ExecuteScalerSQL("Select AtypeID From t_cw_SubjectContrast Where ProjectNameEN = @ProjectNameEN");
            return value == null ? "" : value.ToString();
        }

        public static string GetContrastAtypeId(string projectName)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
                return GetContrastAtypeId(dbHelper, projectName);
        }

        /// <summary>
        /// 系统信息: the text of a message number (the procedures and rights report only numbers).
        /// </summary>
        public static string GetMessage(int msgNo)
        {
            return string.Format("操作失败（信息号：{0}）。", msgNo);
        }

        /// <summary>
        /// 自定义项3、4 in use (CustomConfig, as the goods lists read their custom items).
        /// </summary>
        public static bool SysUseCustom3or4()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
                return dbHelper.ExecuteIntSQL("Select Count(1) From CustomConfig Where CustomName in ('Custom3', 'Custom4') and Visible = 1") > 0;
        }

        /// <summary>
        /// 发票开户 plug-in registered (T_PlugIn_RegDll, by its caption).
        /// </summary>
        public static bool HasInvoiceOpenAcoountPlugin()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
                return dbHelper.ExecuteIntSQL("Select Count(1) From T_PlugIn_RegDll Where Version = 'BS' and ManageCaption Like N'%发票%'") > 0;
        }

        /// <summary>
        /// 单据提示开关 of this session (GlobalStaticParams.ShowTip*), read from the system values
        /// of the same names.
        /// </summary>
        public static void GetTipSysCon(DbHelper dbHelper)
        {
            DataTable dt = dbHelper.ExecuteSQL(@"Select SubName, SubValue From T_Gbl_SysDataCw Where SubName in ('ShowTipQty', 'ShowTipPrice',
                'ShowTipInOrderQty', 'ShowTipOutOrderQty', 'ShowTipVirtualQty', 'ShowTipOtherQty', 'ShowTipInAuditQty',
                'ShowTipOutAuditQty', 'ShowTipInAuditOrderQty', 'ShowTipOutAuditOrderQty')");
            GlobalStaticParams.ShowTipQty = GetSubValue(dt, "ShowTipQty") == "1";
            GlobalStaticParams.ShowTipPrice = GetSubValue(dt, "ShowTipPrice") == "1";
            GlobalStaticParams.ShowTipInOrderQty = GetSubValue(dt, "ShowTipInOrderQty") == "1";
            GlobalStaticParams.ShowTipOutOrderQty = GetSubValue(dt, "ShowTipOutOrderQty") == "1";
            GlobalStaticParams.ShowTipVirtualQty = GetSubValue(dt, "ShowTipVirtualQty") == "1";
            GlobalStaticParams.ShowTipOtherQty = GetSubValue(dt, "ShowTipOtherQty") == "1";
            GlobalStaticParams.ShowTipInAuditQty = GetSubValue(dt, "ShowTipInAuditQty") == "1";
            GlobalStaticParams.ShowTipOutAuditQty = GetSubValue(dt, "ShowTipOutAuditQty") == "1";
            GlobalStaticParams.ShowTipInAuditOrderQty = GetSubValue(dt, "ShowTipInAuditOrderQty") == "1";
            GlobalStaticParams.ShowTipOutAuditOrderQty = GetSubValue(dt, "ShowTipOutAuditOrderQty") == "1";
        }

        /// <summary>
        /// 注册信息: a registered installation marks the account it opens (system value RegFlag).
        /// </summary>
        public static void SetRegData(DbHelper dbHelper)
        {
            SetSysValue(dbHelper, "RegFlag", "1");
        }

        /// <summary>
        /// 菜单挂接: the plug-in (typename) that each registered plug-in menu action (onclick) runs.
        /// </summary>
        public static IHashObjectList GetAllMenuHook(DbHelper dbHelper)
        {
            return DbHelper.DataTableToObjectList(dbHelper.ExecuteSQL(@"Select OnClick as onclick, Min(ManageName) as typename From T_PlugIn_Menu
                Where Version = 'BS' and IsNull(OnClick, '') <> '' Group By OnClick"));
        }

        /// <summary>
        /// 单据挂接: the plug-in (typename) that handles each plug-in bill type (vchtype).
        /// </summary>
        public static IHashObjectList GetAllBillHook(DbHelper dbHelper)
        {
            return DbHelper.DataTableToObjectList(dbHelper.ExecuteSQL(@"Select Vchtype as vchtype, DllName as typename From T_Inf_PlugIn_Vchtype
                Where MainVersion = 'BS'"));
        }
        #endregion

        #region 财务与单据 (source inferred: see each member)
        /// <summary>
        /// 年度已结账: the twelfth period is checked out (system value CheckOut12).
        /// </summary>
        public static bool IsYearClose()
        {
            return GetSysValue("CheckOut12") == "1";
        }

        /// <summary>
        /// 内定科目: the account that stands for a system account number (SysDef.AID_*), by the
        /// atypecw column SysRow.
        /// </summary>
        public static string GetATypeId(int sysRow)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@SysRow", sysRow);
                object value = dbHelper.ExecuteScalerSQL("Select Top 1 TypeID From atypecw Where SysRow = @SysRow and Deleted <> 1");
                return value == null ? "" : value.ToString();
            }
        }

        /// <summary>
        /// 收入、支出科目: the top-level accounts of those names.
        /// </summary>
        public static string GetShouRUId()
        {
            return GetTopAtypeId("收入");
        }

        public static string GetZhiChuId()
        {
            return GetTopAtypeId("支出");
        }

        private static string GetTopAtypeId(string fullName)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@FullName", fullName);
                object value = dbHelper.ExecuteScalerSQL("Select Top 1 TypeID From atypecw Where ParID = '00000' and FullName = @FullName and Deleted <> 1");
                return value == null ? "" : value.ToString();
            }
        }

        /// <summary>
        /// 余额方向 (mode 0: 借, 贷 or 平) and amount (mode 1: the absolute value) of a balance kept
        /// in the account's own sense: D is a debit account, any other direction a credit one.
        /// </summary>
        public static string GetAtypeDirect(string direction, int mode, double balance, double total)
        {
            if (mode != 0)
                return Math.Abs(total).ToString("0.00");
            if (BasicFun.TotalIsZero(balance))
                return "平";
            bool debit = string.Equals(direction, "D", StringComparison.OrdinalIgnoreCase);
            return (balance > 0) == debit ? "借" : "贷";
        }

        /// <summary>
        /// The end of the day of the date (yyyy-MM-dd 23:59:59).
        /// </summary>
        public static string GetLastDateTime(string date)
        {
            return DateTime.Parse(date).Date.AddDays(1).AddSeconds(-1).ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>
        /// 查询的单据配置: the sale reports have P_XIWA_GetBillConfig read (R) the operator's bill
        /// configuration of the query kind (lMode) before they open, through
        /// OperationReportProc.P_Xiwa_GetBillConfig_Sell; a negative answer stops the report.
        /// </summary>
        public static void CheckBillConfigForQuery(int lMode)
        {
            IHashObject param = new HashObject();
            param["cMode"] = "R";
            param["lMode"] = lMode;
            param["VchType"] = 0;
            param["Custom1"] = 0;
            param["OperatorID"] = CurrentUser.GetCurrentUserId();
            CheckError(Proc.OperationReportProc.P_Xiwa_GetBillConfig_Sell(param) < 0, "读取查询的单据配置失败。");
        }

        /// <summary>
        /// 存货自定义项: the goods' record, whose fields hold its user-defined items.
        /// </summary>
        public static IHashObject GetUserDefined(string ptypeId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@PtypeId", ptypeId);
                return DbHelper.DataTableFirstRowToObject(dbHelper.ExecuteSQL("Select * From Ptype Where TypeID = @PtypeId"));
            }
        }

        /// <summary>
        /// 结算单位 of a business unit (btypeid, bfullname): itself when it settles for itself.
        /// </summary>
        public static IHashObject GetSettleBtype(string btypeId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@BtypeId", btypeId);
                return DbHelper.DataTableFirstRowToObject(dbHelper.ExecuteSQL(@"Select (Case When IsNull(b.SettleBtypeID, '') = '' Then b.TypeID Else settle.TypeID End) as btypeid,
                        (Case When IsNull(b.SettleBtypeID, '') = '' Then b.FullName Else settle.FullName End) as bfullname
                    From Btype b Left Join BType settle On b.SettleBtypeID = settle.TypeID Where b.TypeID = @BtypeId"));
            }
        }

        /// <summary>
        /// The bill's free items (自由项, TBillFreeDomInfo's FreeDom01-16) as columns of the table.
        /// </summary>
        public static void CreateAllFreeDomColumn(DataTable dt)
        {
            foreach (System.Reflection.FieldInfo field in typeof(Bills.TBillFreeDomInfo).GetFields())
                CreateColumn(dt, field.Name, field.FieldType);
        }

        /// <summary>
        /// Hides the columns from one without the right: their values are cleared.
        /// </summary>
        public static void DetailLimit(DataTable dt, string[] columns)
        {
            foreach (string column in columns)
                if (dt.Columns.Contains(column))
                {
                    dt.Columns[column].ReadOnly = false;
                    foreach (DataRow row in dt.Rows)
                        row[column] = DBNull.Value;
                }
        }

        /// <summary>
        /// The table with the listed columns as numbers (double).
        /// </summary>
        public static DataTable SetDataTableNumberColumn(DataTable dt, string columns)
        {
            DataTable result = dt.Clone();
            foreach (string column in columns.Split(','))
                if (result.Columns.Contains(column.Trim()))
                    result.Columns[column.Trim()].DataType = typeof(double);
            foreach (DataRow row in dt.Rows)
                result.ImportRow(row);
            return result;
        }

        /// <summary>
        /// The text cut to length double-width places (a CJK or punctuation character takes two,
        /// an ASCII letter or digit one), with the tail added when it was cut.
        /// </summary>
        public static string SubString(string str, int length, string tail)
        {
            if (length == 0)
                return str;
            int places = 0;
            for (int i = 0; i < str.Length; i++)
            {
                places += str[i] < 0x80 && char.IsLetterOrDigit(str[i]) ? 1 : 2;
                if (places > length * 2)
                    return str.Substring(0, i) + tail;
            }
            return str;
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
