/*
 * Serves the log-on page's web methods. It fills the page context, reports whether setup or an
 * account upgrade is still needed, and validates an operator against the chosen account database
 * before recording the session. Each method that opens an account database builds its connection
 * string with CatalogConn, which swaps the Master catalog in the configured CarpaDbConn string for
 * the given name. CheckLogOn is the main path: it resolves the database and account names, patches
 * old login tables, checks the password or device binding, the date, the token, the version and
 * trial limits, then writes session and tracking data and may enable Service Broker. CheckVersion
 * is shared by CheckUpdate and CheckLogOn, and it throws when the database does not belong to this
 * product line.
 */
using System;
using System.Linq;
using Galbenia.Web.Script;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using System.Data.Common;
using ServerCommonLibrary.Proc;

namespace MainFaceServer.SystemInfo
{
    public class LogOnService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();

            // Values placed in Context are handed to the page; target is read from the session,
            // where SetTarget stores it.
            Context["OnlineVerify"]=VersionSystem.OnlineVerify;
            Context["target"] = AppUtils.CurrentSession["target"];
            Context["serverid"] = "";
            Context["BtnSpacer"] = 235;

            Context["servicePath"] = (HttpContext.Request.ApplicationPath != null &&
                 HttpContext.Request.ApplicationPath != "/" ?
                 HttpContext.Request.Url.GetLeftPart(UriPartial.Authority) + HttpContext.Request.ApplicationPath
                 : HttpContext.Request.Url.GetLeftPart(UriPartial.Authority)) + "/PushService.svc";
        }

        [WebMethod, NeedSyncProxy]
        public bool CheckCustomImageExists(string imageName)
        {
            return CommonFunc.CheckCustomImageExists(imageName);
        }

        [WebMethod]/*是否是第一次登录*/
        public bool IsFirstLogon()
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = "Select SubName, SubValue From T_Gbl_SysDataCw Where SubName in ('InitSetup', 'iniover')";
                var dtInitSetup = dbHelper.ExecuteSQL(sql);
                var initSetup = CommonFunc.GetSubValue(dtInitSetup, "initsetup");
                var iniOver = CommonFunc.GetSubValue(dtInitSetup, "iniover");
                // Counts as a first log-on only when InitSetup differs from "T" and iniover
                // differs from "1"; either flag alone marks setup as done.
                return initSetup != "T" && iniOver != "1";
            }
        }

        [WebMethod, NeedSyncProxy]
        public bool ShowSysAccProgress()
        {
            // Progress is shown when no system account exists yet or when the existing one needs
            // updating.
            return !SystemAccCommon.HasSystemAccount() || SystemAccCommon.NeedUpdateSysAccount();
        }

        [WebMethod, NeedSyncProxy]
        public DataTable LoadAccountByUser(string UserName, string PassWord)
        {
            return SystemAccCommon.LoadAccountByUser(UserName, PassWord);
        }

        [WebMethod, NeedSyncProxy]
        public void DeleteSysAdminUser()
        {
            // Errors are swallowed, so the method returns normally whether or not any rows were
            // deleted.
            try
            {
                // Uses the configured string without CatalogConn, since the statement names its
                // target database explicitly.
                var conn = ConfigurationManager.ConnectionStrings["CarpaDbConn"].ToString();
                using (var dbHelper = new DbHelper(conn, true))
                {
                    // The DB_ID guard turns this into a no-op on servers where that database does
                    // not exist.
                    string sql = @"if DB_ID('IndustryTradeSystem') IS NOT NULL
                                    Delete From IndustryTradeSystem.dbo.LoginUser Where	TypeId = '00000'";
                    dbHelper.ExecuteNonQuerySQL(sql);
                }//using
            }
            catch { }
        }

        [NeedSyncProxy, WebMethod]
        public IHashObject CheckUpdate(string accountName)
        {
            // UpdateTag 0 with needUpdate false means no upgrade; 3 and 6 are the two upgrade
            // cases returned below.
            IHashObject ret = new HashObject();
            ret["UpdateTag"] = 0;
            ret["needUpdate"] = false;

            var conn = CatalogConn(accountName);

            using (var dbHelper = new DbHelper(conn, true))
            {
                #region 判断版本
                // The boolean result is ignored here; a foreign database aborts the method through
                // the exception CheckVersion throws.
                CheckVersion(dbHelper);
                #endregion

                #region 判断客户是否超用户数
                // For CMSQ non-trial installs the limit comes from OnlineVerifier when online
                // verification is on, otherwise from DogInfo.
                if (CommonFunc.IsCMSQ() && !ServerCommonLibrary.Common.SysDef.IsTrial)
                {
                    int count = CommonFunc.GetCurrUserCount(dbHelper);
                    int maxCount = VersionSystem.OnlineVerify ? ServerCommonLibrary.OnlineVerify.OnlineVerifier.UserCount : ServerCommonLibrary.Dog.DogInfo.UserCount;
                    // Throws when the operator count exceeds the limit, e.g. 6 operators against
                    // 5; an equal count passes.
                    CommonFunc.CheckError(
                                    CommonFunc.IsCMSQ() && count > maxCount,
                                    "当前所选账套操作员数超过最大用户数限制，不能继续。");
                }
                #endregion

                #region 只支持4000账套自动升级
                var sql = "Select SubName, SubValue From T_Gbl_SysDataCw Where SubName in ('version2', 'version4', 'versionnoDetail')";
                var dt = dbHelper.ExecuteSQL(sql);
                int version2 = AppUtils.ToInt32(CommonFunc.GetSubValue(dt, "version2"));
                string version4 = CommonFunc.GetSubValue(dt, "version4");
                string versionNoDetail = CommonFunc.GetSubValue(dt, "versionnodetail");
                // Accepted window for versionNoDetail: above 20181115 throws as newer than the
                // software and below 20180630 throws as too old, so 20180101 is rejected while
                // 20180630 goes on to the next checks.
                if (AppUtils.ToDouble(versionNoDetail) > 20181115)
                    throw new Exception("当前所选账套版本不能高于软件版本。");

                if (AppUtils.ToDouble(versionNoDetail) < 20180630)//2018.5升级
                    throw new Exception("财贸双全.Net 18.5只能从财贸18.0或更高版本升级，请先将您目前使用的账套升级到财贸双全18.0系列。");

                #region 升级包需要检查是否有未审核的单据
                // At or below 20130125, rows with draft = 4 are counted across five document index
                // tables, and any such row stops the upgrade.
                if (AppUtils.ToDouble(versionNoDetail) <= 20130125)
                {
                    sql = @"select count(1) c from (
                                select 1 as c from DlyndxOrder where draft = 4
                                union all
                                select 1 as c from DlyndxSc where draft = 4
                                union all
                                select 1 as c from T_XunJia_DlyNdx where draft = 4
                                union all
                                select 1 as c from DlyNdxGX where draft = 4
                                union all
                                select 1 as c from Dlyndx where draft = 4
                            )a";
                    if (dbHelper.ExecuteIntSQL(sql) > 0)
                        throw new Exception("当前所选账套中还有未审核的单据，不能继续。");
                }
                #endregion

                // Exact string comparison, so any other stored value, e.g. "20180630", returns
                // UpdateTag 3 before version2 is examined.
                if (!versionNoDetail.Equals("20181115"))
                {
                    ret["UpdateTag"] = 3;
                    ret["needUpdate"] = true;
                    return ret;
                }

                // A version2 of 4000 is treated as 3680 and so passes the threshold; a value under
                // 3680, e.g. 3600, returns UpdateTag 6, while 3680 and above leave ret at no
                // update.
                if (version2 == 4000)
                    version2 = 3680;

                if (version2 < 3680)
                {
                    ret["UpdateTag"] = 6;
                    ret["needUpdate"] = true;
                    return ret;
                }
                #endregion
            }

            return ret;
        }

        #region checkuser


        [NeedSyncProxy, WebMethod]
        public bool CheckVerificationCode(HashObject data)
        {
            // True only when the typed vercode equals the code last issued for vercodeid; the ==
            // comparison is ordinal and case-sensitive.
            return SilverlightUI.GetLastVerificationCode(data.GetValue("vercodeid", "")) == data.GetValue("vercode", "");
        }

        [NeedSyncProxy, WebMethod]
        public bool CheckUserAndPass(string accountName, string eFullName, string passWord)
        {

            // accountName is used directly as the catalog name here, whereas CheckLogOn first
            // resolves a database name.
            var conn = CatalogConn(accountName);
            using (var dbHelper = new DbHelper(conn, true))
            {
                #region 老版本没有UserCode

                string sql;
                // Returns 1 when T_Gbl_LoginUser lacks the UserCode column, which marks an older
                // schema that is patched before the lookup.
                sql = @"if not exists(Select * From syscolumns Where Name = 'UserCode' and [Id] = object_id('T_Gbl_LoginUser')) 
                            Select 1 
                        Else 
                            Select 0";
                if (dbHelper.ExecuteIntSQL(sql) == 1)
                {
                    // Adds UserCode and FullName with empty defaults; each column has its own
                    // guard, so a table that already has FullName does not fail.
                    sql = @"if not exists(Select * From syscolumns Where Name = 'UserCode' and [Id] = object_id('T_Gbl_LoginUser'))
	                            Alter Table T_Gbl_LoginUser Add UserCode nVarchar(50) Not Null Default('')
                            if not exists(Select * From syscolumns Where Name = 'FullName' and [Id] = object_id('T_Gbl_LoginUser'))
	                            Alter Table T_Gbl_LoginUser Add FullName nVarchar(100) Not Null Default('')";
                    dbHelper.ExecuteNonQuerySQL(sql);

                    // Back-fills the new columns from Employee by matching EtypeId to TypeId;
                    // login rows without a matching employee keep the empty default.
                    sql = @"Update a Set a.UserCode = b.UserCode
	                        From T_Gbl_LoginUser a
		                        Inner Join Employee b On a.EtypeId = b.TypeId

	                        Update a Set a.FullName = b.FullName
	                        From T_Gbl_LoginUser a
		                        Inner Join Employee b On a.EtypeId = b.TypeId";
                    dbHelper.ExecuteNonQuerySQL(sql);
                }

                #endregion

                // Matches either the user code or the full name. PWDCOMPARE checks the plain
                // password against the stored hash, and a NULL stored password is compared as the
                // hash of an empty string, so such users match an empty password; ISNULL(..., 0)
                // turns an unrecognised hash into a mismatch.
                sql = @"SELECT TOP 1 a.EtypeId as TypeId, a.fullname, a.IsManager
                        FROM dbo.T_GBL_LoginUser a
                        WHERE (a.UserCode = @UserName OR a.FullName = @UserName)
                            AND ISNULL(PWDCOMPARE(@PassWord, ISNULL(a.password, PWDENCRYPT(''))), 0) = 1";
                dbHelper.AddParameter("@UserName", eFullName);
                dbHelper.AddParameter("@PassWord", passWord);

                var dr = CommonFunc.ExecuteFirstRowSQL(dbHelper, sql);
                // The method itself only returns true; a failed match is reported through
                // CheckError.
                CommonFunc.CheckError(dr == null, "登录失败，请检查用户或密码是否正确。");

                return true;
            }
        }

        [NeedSyncProxy, WebMethod]
        public string GetDBNameFromAccountName(string accountName)
        {
            return SystemAccCommon.GetDbNameFromAccountName(accountName);
        }

        [NeedSyncProxy, WebMethod]
        public string GetAccountNameFromDbName(string dbName)
        {
            return SystemAccCommon.GetAccountNameFromDbName(dbName);
        }


        /// <summary>
        /// Performs the full log-on for one operator and returns retCode with OperatorName: retCode
        /// 0 means success, and a non-zero retCode comes from CheckToKen's negative result or from
        /// CheckVersion; other failures surface through CheckError or thrown exceptions.
        /// </summary>
        [WebMethod]
        public IHashObject CheckLogOn(
            string dbName,
            string accountName,
            string etypeidOrName, string passWord,
            string logOnDate, string localIp, string localName, string localIpList,
            HashObject param, bool checkPass, bool ACheckPhoneId, string AClientId)
        {
            IHashObject ret = new HashObject();
            ret["retCode"] = 0;
            ret["OperatorName"] = "";

            bool needRestart = false;
            bool isClientRun = param.GetValue<bool>("isClientRun");

            #region 取得用于登录的参数
            int zt = 0;

            // Either name may be blank, and the blank one is derived from the other; zt is looked
            // up from accountName only when dbName is blank, otherwise from dbName.
            if (string.IsNullOrEmpty(dbName))
            {
                dbName = SystemAccCommon.GetDbNameFromAccountName(accountName);
                zt = SystemAccCommon.GetZtNoFromAccountName(accountName);
            }
            else
            {
                if (string.IsNullOrEmpty(accountName))
                {
                    accountName = SystemAccCommon.GetAccountNameFromDbName(dbName);
                    zt = SystemAccCommon.GetZtNoFromDbName(dbName);
                }
                else
                    zt = SystemAccCommon.GetZtNoFromDbName(dbName);
            }

            // Unlike CheckUserAndPass, the catalog here is the resolved database name, not the
            // account name.
            var conn = CatalogConn(dbName);
            #endregion

            using (var dbHelper = new DbHelper(conn, true))
            {
                string sql;
                #region 老版本没有UserCode

                // Same old-schema patch as in CheckUserAndPass, so either entry point upgrades the
                // table before it is queried.
                sql = @"if not exists(Select * From syscolumns Where Name = 'UserCode' and [Id] = object_id('T_Gbl_LoginUser')) 
                            Select 1 
                        Else 
                            Select 0";
                if (dbHelper.ExecuteIntSQL(sql) == 1)
                {
                    sql = @"if not exists(Select * From syscolumns Where Name = 'UserCode' and [Id] = object_id('T_Gbl_LoginUser'))
	                            Alter Table T_Gbl_LoginUser Add UserCode nVarchar(50) Not Null Default('')
                            if not exists(Select * From syscolumns Where Name = 'FullName' and [Id] = object_id('T_Gbl_LoginUser'))
	                            Alter Table T_Gbl_LoginUser Add FullName nVarchar(100) Not Null Default('')";
                    dbHelper.ExecuteNonQuerySQL(sql);

                    sql = @"Update a Set a.UserCode = b.UserCode
	                        From T_Gbl_LoginUser a
		                        Inner Join Employee b On a.EtypeId = b.TypeId

	                        Update a Set a.FullName = b.FullName
	                        From T_Gbl_LoginUser a
		                        Inner Join Employee b On a.EtypeId = b.TypeId";
                    dbHelper.ExecuteNonQuerySQL(sql);
                }

                #endregion

                // With checkPass the operator is found by code or name plus password; without it
                // the caller passes the EtypeId directly and no password is checked, and the
                // device binding below is then enforced.
                if (checkPass)
                {
                    sql = @"SELECT TOP 1 a.EtypeId as typeid, a.fullname, a.IsManager, a.usercode
                               FROM dbo.T_GBL_LoginUser a
                               WHERE (a.UserCode = @UserName OR a.FullName = @UserName)
                                   AND ISNULL(PWDCOMPARE(@PassWord, ISNULL(a.password, PWDENCRYPT(''))), 0) = 1";
                    dbHelper.AddParameter("@UserName", etypeidOrName);
                    dbHelper.AddParameter("@PassWord", passWord);                    
                }
                else
                {
                    sql = @"Select a.EtypeId as typeid, a.fullname, a.usercode, a.IsManager From T_GBL_LoginUser a Where a.EtypeId = @etypeid";
                    dbHelper.AddParameter("@etypeid", etypeidOrName);
                }

                var dr = CommonFunc.ExecuteFirstRowSQL(dbHelper, sql);
                CommonFunc.CheckError(dr == null, "登录失败，请检查用户或密码是否正确。");

                // Runs when the client asks for a device check or skips the password: the
                // operator's row must carry exactly AClientId, otherwise log-on fails.
                if (ACheckPhoneId || !checkPass)//检查是否 设备绑定过账套和操作员
                {
                    sql = @"if exists(Select 1 From T_Gbl_LoginUser Where EtypeId = @EtypeId and ClientId = @ClientId)
                                Select 1 
                            Else 
                                Select 0";
                    dbHelper.AddParameter("@EtypeId", etypeidOrName);
                    dbHelper.AddParameter("@ClientId", AClientId);
                    CommonFunc.CheckError(dbHelper.ExecuteIntSQL(sql) == 0, "登录失败，当前扫描所用设备与操作员最终绑定的设备不一致。");
                }
                // logOnDate must be in yyyy-MM-dd form to match the server's date; a mismatch is
                // an error only when the T_Gbl_SysCon row with ConId 173 has Stats = 1.
                if (!logOnDate.Equals(DateTime.Now.ToString("yyyy-MM-dd")))
                {
                    sql = @"if exists(Select 1 From T_Gbl_SysCon Where ConId = 173 and Stats = 1) Select 1 Else Select 0";
                    CommonFunc.CheckError(dbHelper.ExecuteIntSQL(sql) == 1, "登录失败，当前登录日期与服务器日期不一致。");
                }
                string eTypeId = dr["typeid"].ToString();
                // A negative token code ends log-on before any session state is written, and it is
                // passed back to the client as retCode.
                int tokenCode = CommonFunc.CheckToKen(dbHelper, param.GetValue<bool>("isken"), param.GetValue<string>("passcode"), param.GetValue<bool>("hasinstallcontrol"), eTypeId);

                if (tokenCode < 0)
                {
                    ret["retCode"] = tokenCode;
                    ret["OperatorName"] = "";
                    return ret;
                }

                #region 财贸双全版本检查
                if (!CheckVersion(dbHelper))
                {
                    ret["retCode"] = -1;
                    ret["OperatorName"] = "";
                    return ret;
                }

                #endregion

                // An existing session keeps its log-on GUID, so a repeated log-on reuses it; a new
                // GUID is made only when the session has none.
                string currentGuid = AppUtils.CurrentSession["CurrentGuid"] != null ? CurrentUser.GetCurrentLogOnGuid() : Guid.NewGuid().ToString();

                #region 试用版检查
                // Trial installs without online verification are refused once GetExpired reports
                // the account's record counts above its limit.
                if (!VersionSystem.OnlineVerify && ServerCommonLibrary.Common.SysDef.IsTrial)
                    CommonFunc.CheckError(GetExpired(dbHelper),
                                "您使用的软件已经过期，请更换正版软件。");
                #endregion

                string etypeId = dr["typeid"].ToString();

                // Points AppUtils.ConnectionString at the chosen database before the session and
                // registration helpers below run.
                AppUtils.ConnectionString = conn;

                // Filled from the matched row; PubAccountFormally starts at 1 and may be set to 0
                // by the group check or replaced by SysAccountFormally below.
                var currentUser = new CurrentUser();
                currentUser.TypeId = etypeId;
                currentUser.FullName = dr["fullname"].ToString();
                currentUser.UserCode = dr["usercode"].ToString();
                // ismanager must hold an integer, since int.Parse throws on any other text.
                currentUser.IsAdmin = int.Parse(dr["ismanager"].ToString());
                currentUser.LogOnDate = logOnDate;
                currentUser.PubDataBaseName = dbName;
                currentUser.PubAccountName = accountName;
                currentUser.PubAccountFormally = 1;
                currentUser.LogOnGuid = currentGuid;
                currentUser.PubDataBaseOrder = zt;


                // RegFlag comes from the same source as the user limit in CheckUpdate: the online
                // verifier or DogInfo.
                int regFlag = VersionSystem.OnlineVerify ? ServerCommonLibrary.OnlineVerify.OnlineVerifier.RegFlag : ServerCommonLibrary.Dog.DogInfo.RegFlag;
                if (regFlag == 1)
                    CommonFunc.SetRegData(dbHelper);

                CommonFunc.GetTipSysCon(dbHelper);

                #region 修改CurrentSession
                // These session keys carry the chosen database, the account and the client's
                // addresses for later requests; wanip is the address the server sees, while
                // localIp and localName are what the client reported.
                AppUtils.CurrentSession["dbName"] = dbName;
                AppUtils.CurrentSession["AccountName"] = accountName;
                AppUtils.CurrentSession["CurrOperatorName"] = currentUser.FullName;
                AppUtils.CurrentSession["IsLoadedFlag"] = true;
                AppUtils.CurrentSession["wanip"] = HttpContext.Request.UserHostAddress;
                AppUtils.CurrentSession["localIp"] = localIp;
                AppUtils.CurrentSession["localName"] = localName;
                #endregion

                #region 内测数据

                // Records the SQL Server version string and the BS main version as tracking data.
                sql = "Select @@Version";
                var sqlDbVersion = dbHelper.ExecuteScalerSQL(sql).ToString();
                CommonFunc.SetTrackingInfo("SqlDbVersion", sqlDbVersion);
                CommonFunc.SetTrackingInfo("MainVersion", "BS");

                #endregion

                #region 集团总店账套检查及记录
                // A CompanyFlag of 1 or 2 sets isBranch; only the value 1 also runs the
                // head-record update below.
                sql = @"if exists(Select 1 From T_Gbl_SysDataCw Where SubName = 'CompanyFlag' and SubValue in ('1', '2'))
                            Select 1
                        Else
                            Select 0";
                bool isBranch = dbHelper.ExecuteIntSQL(sql) == 1;

                if (isBranch)
                {
                    #region 将当前账套名称记录到总店上
                    sql = @"if exists(Select 1 From T_Gbl_SysDataCw Where SubName = 'CompanyFlag' and SubValue = '1')
                                Select 1
                            Else
                                Select 0";
                    // With CompanyFlag 1 this database records itself as ParentDB and writes its
                    // name on the head company row and on login rows whose DBName is still empty.
                    if (dbHelper.ExecuteIntSQL(sql) == 1)
                    {
                        CommonFunc.SetSysValue(dbHelper, "ParentDB", dbName);

                        sql = @"Update T_Inf_AffiliatedAgency_Company_24881 Set DBName = @DBName Where IsHeaderCompany = 1

                                Update T_Inf_AffiliatedAgency_LoginUser_24881 Set DBName = @DBName Where DBName = ''";
                        dbHelper.AddParameter("@DBName", dbName);
                        dbHelper.ExecuteNonQuerySQL(sql);
                    }
                    #endregion

                    #region 判断账套是否正式
                    sql = @"Select SubValue From T_Gbl_Sysdatacw Where SubName = 'ParentDB'";
                    // Reads ParentDB, which for CompanyFlag 1 was just set to this database's own
                    // name.
                    var dataRow = CommonFunc.ExecuteFirstRowSQL(sql);
                    if (dataRow != null)
                    {
                        string headDbName = dataRow["subvalue"].ToString();

                        // Queries the head database named in ParentDB, bracket-quoted with ]
                        // doubled, e.g. a]b becomes [a]]b]; a row with IsStop = 1 for this branch
                        // marks the account as not formal.
                        sql = @"if exists(Select 1 From [" + headDbName.Replace("]", "]]") + @"]..T_Inf_AffiliatedAgency_Company_24881 Where IsStop = 1 and DBName = @BranchDBName)
                                    Select 1
                                Else
                                    Select 0";
                        dbHelper.AddParameter("@BranchDBName", dbName);
                        if (dbHelper.ExecuteIntSQL(sql) == 1)
                            currentUser.PubAccountFormally = 0;
                    }
                    #endregion
                }//~if(isBranch)
                #endregion

                #region 修改DataCW表
                // Only online-verified non-trial installs enforce the account count, and only for
                // databases outside a group; group members skip it and keep the flag set above.
                if (VersionSystem.OnlineVerify)
                {
                    if (!ServerCommonLibrary.Common.SysDef.IsTrial)
                    {
                        if (!isBranch)
                        {
                            int dbCount = SystemAccCommon.FormallyAccountCount();//查账套数当前是否超限
                            // Fails when the number of formal accounts exceeds AccountCount, e.g.
                            // 4 against a limit of 3, and the message names both numbers.
                            CommonFunc.CheckError(dbCount > ServerCommonLibrary.OnlineVerify.OnlineVerifier.AccountCount,
                                                string.Format("服务器做账账套({0}个)已超过最大允许数({1}个)，请联系管理员处理。",
                                                              dbCount, ServerCommonLibrary.OnlineVerify.OnlineVerifier.AccountCount));
                            currentUser.PubAccountFormally = SystemAccCommon.SysAccountFormally(dbName);
                        }

                        // Tracking values come from the online verifier; MachineID fills both
                        // DogNo and UserCardNo here.
                        CommonFunc.SetTrackingInfo("DogNo", ServerCommonLibrary.OnlineVerify.OnlineVerifier.MachineID);
                        CommonFunc.SetTrackingInfo("DogMaxCount", ServerCommonLibrary.OnlineVerify.OnlineVerifier.UserCount.ToString());
                        CommonFunc.SetTrackingInfo("UserCardNo", ServerCommonLibrary.OnlineVerify.OnlineVerifier.MachineID);
                        CommonFunc.SetTrackingInfo("RegCompany", ServerCommonLibrary.OnlineVerify.OnlineVerifier.Company); //注册公司
                        CommonFunc.SetTrackingInfo("RegArea", ServerCommonLibrary.OnlineVerify.OnlineVerifier.Area); //注册地区
                        CommonFunc.SetTrackingInfo("FristDate", ServerCommonLibrary.OnlineVerify.OnlineVerifier.FirstDate); //首次注册日期
                        CommonFunc.SetTrackingInfo("RegDate", ServerCommonLibrary.OnlineVerify.OnlineVerifier.RegisterDate); //最近一次注册日期
                    }
                }
                else
                {
                    // This path checks the session's isTrial flag rather than SysDef.IsTrial.
                    if (!AppUtils.ToBoolean(AppUtils.CurrentSession["isTrial"]))
                    {
                        CommonFunc.SetTrackingInfo("DogNo", ServerCommonLibrary.Dog.DogInfo.DogNo);
                        CommonFunc.SetTrackingInfo("DogMaxCount", ServerCommonLibrary.Dog.DogInfo.UserCount.ToString());
                        CommonFunc.SetTrackingInfo("UserCardNo", ServerCommonLibrary.Dog.DogInfo.UserCardNo);
                        CommonFunc.SetTrackingInfo("RegCompany", ServerCommonLibrary.Dog.DogInfo.Company); //注册公司
                        CommonFunc.SetTrackingInfo("RegArea", ServerCommonLibrary.Dog.DogInfo.Area); //注册地区
                        CommonFunc.SetTrackingInfo("FristDate", ServerCommonLibrary.Dog.DogInfo.FirstDate); //首次注册日期
                        CommonFunc.SetTrackingInfo("RegDate", ServerCommonLibrary.Dog.DogInfo.RegDate); //最近一次注册日期
                        // Exceptions from AutoValid are ignored, so log-on continues even when
                        // validation throws.
                        try
                        {
                            var autoValid = new ServerCommonLibrary.Dog.AutoValid(dbName);
                            autoValid.Valid();
                        }
                        catch { }
                    }
                }
                #endregion

                // True only when Service Broker had to be switched on, which moved the database
                // through single-user mode.
                needRestart = EnableServiceBroker(dbHelper, dbName);
            }

            // Switching to single-user mode with ROLLBACK IMMEDIATE ends other connections, so all
            // pools are cleared once the helper is disposed.
            if (needRestart)
                SqlConnection.ClearAllPools();

            ret["retCode"] = 0;
            // OperatorName is read back through CurrentUser rather than taken from the matched
            // row.
            ret["OperatorName"] = CurrentUser.GetCurrentUserName();
            return ret;
        }

        /// <summary>
        /// 账套启用ServiceBroker
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="account"></param>
        /// <returns></returns>
        private bool EnableServiceBroker(DbHelper dbHelper, string account)
        {
            // Any exception, including missing rights, yields false, so log-on goes on without
            // clearing pools.
            try
            {
                // The database name is embedded as a string literal with quotes doubled, e.g.
                // O'Neil becomes 'O''Neil'.
                bool enable = dbHelper.ExecuteIntSQL(
                    string.Format("SELECT CAST(DATABASEPROPERTYEX('{0}', 'IsBrokerEnabled') AS INT)", account.Replace("'", "''"))) == 1;
                if (!enable)
                {
                    // The user ID in the configured CarpaDbConn string becomes the database owner.
                    var build = new SqlConnectionStringBuilder(ConfigurationManager.ConnectionStrings["CarpaDbConn"].ToString());
                    // Switches to single-user mode, rolling back other sessions, so NEW_BROKER and
                    // ENABLE_BROKER can take effect, then sets the owner and TRUSTWORTHY and
                    // returns to multi-user; both names are bracket-quoted with ] doubled.
                    dbHelper.ExecuteNonQuerySQL(
                        string.Format(@"ALTER DATABASE [{0}] SET SINGLE_USER WITH ROLLBACK IMMEDIATE
                        ALTER DATABASE [{0}] SET NEW_BROKER WITH ROLLBACK IMMEDIATE
	                    ALTER DATABASE [{0}] SET ENABLE_BROKER WITH NO_WAIT
	                    ALTER AUTHORIZATION ON DATABASE::[{0}] TO [{1}]
	                    ALTER DATABASE [{0}] SET TRUSTWORTHY ON
                        ALTER DATABASE [{0}] SET MULTI_USER WITH ROLLBACK IMMEDIATE", account.Replace("]", "]]"), build.UserID.Replace("]", "]]")));
                    return true;
                }
                return false;
            }
            catch { return false; }
        }

        private bool GetExpired(DbHelper dbHelper)
        {
            string sql = @"Select Count(*) as Cunt From 
                                (Select VchType, VchCode, DlyOrder From DlyBuy
                                 Union All
                                 Select VchType, VchCode, DlyOrder From DlySale
                                 Union All
                                 Select VchType, VchCode, DlyOrder From DlyOther) as aaa";
            string sql1 = "Select Count(*) as Cunt From T_CW_Dly";
            // Reports expiry when either the combined rows of DlyBuy, DlySale and DlyOther or the
            // rows of T_CW_Dly number more than 513; exactly 513 still counts as not expired.
            return (dbHelper.ExecuteIntSQL(sql) > 513 || dbHelper.ExecuteIntSQL(sql1) > 513);
        }
        private bool GetExpired(string accountName)
        {
            // The catalog is swapped by a literal replace of "Initial Catalog=Master;", so the
            // account is targeted only when the configured string contains that exact text.
            var conn = ConfigurationManager.ConnectionStrings["CarpaDbConn"].ToString().Replace("Initial Catalog=Master;", string.Format("Initial Catalog={0};", accountName));
            using (var dbHelper = new DbHelper(conn, true))
                return GetExpired(dbHelper);
        }

        [NeedSyncProxy, WebMethod]
        public int GetPassLevel()
        {
            // Returns the current operator's pass_level, or -1 when no row has the current user
            // id; a non-integer value makes int.Parse throw.
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = @"Select pass_code, pass_have, pass_level From T_GBL_LoginUser Where EtypeId = @EtypeId";
                dbHelper.AddParameter("@EtypeId", CurrentUser.GetCurrentUserId());
                var dt = dbHelper.ExecuteSQL(sql);
                if (dt.Rows.Count > 0)
                    return int.Parse(dt.Rows[0]["pass_level"].ToString());

                return -1;
            }
        }

        /// <summary>
        /// Allows one account and one set of operators per client machine, where a machine is
        /// identified by local IP, local name and the request's WAN address; it then updates or
        /// adds this session's entry in the shared LogonUserList.
        /// </summary>
        private void CheckAllowChangeDB(string accountName, string eTypeId, string guid, string localIp, string localName)
        {
            LogonUserFunc.ClearOutLine();
            string wanIP = HttpContext.Request.UserHostAddress;
            string dbName = LogonUserFunc.GetLocalUserDataBaseName(localIp, localName, wanIP);
            int etypeCount = LogonUserFunc.GetLocalEtypeCount(dbName, guid, localIp, localName, wanIP);
            // Refuses when the machine already has operators in another database; an empty dbName
            // means the machine has none.
            CommonFunc.CheckError(dbName != accountName && dbName != "" && etypeCount > 0,
                            "该主机已登录其他账套，不能再登录所选账套。");
            // A different operator is refused unless it is the session's own online operator or is
            // already listed for this machine and account.
            CommonFunc.CheckError(!CheckNowLogon(eTypeId) && etypeCount > 0
                && !LogonUserFunc.ContainsLocalEtype(accountName, eTypeId, localIp, localName, wanIP),
                             "该主机已登录其他操作员，不能再登录所选操作员。");
            LogonUserType logonUser = LogonUserFunc.FindLogonUser(guid);
            if (logonUser != null)
            {
                logonUser.eTypeid = eTypeId;
                logonUser.dataBaseName = accountName;
            }
            else
            {
                // The shared list is locked while a new entry is added.
                lock (LogonUserFunc.LogonUserList)
                LogonUserFunc.LogonUserList.Add(new LogonUserType() { eTypeid = eTypeId, dataBaseName = accountName, guid = guid, localIP = localIp, localName = localName, wanIP = wanIP });
            }
        }


        /// <summary>
        /// 检查当前是否是已登录操作员
        /// </summary>
        private bool CheckNowLogon(string eTypeid)
        {
            // Without a session GUID there is no current operator to compare.
            if (AppUtils.CurrentSession["CurrentGuid"] == null)
                return false;
            else
            {
                LogonUserType logonUser = LogonUserFunc.FindLogonUser(CurrentUser.GetCurrentLogOnGuid());
                bool isOnLine = false;
                if (logonUser != null)
                    isOnLine = logonUser.IsOnLine();

                // True only when eTypeid is the session's operator and that operator's list entry
                // is online; a missing entry counts as offline.
                if (eTypeid == CurrentUser.GetCurrentUserId() && isOnLine)
                    return true;
                else
                    return false;
            }

        }

        public bool CheckPasswordIsRight(string userId, string userPass, string connectStr)
        {
            object[] paras = new object[] { userId, userPass };

            // Returns true only when the procedure wrapper returns exactly 1.
            return SystemInfoProc.P_Gbl_CheckPassword(paras, connectStr) == 1;
        }

        #endregion

        [NeedSyncProxy, WebMethod]
        public void SetConnectionString(string accountName)
        {
            // A null or empty account leaves the current connection string unchanged.
            if (!string.IsNullOrEmpty(accountName))
                AppUtils.ConnectionString = CatalogConn(accountName);
        }

        private static string CatalogConn(string dbName)
        {
            // SqlConnectionStringBuilder renders the name as an Initial Catalog pair and quotes it
            // when it contains separators; e.g. Acc01 puts "Initial Catalog=Acc01;" in place of
            // "Initial Catalog=Master;". A null name becomes an empty catalog, and a configured
            // string without that exact text is returned unchanged.
            var catalog = new SqlConnectionStringBuilder { InitialCatalog = dbName ?? "" };
            return ConfigurationManager.ConnectionStrings["CarpaDbConn"].ToString().Replace("Initial Catalog=Master;", catalog.ConnectionString + ";");
        }

        /// <summary>
        /// Confirms that the database belongs to this product: the version2 and versionno rows must
        /// exist, versionno must start with GJPCW in any case, and version2 must be at most 4000;
        /// it returns true or throws.
        /// </summary>
        private bool CheckVersion(DbHelper dbHelper)
        {
            try
            {
                int version2;
                string versionNo;
                var sql = "Select SubName, SubValue From T_Gbl_SysDataCw Where SubName in ('version2', 'versionno', 'InitSetup', 'iniover')";
                var dt = dbHelper.ExecuteSQL(sql);
                var rows = dt.Select("subname = 'version2'");
                if (rows != null && rows.Length > 0)
                    version2 = AppUtils.ToInt32(rows[0]["subvalue"].ToString());
                else
                    throw new Exception(string.Format("你连接的不是{0}的账套，请选择正确的账套。", "《管家婆》财贸双全.Net"));
                rows = dt.Select("subname = 'versionno'");
                if (rows != null && rows.Length > 0)
                    versionNo = rows[0]["subvalue"].ToString();
                else
                    throw new Exception(string.Format("你连接的不是{0}的账套，请选择正确的账套。", "《管家婆》财贸双全.Net"));
                // Substring(0, 5) needs at least five characters, so a shorter versionno throws,
                // and the catch passes on its message.
                if (!(versionNo.Substring(0, 5).ToUpper().Equals("GJPCW") && version2 <= 4000))
                    throw new Exception(string.Format("你连接的不是{0}的账套，请选择正确的账套。", "《管家婆》财贸双全.Net"));

                // For any version2 other than 3680, TradeId is set to 5, or to 2 when IsGM, while
                // setup is unfinished, meaning InitSetup is not "T" and iniover is not "1".
                if (version2 != 3680)
                {
                    string sqlTradeId = "5";
                    if (CommonFunc.IsGM())
                        sqlTradeId = "2";

                    rows = dt.Select("subname = 'initsetup'");
                    var rows1 = dt.Select("subname = 'iniover'");
                    if (!rows[0]["subvalue"].ToString().Equals("T") && !rows1[0]["subvalue"].ToString().Equals("1"))
                    {
                        sql = @"Update T_Gbl_SysDataCw Set SubValue = '{0}' Where SubName = 'TradeId'";
                        dbHelper.ExecuteNonQuerySQL(string.Format(sql, sqlTradeId));
                    }
                    // Versions outside the CMSQ band, e.g. version2 600, must have their TradeId
                    // listed in ProductTradesUpgrade for main version CMSQ.
                    if (!CheckInAccountSeries(version2))
                    {
                        sql = @"if exists(Select 1 From ProductTradesUpgrade p Inner Join T_Gbl_SysDataCw t On p.TradeId = Cast(t.SubValue as Int) Where MainVersion = @MainVersion and t.SubName = 'TradeId')
                                Select 1
                            Else
                                Select 0";
                        dbHelper.AddParameter("@MainVersion", "CMSQ");
                        if (dbHelper.ExecuteIntSQL(sql) == 0)
                            throw new Exception(string.Format("你连接的不是{0}的账套，请选择正确的账套。", "《管家婆》财贸双全.Net"));
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                // Rethrows with the message only, so callers see the original text.
                throw new Exception(e.Message);
            }
        }

        private bool CheckInAccountSeries(int APubVersion2)
        {
            string mainVersion = "";
            // Maps version2 to a series: 4680 and above is GM, 880 through 4679 is CMSQ, and below
            // 880 is GL; e.g. 3680 is CMSQ and 500 is GL.
            if (APubVersion2 >= 4680)
                mainVersion = "GM";
            else if (APubVersion2 >= 880)
                mainVersion = "CMSQ";
            else
                mainVersion = "GL";
            return mainVersion.Equals("CMSQ");
        }

        [NeedSyncProxy, WebMethod]
        public void SetTarget(string target)
        {
            // Stored for Initialize, which copies it into the page context.
            AppUtils.CurrentSession["target"] = target;
        }

        [WebMethod]
        public IHashObject GetSoftwareExpired(string accountName)
        {
            IHashObject ret = new HashObject();
            // Without online verification the result is an empty object. istrial is true only for
            // a trial install whose account GetExpired finds over its limit, and expired covers
            // both the Expired and BeEliminated verifier results.
            if (VersionSystem.OnlineVerify)
            {
                ret["istrial"] = ServerCommonLibrary.Common.SysDef.IsTrial && GetExpired(accountName);
                ret["expiredday"] = ServerCommonLibrary.OnlineVerify.OnlineVerifier.ExpiredDay;
                ret["expired"] = (ServerCommonLibrary.OnlineVerify.OnlineVerifier.Result == ServerCommonLibrary.OnlineVerify.OnlineVerifier.VerifyResult.Expired ||
                                ServerCommonLibrary.OnlineVerify.OnlineVerifier.Result == ServerCommonLibrary.OnlineVerify.OnlineVerifier.VerifyResult.BeEliminated);
            }
            return ret;
        }
    }
}
