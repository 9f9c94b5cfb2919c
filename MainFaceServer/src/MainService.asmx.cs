/*
 * Builds the data for a web client's main page and answers its later calls. Initialize puts into
 * the page Context the menu tree, the status-bar texts and a push-service address, and it also
 * seeds one default account-setting row for some databases. The web methods then return global
 * settings, permission checks, periods, certificate and feedback data, and the plug-in
 * registration steps. Most methods open their own DbHelper in a using block, add named parameters
 * and then run SQL, so each parameter must be added before the execute call that uses it. The
 * nested GetSystemMenu, LoadSystem and LoadMenu classes turn one menu table into a MenuNode tree,
 * and LoadMenu recurses through the ParentNo links.
 */
using System;
using System.Collections.Generic;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;
using Galbenia.Web;
using ServerCommonLibrary.OnlineVerify;
using System.Data;
using Galbenia.Web.UI;
using System.Net;
using ServerCommonLibrary.Dog;
using ServerCommonLibrary.PlugIn;
using ServerCommonLibrary.Des;
using ServerCommonLibrary.Proc;
namespace MainFaceServer
{
    /// <summary>
    /// Each public method marked WebMethod can be called from the client. Session keys such as
    /// CertCode, SafeCode and isTrial are shared between these calls: GetCertInfo writes some of
    /// them, and GetGlobalData and GetFeedbackParams read them.
    /// </summary>
    public class MainService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            // The GetSystemMenu constructor already reads the whole menu table through ReadData.
            // LoadMenu, called further down, only turns that table into a tree and adds the fixed
            // help, plug-in and frequently-used menus.
            GetSystemMenu menuobj = new GetSystemMenu(AppUtils.ConnectionString,
                                                      CurrentUser.GetCurrentUserId());
            // dbOpened decides what both period bars show: the formatted current periods, or the
            // placeholder text for an account that has not been opened.
            bool dbOpened = CommonFunc.CheckIniOver();
            Context["CurrentUserId"] = CurrentUser.GetCurrentUserId();
            Context["CurrentPubDBName"] = CurrentUser.GetCurrentPubDBName();
            Context["menus"] = menuobj.LoadMenu();
            // With an empty label, FormatBar("", "abc") gives "【abc】". The period bars below put
            // their label in front of the value inside the same brackets.
            Context["logindate"] = FormatBar("", CurrentUser.GetCurrentLogOnDate());
            // The account name goes through CommonFunc.GetMaxString with a limit of 10 and the
            // operator name with a limit of 5 for the bar. The dbnameHint and operatorHing entries
            // keep the full names, as GetCurrentPubAccountName and GetCurrentUserName return them.
            Context["dbname"] = FormatBar("", CommonFunc.GetMaxString(CurrentUser.GetCurrentPubAccountName(), 10));
            Context["dbnameHint"] = CurrentUser.GetCurrentPubAccountName();
            Context["operator"] = FormatBar("", CommonFunc.GetMaxString(CurrentUser.GetCurrentUserName(), 5));
            Context["operatorHing"] = CurrentUser.GetCurrentUserName();
            // GetCurrentJxcPeriodSix and GetCurrentPeriodSix are converted with AppUtils.ToInt32
            // before FormatSimplePeriod formats them. These are evaluated only when dbOpened is
            // true, because the conditional operator skips the branch that is not taken.
            Context["jxcperiod"] = FormatBar("业务期间:", dbOpened ? MonthCommon.FormatSimplePeriod(AppUtils.ToInt32(MonthCommon.GetCurrentJxcPeriodSix())) : "未开账");
            Context["period"] = FormatBar("会计期间:", dbOpened ? MonthCommon.FormatSimplePeriod(AppUtils.ToInt32(MonthCommon.GetCurrentPeriodSix())) : "未开账");
            Context["OnlineVerify"] = VersionSystem.OnlineVerify;
            // This is true only when GetCurrentPubAccountFormally returns exactly 1.
            Context["AccountFormally"] = CurrentUser.GetCurrentPubAccountFormally() == 1;
            // The push-service address is the request's scheme, host and port, followed by the
            // application path when there is one. For an application path "/shop" it ends in
            // "/shop/PushService.svc". For the root path "/" it ends in "/PushService.svc", so no
            // double slash appears.
            Context["servicePath"] = (this.HttpContext.Request.ApplicationPath != null &&
                this.HttpContext.Request.ApplicationPath != "/")
                ? this.HttpContext.Request.Url.GetLeftPart(UriPartial.Authority) +
                this.HttpContext.Request.ApplicationPath + "/" + "PushService.svc"
                : this.HttpContext.Request.Url.GetLeftPart(UriPartial.Authority) + "/" + "PushService.svc";
            // This runs once per page initialization with the current database name, before the
            // database block below.
            CommonFunc.LoadAtypeClass(CurrentUser.GetCurrentPubDBName());
            //处理小微企业青岛注册
            using (DbHelper db = AppUtils.CreateDBHelper())
            {
                // The query gives 1 when a CompanyFlag row with SubValue '1' exists and 0
                // otherwise, so ExecuteIntSQL always sees one scalar.
                string sql = @"if exists(Select 1 From T_Gbl_SysDataCw Where SubName = 'CompanyFlag' and SubValue = '1')
                                    Select 1
                                Else
                                    Select 0";
                // The default account-setting seeding only runs for databases where that flag is
                // set. Other databases skip the whole block.
                if (db.ExecuteIntSQL(sql) == 1)
                {
                    string AtypeIncome = "";
                    string AtypeOutcome = "";
                    string AtypeAR = "";
                    string AtypeAP = "";
                    string AtypePreAR = "";
                    string AtypePreAP = "";
                    // The value of the TradeID system setting chooses which preset code set is
                    // written.
                    int TradeID = AppUtils.ToInt32(CommonFunc.GetSysValue(db, "TradeID"));
                    // TradeID 5 and 8 differ only in the income and outcome codes; the four
                    // receivable and payable codes are the same in both. For any other TradeID the
                    // six variables keep their initial values.
                    if (TradeID == 5)//小微商业青岛
                    {
                        AtypeIncome = "0000600051";
                        AtypeOutcome = "0000700002";
                        AtypeAR = "0000100128";
                        AtypeAP = "0000200208";
                        AtypePreAR = "0000200209";
                        AtypePreAP = "0000100129";
                    }
                    else if (TradeID == 8) //小微制造青岛 
                    {
                        AtypeIncome = "0000500002";
                        AtypeOutcome = "0000600002";
                        AtypeAR = "0000100128";
                        AtypeAP = "0000200208";
                        AtypePreAR = "0000200209";
                        AtypePreAP = "0000100129";
                    }

                    // The insert runs only while the table has no rows at all. This code therefore
                    // adds at most one row, and later logins never overwrite a row that already
                    // exists, even if TradeID has changed since.
                    sql = @"if not exists(Select 1 From T_Inf_AffiliatedAgency_AtypeSetting_24881)
                            Begin
                                INSERT INTO T_Inf_AffiliatedAgency_AtypeSetting_24881(AtypeIncome, AtypeOutcome, AtypeAR, AtypeAP, AtypePreAR, AtypePreAP)
                                Values(@AtypeIncome, @AtypeOutcome, @AtypeAR, @AtypeAP, @AtypePreAR, @AtypePreAP)
                            End";
                    // The parameters go on the same DbHelper that ran the flag query and must all
                    // be added before ExecuteNonQuerySQL. The casts to object pick the object
                    // overload of AddParameter.
                    db.AddParameter("@AtypeIncome", (object)AtypeIncome);
                    db.AddParameter("@AtypeOutcome", (object)AtypeOutcome);
                    db.AddParameter("@AtypeAR", (object)AtypeAR);
                    db.AddParameter("@AtypeAP", (object)AtypeAP);
                    db.AddParameter("@AtypePreAR", (object)AtypePreAR);
                    db.AddParameter("@AtypePreAP", (object)AtypePreAP);
                    db.ExecuteNonQuerySQL(sql);
                }

            }
        }

        /// <summary>
        /// Wraps a label and a value in the corner brackets the status bar uses. For example,
        /// FormatBar("会计期间:", "X") gives "【会计期间:X】".
        /// </summary>
        private string FormatBar(string name, string value)
        {
            return string.Format("【{0}{1}】", name, value);
        }

        [NeedSyncProxy]
        [WebMethod]
        public HashObject GetItemsSource(string SearchString)
        {
            // A trailing % turns the input into a prefix pattern. The search string "ab" becomes
            // "ab%", which P_SearchItem receives as @key.
            string key = SearchString + "%";
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@key", key);
                DataTable dt = dbHelper.ExecuteProcedure("P_SearchItem");
                HashObject jh = new HashObject();
                // The reply carries the result table and also the search string as the caller sent
                // it, without the added %.
                jh["result"] = dt;
                jh["searchstring"] = SearchString;
                return jh;
            }
        }

        #region 自定义图片检测
        [NeedSyncProxy]
        [WebMethod]
        public bool CheckCustomImageExists(string imageName)
        {

            return CommonFunc.CheckCustomImageExists(imageName);
        }
        #endregion

        #region 判断是否登录

        [WebMethod(ReadOnlySession = true)]
        public bool CheckCurrentUser(string etypeid, string dbName)
        {
            // The direct casts expect the session to hold strings under these keys. A value of any
            // other type throws InvalidCastException, while a missing key gives null and leads to
            // the false returns below.
            string sessionEtypeId = (string)AppUtils.CurrentSession["CurrentUserId"];
            string sessionDbName = (string)AppUtils.CurrentSession["CurrentPubDBName"];
            // If either side of a pair is empty, the result is false, so a call with no live
            // session or with no arguments reports false.
            if (string.IsNullOrEmpty(etypeid) || string.IsNullOrEmpty(sessionEtypeId)) return false;
            if (string.IsNullOrEmpty(dbName) || string.IsNullOrEmpty(sessionDbName)) return false;
            // The result is true only when both pairs are present and at least one differs from
            // the session. For example, etypeid "A" with session "B" and equal database names
            // gives true.
            return etypeid != sessionEtypeId || dbName != sessionDbName;
        }
        #endregion

        #region 获取未读消息数

        [WebMethod(ReadOnlySession = true)]
        public int GetNoReadMessageCount()
        {
            // Without a CurrentGuid in the session, 0 is returned without touching the database.
            if (AppUtils.CurrentSession["CurrentGuid"] != null)
                return GetNoReadMessageCount(CurrentUser.GetCurrentUserName());
            else
                return 0;
        }

        /// <summary>
        /// Matches on the receiver column by name. The web method above passes the current user's
        /// name here, not the user id.
        /// </summary>
        public int GetNoReadMessageCount(string receiver)
        {

            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = "select count(1) from T_OA_NotReadMessage where receiver = @receiver";
                dbHelper.AddParameter("@receiver", receiver);
                return dbHelper.ExecuteIntSQL(sql);
            }
        }

        #endregion

        #region 获取自定义报表报表菜单

        [WebMethod]
        public DataTable GetCustomReport(string parno)
        {
            // An empty parno gives an empty table without a database call.
            if (string.IsNullOrEmpty(parno)) return new DataTable();
            List<string> parentNos = new List<string>();
            foreach (string part in parno.Split(','))
            {
                int parentNo;
                // Each comma-separated part has surrounding spaces and single quotes removed and
                // must then parse as an int. One bad part makes the whole call return an empty
                // table. For example, "'12', 34" becomes the list 12, 34, while "12,x" returns
                // empty.
                if (!int.TryParse(part.Trim().Trim('\''), out parentNo)) return new DataTable();
                parentNos.Add(parentNo.ToString());
            }
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The query copies the user's desktop entries under the requested parents into a
                // temp table, limited to functions visible for the given PubVersion. It then
                // deletes fixed function numbers depending on two T_Gbl_SysCon settings and
                // returns the rest ordered by OrderNo.
                string sql = @"select f.Caption, d.FunctionNO, d.OrderNo
                                into #tempMenu
                                from dbo.T_OA_MyDesk d 
                                inner join dbo.T_GBL_FunctionList f on d.FunctionNO = f.FunctionNO
                                where f.ParentNo in({0})
	                                    and d.Etypeid = @EtypeId
                                        and d.FunctionNO in(select FunctionNo from versionFunction
                                                            where Visible = 1 and PubVersion = @PubVersion)
                                
            	                if exists(Select 1 From T_Gbl_SysCon Where ConId = 201 and Stats = 1)
		                                DELETE FROM #tempMenu where FUNCTIONNO in (2141, 2142, 2143)

	                            IF (select [Stats] from t_gbl_syscon where ConID = 88) = 0
	                            BEGIN 
	                              DELETE FROM #tempMenu WHERE FUNCTIONNO IN (1029, 1790, 2236, 1217)
	                            END                                 
                                select Caption, FunctionNO, OrderNo from #tempMenu order by OrderNo
                                drop table #tempMenu
                                ";
                // string.Format runs over the whole SQL text and puts the re-rendered integers
                // into the IN list. Any literal brace added to this SQL later would have to be
                // doubled, or Format throws.
                sql = string.Format(sql, string.Join(",", parentNos.ToArray()));
                dbHelper.AddParameter("@EtypeId", CurrentUser.GetCurrentUserId());
                // The same PubVersion value is used by LoadCurrentFunc.
                dbHelper.AddParameter("@PubVersion", "CMNET");
                return dbHelper.ExecuteSQL(sql);
            }
        }

        #endregion

        #region 初始化全局值

        [WebMethod]
        [NeedSyncProxy]
        public IHashObject GetGlobalData()
        {
            // Collects every setting the client needs once after login into one hash. The keys
            // written here are the names the client reads.
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                IHashObject jh = new HashObject();

                jh["allsyscon"] = CommonFunc.GetAllSysCon(dbHelper);
                jh["allvchtypename"] = CommonFunc.GetAllVchtype(dbHelper);
                jh["logonuserid"] = CurrentUser.GetCurrentUserId();
                jh["logonusercode"] = CurrentUser.GetCurrentUserCode();
                jh["logonusername"] = CurrentUser.GetCurrentUserName();
                jh["logonuserisadmin"] = CurrentUser.GetCurrentIsAdmin();
                jh["logondate"] = CurrentUser.GetCurrentLogOnDate();
                jh["pubztname"] = CurrentUser.GetCurrentPubDBName();
                jh["pubaccountname"] = CurrentUser.GetCurrentPubAccountName();

                jh["serverdate"] = DateTime.Now.ToString("yyyy-MM-dd");
                // In online-verify mode the trial flag comes from SysDef.IsTrial. Otherwise it
                // comes from the session, and that session value is also copied back into
                // SysDef.IsTrial.
                if (VersionSystem.OnlineVerify)
                    jh["isTrial"] = SysDef.IsTrial;
                else
                {
                    jh["isTrial"] = AppUtils.CurrentSession["isTrial"];
                    SysDef.IsTrial = AppUtils.ToBoolean(jh["isTrial"]);
                }

                // The host name is read from DNS and upper-cased only while
                // GlobalStaticParams.HostName is still empty. After that the stored value is kept.
                GlobalStaticParams.HostName = string.IsNullOrEmpty(GlobalStaticParams.HostName) ? Dns.GetHostName().ToUpper()
                                                                                           : GlobalStaticParams.HostName;
                //-----------------------------------------基本信息表

                string sql = @"Select SubName, SubValue From T_Gbl_SysDataCw Where SubName in 
                                ('allrate', 'BillRow', 'iniover', 'inidate',
                                 'companyfullname', 'address', 'tel', 'CurrentYear', 'Msg_BuildBillJpeg', 'PagerPageSize', 'CompanyFlag')";

                // All basic settings come from this one query. GetSubValue then picks each value
                // by SubName.
                var dt = dbHelper.ExecuteSQL(sql);

                jh["taxrate"] = AppUtils.ToDouble(CommonFunc.GetSubValue(dt, "allrate"));
                jh["defaultrowcount"] = AppUtils.ToInt32(CommonFunc.GetSubValue(dt, "billrow"));
                // iniover comes from GlobalStaticParams.IniOver, not from the row this query
                // returns.
                jh["iniover"] = GlobalStaticParams.IniOver;

                jh["inidate"] = CommonFunc.GetSubValue(dt, "inidate");
                // An empty inidate falls back to the user's logon date.
                jh["inidate"] = string.IsNullOrEmpty(jh["inidate"].ToString()) ? CurrentUser.GetCurrentLogOnDate() : jh["inidate"];

                jh["companyname"] = CommonFunc.GetSubValue(dt, "companyfullname");
                jh["address"] = CommonFunc.GetSubValue(dt, "address");
                jh["telephone"] = CommonFunc.GetSubValue(dt, "tel");

                jh["currentyear"] = GlobalStaticParams.CurrentYear.ToString();
                // Only the exact text "T" turns this on; Equals here is case-sensitive.
                jh["BuildBillJpeg"] = CommonFunc.GetSubValue(dt, "Msg_BuildBillJpeg").Equals("T");
                jh["TipTime"] = CommonFunc.GetTipTime(dbHelper);
                // CompanyFlag is sent as a number, which is the same setting Initialize tests
                // against '1'.
                jh["CompanyFlag"] = AppUtils.ToInt32(CommonFunc.GetSubValue(dt, "CompanyFlag"));

                CommonFunc.GetTipSysCon(dbHelper);

                //-----------------------------------------人脸识别
                sql = @"Select FaceManage, IsVisible From T_Sys_FaceConfig";
                // The face configuration is sent to the client as a raw table.
                jh["FaceConfig"] = dbHelper.ExecuteSQL(sql);
                jh["PagerPageSize"] = AppUtils.ToInt32(CommonFunc.GetSubValue(dt, "pagerpagesize"));
                // A page size of zero, a negative value or a missing value becomes 50. For
                // example, "0" gives 50 and "100" stays 100.
                jh["PagerPageSize"] = jh.GetValue<int>("PagerPageSize") > 0 ? jh.GetValue<int>("PagerPageSize") : 50;

                //-----------------------------------------快速启动管家婆

                sql = @"Select pass_code, pass_have, pass_level From T_GBL_LoginUser Where EtypeId = @EtypeId";
                // The parameter must be added before the login-user query runs.
                dbHelper.AddParameter("@EtypeId", CurrentUser.GetCurrentUserId());
                var dtLogin = dbHelper.ExecuteSQL(sql);
                // PassLeveal is the first row's pass_level, or -1 when the user has no login row.
                if (dtLogin.Rows.Count > 0)
                    jh["PassLeveal"] = AppUtils.ToInt32(dtLogin.Rows[0]["pass_level"]);
                else
                    jh["PassLeveal"] = -1;

                //--------------------------------------自定义列

                string custom1Caption = "自定义1", custom2Caption = "自定义2", custom3Caption = "自定义3", custom4Caption = "自定义4";
                // Each custom column starts with a default caption and hidden. GetCustomConfig
                // only overwrites those values when CustomConfig has a matching row.
                bool custom1Visible = false, custom2Visible = false, custom3Visible = false, custom4Visible = false;
                sql = @"Select * From CustomConfig";
                var customConfig = dbHelper.ExecuteSQL(sql);
                // The four calls differ only in the name and in the ref variables they fill.
                GetCustomConfig(customConfig, "custom01", ref custom1Caption, ref custom1Visible);
                GetCustomConfig(customConfig, "custom02", ref custom2Caption, ref custom2Visible);
                GetCustomConfig(customConfig, "custom03", ref custom3Caption, ref custom3Visible);
                GetCustomConfig(customConfig, "custom04", ref custom4Caption, ref custom4Visible);

                jh["Custom1Name"] = custom1Caption;
                jh["Custom2Name"] = custom2Caption;
                jh["Custom3Name"] = custom3Caption;
                jh["Custom4Name"] = custom4Caption;
                jh["Custom1Visible"] = custom1Visible;
                jh["Custom2Visible"] = custom2Visible;
                jh["Custom3Visible"] = custom3Visible;
                jh["Custom4Visible"] = custom4Visible;
                // Menu hooks, bill hooks and the plug-in bill management data come from CommonFunc
                // helpers that share this DbHelper.
                jh["allmenuhook"] = CommonFunc.GetAllMenuHook(dbHelper);
                jh["allbillhook"] = CommonFunc.GetAllBillHook(dbHelper);
                jh["pluginbillmanage"] = CommonFunc.GetPluginBillManage(dbHelper);
                //-----------------------------------------返回
                return jh;
            }
        }

        /// <summary>
        /// Fills the caption and visibility for one custom column from the first row whose
        /// customname matches. With no match, both ref arguments keep the values the caller gave.
        /// </summary>
        private void GetCustomConfig(DataTable dt, string customName, ref string customCaption, ref bool customVisible)
        {
            customName = customName.ToLower();
            // The name is lower-cased before the filter. DataTable.Select compares strings without
            // case by default, unless the table's CaseSensitive is set.
            DataRow[] drs = dt.Select(string.Format("customname = '{0}'", customName));
            if (drs != null && drs.Length > 0)
            {
                customCaption = drs[0]["caption"].ToString();
                customVisible = AppUtils.ToBoolean(drs[0]["visible"]);
            }
        }

        #endregion

        #region 是否有打开权限

        [WebMethod]
        public IHashObject HasLimit(int functionNo)
        {
            IHashObject jh = new HashObject();
            // A missing permission is reported by throwing, so the client receives an error with
            // the message rather than a false result. With permission, the reply holds hasLimit
            // true and the detail permission text.
            if (!CommonFunc.GetLimit(functionNo))
                throw new Exception("你没有这个功能的权限，不能打开。");
            else
            {
                jh["hasLimit"] = true;
                jh["detailLimit"] = CommonFunc.GetDetailLimitString(functionNo);
            }
            return jh;
        }
        [WebMethod]
        [NeedSyncProxy]
        public bool CheckLimit(int functionNo)
        {
            // Unlike HasLimit, this returns the permission as a plain bool and never throws for a
            // missing permission.
            return CommonFunc.GetLimit(functionNo);
        }
        #endregion

        #region 是否有应用中心打开权限

        [WebMethod]
        public IHashObject HasPlugInLimit(string manageName, int functionNo)
        {
            IHashObject jh = new HashObject();
            // This follows the same throw-or-return pattern as HasLimit, but the permission check
            // is scoped to the plug-in named by manageName.
            if (!CommonFunc.GetPlugInLimit(manageName, functionNo))
                throw new Exception("你没有这个功能的权限，不能打开。");
            else
            {
                jh["hasLimit"] = true;
                jh["detailLimit"] = CommonFunc.GetPlugInDetailLimitString(manageName, functionNo);
            }
            return jh;
        }
        [WebMethod]
        [NeedSyncProxy]
        public bool CheckFunction(string modeName)
        {
            // Checks the named mode for the current user id.
            return CommonFunc.CheckFunction(modeName, CurrentUser.GetCurrentUserId());
        }
        #endregion

        #region 获取当期期间法定开始日期
        [WebMethod]
        [NeedSyncProxy]
        public string CurrJxcPeriodToStartDate()
        {
            // This and CurrJxcPeriodToEndDate pass straight through to CommonFunc.
            return CommonFunc.CurrJxcPeriodToStartDate();
        }
        #endregion

        #region 获取当期期间法定截止日期
        [WebMethod]
        [NeedSyncProxy]
        public string CurrJxcPeriodToEndDate()
        {
            return CommonFunc.CurrJxcPeriodToEndDate();
        }
        #endregion

        #region 刷新期间
        [WebMethod]
        [NeedSyncProxy]
        public IHashObject RefreshPeriod()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                IHashObject iho = new HashObject();
                // This recomputes the two period texts that Initialize put on the status bar,
                // using one DbHelper. It also returns the iniOver flag, so the client can tell the
                // placeholder case apart.
                bool dbOpened = CommonFunc.CheckIniOver(dbHelper);
                iho["iniOver"] = dbOpened;
                // Here the periods come from CommonFunc.GetJxcPeriod and GetPeriod on the given
                // DbHelper, not from the MonthCommon calls that Initialize uses.
                iho["jxcperiod"] = (dbOpened ? MonthCommon.FormatSimplePeriod(CommonFunc.GetJxcPeriod(dbHelper)) : "未开账");
                iho["period"] = (dbOpened ? MonthCommon.FormatSimplePeriod(CommonFunc.GetPeriod(dbHelper)) : "未开账");
                return iho;
            }
        }
        #endregion

        #region 获取自装动同步账套配置

        [WebMethod]
        public IHashObject GetAutoLogonConfig()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Reads the current user's auto-logon row.
                string sql = @"Select FilePath, ServerName, bRemote, RemoteHost, RemotePass From T_Gbl_AutoLogonConfig Where EtypeId = @EtypeId";
                dbHelper.AddParameter("@EtypeId", CurrentUser.GetCurrentUserId());
                var dt = dbHelper.ExecuteSQL(sql);
                // With a row, the first row comes back as an object with remotepass replaced by
                // the result of CommonFunc.MD5Decrypt. Without a row, the method returns null.
                if (dt.Rows.Count > 0)
                {
                    var jh = DbHelper.DataTableFirstRowToObject(dt);
                    jh["remotepass"] = CommonFunc.MD5Decrypt(jh.GetValue<string>("remotepass"));
                    return jh;
                }
                else
                    return null;
            }
        }

        #endregion

        #region 应用中心

        [WebMethod]
        [NeedSyncProxy]
        public List<string> LoadPlugInDll()
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                // Returns the plug-in list that CommonFunc.InitAllPlugInDll builds.
                // GetSystemMenu's plug-in menu filters its entries by this same call.
                return CommonFunc.InitAllPlugInDll(dbHelper);
            }
        }

        [WebMethod]
        [NeedSyncProxy]
        public IHashObject LoadPlugInMenu()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                IHashObject jh = new HashObject();
                // Lists the registered plug-ins for the "BS" version in OrderNo, then Id order.
                string sql = @"Select ManageCaption, ManageName From T_PlugIn_RegDll Where Version = @Version Order By OrderNo, Id";
                dbHelper.AddParameter("@Version", "BS");
                jh["PlugMenuParent"] = dbHelper.ExecuteSQL(sql);                

                // The first half keeps leaf items (Sonnum 0) whose FunctionNo appears among the
                // limits of any group the user belongs to. The Group By removes duplicates when
                // several groups grant the same limit. The second half adds every non-leaf item
                // without a permission check, and the whole result is sorted by OrderNo, then
                // FunctionNo.
                sql = @"Select FunctionNo, ParentNo, Sonnum, Caption, ManageName, OnClick, OrderNo
                        From T_PlugIn_Menu a
                        Inner Join
                        (
                          Select a.LimitNo
                          From T_PlugIn_UserPower a
                            Inner Join UserToGroup b On a.GroupId = b.GroupId
                          Where b.UserId = @OperatorId
                          Group By a.LimitNo
                        ) b On a.FunctionNo = b.LimitNo
                        Where a.Sonnum = 0 and a.Version = @Version
                        Union All
                        Select FunctionNo, ParentNo, Sonnum, Caption, ManageName, OnClick, OrderNo
                        From T_PlugIn_Menu
                        Where Sonnum <> 0 and Version = @Version
                        Order By OrderNo, FunctionNo";
                // Both parameters are added again before the second query runs.
                dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@Version", "BS");
                jh["PlugMenuChildren"] = dbHelper.ExecuteSQL(sql);

                return jh;
            }
        }

        [WebMethod]
        [NeedSyncProxy]
        public IHashObject LoadPlugInSetMenu()
        {
            IHashObject jh = new HashObject();
            // These are the three permission numbers for the install, permission-setting and
            // registration-info entries. The same three are checked in
            // GetSystemMenu.LoadPlugInMenu.
            bool hasRegLimit = CommonFunc.GetLimit(2103);
            bool hasSetLimit = CommonFunc.GetLimit(2104);
            bool hasRegInfoLimit = CommonFunc.GetLimit(3008);
            // Without any of the three permissions, the reply is an empty hash. With at least one,
            // PlugInSet is always present, and each of the other keys is added only for its own
            // permission.
            if (hasRegLimit || hasSetLimit || hasRegInfoLimit)
            {
                IHashObject sonJh = new HashObject();
                sonJh["FunctionNo"] = "";
                sonJh["Caption"] = "应用设置";
                sonJh["OnClick"] = "";
                sonJh["Dynamic"] = 0;
                sonJh["IsPlugIn"] = true;
                sonJh["IsPlugInParent"] = true;
                jh["PlugInSet"] = sonJh;
                if (hasRegLimit)
                {
                    sonJh = new HashObject();
                    sonJh["FunctionNo"] = "";
                    sonJh["Caption"] = "应用安装";
                    sonJh["OnClick"] = "应用安装";
                    sonJh["Dynamic"] = 0;
                    sonJh["IsPlugIn"] = false;
                    jh["PlugInReg"] = sonJh;
                }
                if (hasSetLimit)
                {
                    sonJh = new HashObject();
                    sonJh["FunctionNo"] = "";
                    sonJh["Caption"] = "权限设置";
                    sonJh["OnClick"] = "权限设置";
                    sonJh["Dynamic"] = 0;
                    sonJh["IsPlugIn"] = false;
                    jh["PlugInPower"] = sonJh;
                }
                if (hasRegInfoLimit)
                {
                    sonJh = new HashObject();
                    sonJh["FunctionNo"] = "";
                    sonJh["Caption"] = "注册信息";
                    sonJh["OnClick"] = "注册信息";
                    sonJh["Dynamic"] = 0;
                    sonJh["IsPlugIn"] = false;
                    jh["PlugInRegInfo"] = sonJh;
                }
            }
            return jh;
        }
        [WebMethod]
        [NeedSyncProxy]
        public IHashObject GetPlugInInfo(string AFileName)
        {
            IHashObject jh = new HashObject();
            // The registration info object is built from the plug-in file name with false as its
            // second argument.
            PlugInPubRegInfoCom plugInCom = new PlugInPubRegInfoCom();
            PlugInRegisterClass regInfo = new PlugInRegisterClass(AFileName, false);

            string dogNo = "";
            // The dog number comes from the online verifier in online-verify mode and from DogInfo
            // otherwise.
            if (VersionSystem.OnlineVerify)
                dogNo = OnlineVerifier.DogNo;
            else
                dogNo = DogInfo.DogNo;

            string pubkeyNo = "";
            // 1000 is the trial bill count used when PlugInNeedCheckKeyNo leaves it alone or sets
            // it negative.
            int billCount = 1000;
            string caption = "";
            string developer = "";
            bool checkTrailEnded = false;
            bool onLineReg = false;

            jh["DogNo"] = dogNo;
            jh["Mobile"] = plugInCom.GetMobile(dogNo, AFileName);
            // PlugInNeedCheckKeyNo returns whether a key number is needed and fills the six ref
            // variables that the reply carries.
            jh["NeedCheckKeyNo"] = regInfo.PlugInNeedCheckKeyNo(ref caption, ref developer, ref pubkeyNo,
                                                                ref billCount, ref checkTrailEnded, ref onLineReg);
            // A negative count is reset, so -1 becomes 1000.
            if (billCount < 0)
                billCount = 1000;
            jh["PubKeyNo"] = pubkeyNo;
            jh["TrailBillCount"] = billCount;
            jh["PlugInCheckTrialEnded"] = checkTrailEnded;
            jh["PlugInCaption"] = caption;
            jh["PlugInDeveloper"] = developer;
            jh["PlugInOnlineReg"] = onLineReg;

            return jh;
        }

        [WebMethod]
        [NeedSyncProxy]
        public bool CheckHasReg(string ADogNo, string AMobile, string AFileName, string APubDllFileKey)
        {
            PlugInPubRegInfoCom plugInReg = new PlugInPubRegInfoCom();
            // CheckHasReg, SaveReg and GetKeyNo pass their arguments unchanged to the plug-in
            // registration classes.
            return plugInReg.CheckPlugInHasReg(ADogNo, AMobile, AFileName, APubDllFileKey);
        }

        [WebMethod]
        [NeedSyncProxy]
        public void SaveReg(int AGeneral, string ADogNo, string AMobile, string AFileName, string AKeyNo)
        {
            PlugInPubRegInfoCom plugInReg = new PlugInPubRegInfoCom();
            plugInReg.AddRegInfo(AGeneral, ADogNo, AMobile, AFileName, AKeyNo);
        }


        [WebMethod]
        [NeedSyncProxy]
        public string GetKeyNo(string ADogNo, string AMobile, string AFileName)
        {
            return PlugInEncrypt.Encrypt(ADogNo, AMobile, AFileName);
        }

        [WebMethod]
        [NeedSyncProxy]
        public bool CheckPlugInHasOverDue(int ABillCount)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Counts detail rows across the four bill-detail tables. Union All keeps
                // duplicates, so the count is the sum of the four row counts.
                string billCountSQL = @"Select Count(*) as Cunt From 
                                (Select VchType, VchCode, DlyOrder From DlyBuy
                                    Union All
                                    Select VchType, VchCode, DlyOrder From DlySale
                                    Union All
                                    Select VchType, VchCode, DlyOrder From DlyOther
                                    Union All
                                    Select VchType, VchCode, DlyOrder From DlyIni) as aaa";
                string stockCountSQL = @"select Count(*) from t_cw_dly";
                // True when either the bill-detail count or the t_cw_dly row count is strictly
                // greater than ABillCount. With ABillCount 1000, counts of 1000 and 1001 give
                // true, and 1000 and 1000 give false. The second query is skipped when the first
                // already exceeds the limit.
                return dbHelper.ExecuteIntSQL(billCountSQL) > ABillCount || dbHelper.ExecuteIntSQL(stockCountSQL) > ABillCount;
            }
        }

        #endregion

        #region 获取证书信息

        [WebMethod]
        [NeedSyncProxy]
        public IHashObject GetCertInfo()
        {
            
            IHashObject ret = new HashObject();
            #region 公有版
            // Both branches first use CertCode and SafeCode from the session when both are
            // non-empty, and return empty strings when the session is a trial. Only otherwise do
            // they ask the verifier or the dog. The region markers around here cross the if/else
            // braces, but they only affect editor folding.
            if (VersionSystem.OnlineVerify)
            {
                string certCode = "";
                string safeCode = "";
                if (AppUtils.CurrentSession["CertCode"] != null) certCode = AppUtils.CurrentSession["CertCode"].ToString();
                if (AppUtils.CurrentSession["SafeCode"] != null) safeCode = AppUtils.CurrentSession["SafeCode"].ToString();
                if (string.IsNullOrEmpty(certCode) || string.IsNullOrEmpty(safeCode))
                {
                    if (!AppUtils.ToBoolean(AppUtils.CurrentSession["isTrial"]))
                    {
                        // In online mode the session is filled only when GetCertInfo succeeds.
                        // After a failure the next call asks again.
                        if (OnlineVerifier.GetCertInfo())
                        {
                            AppUtils.CurrentSession["CertCode"] = OnlineVerifier.CertCode;
                            AppUtils.CurrentSession["SafeCode"] = OnlineVerifier.SafeCode;
                            ret["certcode"] = OnlineVerifier.CertCode;
                            ret["safecode"] = OnlineVerifier.SafeCode;
                        }
                        else
                        {
                            ret["certcode"] = "";
                            ret["safecode"] = "";
                        }
                    }
                    else
                    {
                        ret["certcode"] = "";
                        ret["safecode"] = "";
                    }
                }
                else
                {
                    ret["certcode"] = certCode;
                    ret["safecode"] = safeCode;
                }
            #endregion
                #region 单机版
            }
            else
            {
                string certCode = "";
                string safeCode = "";

                if (AppUtils.CurrentSession["CertCode"] != null) certCode = AppUtils.CurrentSession["CertCode"].ToString();
                if (AppUtils.CurrentSession["SafeCode"] != null) safeCode = AppUtils.CurrentSession["SafeCode"].ToString();
                if (string.IsNullOrEmpty(certCode) || string.IsNullOrEmpty(safeCode))
                {
                    if (!AppUtils.ToBoolean(AppUtils.CurrentSession["isTrial"]))
                    {
                        int cnt = 0;
                        string service = "";
                        // In this mode the network is tested first. If the test fails, the codes
                        // stay empty, and the empty values are still written to the session, so
                        // the next call finds them empty and tries again.
                        if (DogClass.TestNetWork())
                            DogClass.GetCertInfo(ref certCode, ref safeCode, ref cnt, ref service);
                        AppUtils.CurrentSession["CertCode"] = certCode;
                        AppUtils.CurrentSession["SafeCode"] = safeCode;
                        ret["certcode"] = certCode;
                        ret["safecode"] = safeCode;
                    }
                    else
                    {
                        ret["certcode"] = "";
                        ret["safecode"] = "";
                    }
                }
                else
                {
                    ret["certcode"] = certCode;
                    ret["safecode"] = safeCode;
                }
            }

            return ret;
            #endregion
        }

        #endregion



        #region 应用中心在线注册

        [WebMethod]
        [NeedSyncProxy]
        public int CheckPlugInHasRegOnLine(string AFileName)
        {
            // CheckPlugInHasRegOnLine and AddPlugInInfo pass straight through to
            // PlugInOnlineRegManage.
            return PlugInOnlineRegManage.PlugInHasReg(AFileName);
        }

        [WebMethod]
        public void AddPlugInInfo(string AFileName, string APlugInCaption, string ADeveloperName)
        {
            PlugInOnlineRegManage.AddPlugInInfomation(AFileName, APlugInCaption, ADeveloperName);
        }
        #endregion

        #region 传输参数到反馈

        [WebMethod]
        public string GetFeedbackParams()
        {
            IHashObject jh = new HashObject();
            var ho = new HashObject();
            // Product fields are trimmed before they go into the parameter string.
            ho["Product"] = SysDef.Product.Trim();
            ho["SubProduct"] = SysDef.SubProduct.Trim();
            ho["Version"] = SysDef.Version.Trim();
            ho["AppName"] = SysDef.AppName.Trim();
            if (VersionSystem.OnlineVerify)
            {
                // The user count and dog number come from the same source that GetPlugInInfo
                // chooses by verification mode.
                ho["usercount"] = OnlineVerifier.UserCount;
                ho["dogno"] = OnlineVerifier.DogNo;
            }
            else
            {
                ho["usercount"] = DogInfo.UserCount;
                ho["dogno"] =  DogInfo.DogNo;
            }

            // This calls the web method above directly, which can reach the verifier or network
            // and write CertCode and SafeCode into the session.
            var dogInfo = GetCertInfo();
            ho["certificate"] = dogInfo["certcode"];
            ho["safecode"] = dogInfo["safecode"];
            //将证书信息和用户的操作时间，绑定发送到服务器
            FeedBackCommon.AutoRegUser(dogInfo.GetValue<string>("certcode"), dogInfo.GetValue<string>("safecode"));
            // Unlike GetFeedbackCountParams, this query does not filter on wrongpw, so a password
            // marked by SetWrongPassword is still sent here.
            using(DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@EtypeId", CurrentUser.GetCurrentUserId());
                // The parameter is added before ExecuteFirstRowSQL. A null row, meaning no site
                // login for this user, gives empty user name and password.
                var dr = dbHelper.ExecuteFirstRowSQL(@"Select username,password From T_GBL_SiteLogin Where etypeid = @EtypeId");
                if (dr == null)
                {
                    ho["UserName"] = "";
                    ho["Password"] = "";
                }
                else
                {
                    ho["UserName"] = dr["username"].ToString();
                    ho["Password"] = AESCommon.DecryptByAES(dr["password"].ToString());
                }
            }
            
            // The hash is turned into URL parameters and then encrypted with AES, and the client
            // receives only that encrypted string.
            return AESCommon.EncryptByAES(AESCommon.HashObjectToUrlParam(ho));
        }

        #endregion

        #region 传输到反馈的查看次数参数

        [WebMethod]
        public IHashObject GetFeedbackCountParams()
        {
            IHashObject ret = new HashObject();

            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Rows flagged by SetWrongPassword are excluded, so after that call hasSetting
                // becomes false until wrongpw is reset to 0.
                string sql = @"Select username,password From T_GBL_SiteLogin Where etypeid = @EtypeId and wrongpw = 0";
                dbHelper.AddParameter("@EtypeId", CurrentUser.GetCurrentUserId());
                var dr = dbHelper.ExecuteFirstRowSQL(sql);
                if (dr == null)
                {
                    ret["hasSetting"] = false;
                }
                else
                {
                    ret["hasSetting"] = true;
                    IHashObject jh = new HashObject();
                    jh["UserName"] = dr["username"].ToString();
                    jh["Password"] = AESCommon.DecryptByAES(dr["password"].ToString());
                    // data holds the same AES-encrypted URL-parameter form that GetFeedbackParams
                    // uses, but with only user name and password.
                    ret["data"] = AESCommon.EncryptByAES(AESCommon.HashObjectToUrlParam(jh));
                }
            }
            return ret;
        }
        #endregion

        #region 设置当前密码为无法同步

        [WebMethod]
        public void SetWrongPassword()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Marks the current user's site login so that GetFeedbackCountParams stops
                // returning it.
                string sql = @"Update T_GBL_SiteLogin Set WrongPW = 1 Where etypeid = @EtypeId";
                dbHelper.AddParameter("@EtypeId", CurrentUser.GetCurrentUserId());
                dbHelper.ExecuteNonQuerySQL(sql);
            }
        }
        #endregion
        #region 菜单处理
        /// <summary>
        /// Wraps the read of the system menu table for GetSystemMenu.
        /// </summary>
        public class ReadData
        {
            private string m_sConStr;
            private string m_sUserID;
            public ReadData(string connectionString, string sUserId)
            {
                this.m_sConStr = connectionString;
                this.m_sUserID = sUserId;
            }

            public DataTable DoReadQuery()
            {

                // The table comes from SystemInfoProc.P_Gbl_GetSysMenu and is returned unchanged.
                DataTable dt = SystemInfoProc.P_Gbl_GetSysMenu();
                return dt;
            }
        }

        //获取菜单
        public class GetSystemMenu
        {
            /// <summary>
            /// The menu table is loaded once in the constructor and read by every build step of
            /// this instance.
            /// </summary>
            DataTable dt;
            public GetSystemMenu(string sConStr, string sUserId)
            {
                ReadData obj = new ReadData(sConStr, sUserId);
                dt = obj.DoReadQuery();
            }

            /// <summary>
            /// The order of the steps sets the order of the top-level menus: the system menus under
            /// parent 1000 come first, then help, then the plug-in center if it has entries, and
            /// the frequently-used menu last.
            /// </summary>
            public RootMenuNode LoadMenu()
            {
                RootMenuNode retmenu = new RootMenuNode();
                int parIndex = 0;
                // Top-level system menus are the rows whose ParentNo is 1000.
                DataRow[] dtr = dt.Select(string.Format("ParentNo = {0}", 1000));

                foreach (DataRow dr in dtr)
                {
                    parIndex = LoadBaseMenu(retmenu, parIndex, dr);
                }
                retmenu.AddChild(LoadHelpMenu());
                //应用中心菜单
                var pluginMenu = LoadPlugInMenu();
                // The plug-in center is left out entirely when it ends up with no child nodes.
                if (pluginMenu.ChildNodes.Count > 0) retmenu.AddChild(pluginMenu);

                LoadCurrentFunc(ref retmenu);

                return retmenu;
            }

            /// <summary>
            /// parIndex counts the top-level menus actually added, so it goes up only when a built
            /// menu is non-null and has children. A top-level row that ends up empty is skipped and
            /// does not advance the index.
            /// </summary>
            private int LoadBaseMenu(RootMenuNode rootmenu, int parIndex, DataRow dr)
            {
                // A new LoadSystem is created for each row, so its fields never carry over from
                // one top-level menu to the next.
                MenuNode retmenu = new LoadSystem().LoadSysMenu(dt, dr, parIndex);
                if (retmenu != null && retmenu.ChildNodes.Count > 0)
                {
                    rootmenu.AddChild(retmenu);
                    parIndex++;
                }
                return parIndex;
            }

            /// <summary>
            /// The help menu is built from fixed entries whose OnClick text is the action name.
            /// BeginGroup puts a separator before an entry.
            /// </summary>
            private MenuNode LoadHelpMenu()
            {
                HashObject jh = new HashObject();
                jh["FunctionNo"] = "";
                jh["OnClick"] = "";
                jh["Dynamic"] = 0;
                jh["IsPlugIn"] = false;
                MenuNode menunode = new MenuNode("帮助", jh);

                jh = new HashObject();
                jh["FunctionNo"] = "";
                jh["OnClick"] = "同步基本信息";
                jh["Dynamic"] = 0;
                jh["IsPlugIn"] = false;
                MenuNode node = new MenuNode("同步基本信息", jh);
                menunode.AddChild(node);

                // The QR-code entry appears only when the client setting UseQRCodeApp is "T" and
                // MqttManage.UniqueCode is not empty.
                if (ConfigCommon.GetLogOnConfig("UseQRCodeApp", "", "CLIENT", "ClientConfig") == "T" && !string.IsNullOrEmpty(CommonServer.Common.MqttManage.UniqueCode))
                {
                    jh = new HashObject();
                    jh["FunctionNo"] = "";
                    jh["OnClick"] = "我的二维码";
                    jh["Dynamic"] = 0;
                    jh["IsPlugIn"] = false;
                    node = new MenuNode("我的二维码", jh);
                    menunode.AddChild(node);
                }


                jh = new HashObject();
                jh["FunctionNo"] = "";
                jh["OnClick"] = "性能检测报告";
                jh["Dynamic"] = 0;
                jh["IsPlugIn"] = false;
                node = new MenuNode("性能检测报告", jh);
                menunode.AddChild(node);

                jh = new HashObject();
                jh["FunctionNo"] = "";
                jh["OnClick"] = "意见反馈设置";
                jh["Dynamic"] = 0;
                jh["IsPlugIn"] = false;
                node = new MenuNode("意见反馈设置", jh);
                menunode.AddChild(node);

                // When CommonFunc.IsCMSQ is true, online help with the F2 shortcut and the
                // re-register entry are added as a new group.
                if (CommonFunc.IsCMSQ())
                {
                    jh = new HashObject();
                    jh["FunctionNo"] = "";
                    jh["OnClick"] = "在线帮助";
                    jh["Dynamic"] = 0;
                    jh["IsPlugIn"] = false;
                    node = new MenuNode("在线帮助", jh);
                    node.Shortcut = Galbenia.Web.Script.Shortcut.F2;
                    node.BeginGroup = true;
                    menunode.AddChild(node);

                    jh = new HashObject();
                    jh["FunctionNo"] = "";
                    jh["OnClick"] = "重新注册";
                    jh["Dynamic"] = 0;
                    jh["IsPlugIn"] = false;
                    node = new MenuNode("重新注册", jh);
                    menunode.AddChild(node);


                }


                jh = new HashObject();
                jh["FunctionNo"] = "";
                jh["OnClick"] = "服务支持";
                jh["Dynamic"] = 0;
                jh["IsPlugIn"] = false;
                node = new MenuNode("服务支持", jh);
                node.BeginGroup = true;
                menunode.AddChild(node);

                jh = new HashObject();
                jh["FunctionNo"] = "";
                jh["OnClick"] = "财务报表连接设置";
                jh["Dynamic"] = 0;
                jh["IsPlugIn"] = false;
                node = new MenuNode("财务报表连接设置", jh);
                node.BeginGroup = true;
                menunode.AddChild(node);


                jh = new HashObject();
                jh["FunctionNo"] = "";
                jh["OnClick"] = "设置锁屏密码";
                jh["Dynamic"] = 0;
                jh["IsPlugIn"] = false;
                node = new MenuNode("设置锁屏密码", jh);
                node.BeginGroup = true;
                menunode.AddChild(node);


                jh = new HashObject();
                jh["FunctionNo"] = "";
                jh["OnClick"] = "锁定软件";
                jh["Dynamic"] = 0;
                jh["IsPlugIn"] = false;
                node = new MenuNode("锁定软件", jh);
                // The lock entry has the Ctrl+Alt+L shortcut.
                node.Shortcut = Galbenia.Web.Script.Shortcut.CtrlAltL;
                menunode.AddChild(node);

                jh = new HashObject();
                jh["FunctionNo"] = "";
                jh["OnClick"] = "官网地址";
                jh["Dynamic"] = 0;
                jh["IsPlugIn"] = false;
                node = new MenuNode("官网地址", jh);
                node.BeginGroup = true;
                menunode.AddChild(node);

                jh = new HashObject();
                jh["FunctionNo"] = "";
                jh["OnClick"] = "《管家婆》版本信息";
                jh["Dynamic"] = 0;
                jh["IsPlugIn"] = false;
                node = new MenuNode("《管家婆》版本信息", jh);
                node.BeginGroup = true;
                menunode.AddChild(node);

                return menunode;
            }

            /// <summary>
            /// Builds a flat settings node with install and permission children according to the
            /// two flags. Unlike LoadPlugInMenu, it has no registration-info entry.
            /// </summary>
            private MenuNode LoadPlugInSetMenu(bool hasRegLimit, bool hasSetLimit)
            {
                HashObject jh = new HashObject();
                jh["FunctionNo"] = "";
                jh["OnClick"] = "";
                jh["Dynamic"] = 0;
                jh["IsPlugIn"] = true;
                jh["IsPlugInParent"] = true;
                MenuNode menunode = new MenuNode("应用设置", jh);
                if (hasRegLimit)
                {
                    jh = new HashObject();
                    jh["FunctionNo"] = "";
                    jh["OnClick"] = "应用安装";
                    jh["Dynamic"] = 0;
                    jh["IsPlugIn"] = false;
                    MenuNode sonnode = new MenuNode("应用安装", jh);
                    menunode.AddChild(sonnode);
                }
                if (hasSetLimit)
                {
                    jh = new HashObject();
                    jh["FunctionNo"] = "";
                    jh["OnClick"] = "权限设置";
                    jh["Dynamic"] = 0;
                    jh["IsPlugIn"] = false;
                    MenuNode sonnode = new MenuNode("权限设置", jh);
                    menunode.AddChild(sonnode);
                }
                return menunode;
            }

            /// <summary>
            /// Builds the plug-in center. The settings submenu comes first when any of the three
            /// permissions is held, followed by one node per registered plug-in that has visible
            /// menu items.
            /// </summary>
            private MenuNode LoadPlugInMenu()
            {
                bool hasRegLimit = CommonFunc.GetLimit(2103);
                bool hasSetLimit = CommonFunc.GetLimit(2104);
                bool hasRegInfoLimit = CommonFunc.GetLimit(3008);
                HashObject jh = new HashObject();
                jh["FunctionNo"] = "";
                jh["OnClick"] = "";
                jh["Dynamic"] = 0;
                jh["IsPlugIn"] = true;
                jh["IsPlugInParent"] = true;
                MenuNode pluginCenter = new MenuNode("应用中心", jh);

                // The settings submenu is added only when at least one of the three permissions is
                // held, and it holds only the entries for the permissions that are held.
                if (hasRegLimit || hasSetLimit || hasRegInfoLimit)
                {
                    jh = new HashObject();
                    jh["FunctionNo"] = "";
                    jh["OnClick"] = "";
                    jh["Dynamic"] = 0;
                    jh["IsPlugIn"] = false;
                    jh["IsPlugInParent"] = false;
                    MenuNode pluginSet = new MenuNode("应用设置", jh);
                    if (hasRegLimit)
                    {
                        jh = new HashObject();
                        jh["FunctionNo"] = "";
                        jh["OnClick"] = "应用安装";
                        jh["Dynamic"] = 0;
                        jh["IsPlugIn"] = false;
                        jh["IsPlugInParent"] = false;
                        MenuNode menu = new MenuNode("应用安装", jh);
                        pluginSet.AddChild(menu);
                    }
                    if (hasSetLimit)
                    {
                        jh = new HashObject();
                        jh["FunctionNo"] = "";
                        jh["OnClick"] = "权限设置";
                        jh["Dynamic"] = 0;
                        jh["IsPlugIn"] = false;
                        jh["IsPlugInParent"] = false;
                        MenuNode menu = new MenuNode("权限设置", jh);
                        pluginSet.AddChild(menu);
                    }
                    if (hasRegInfoLimit)
                    {
                        jh = new HashObject();
                        jh["FunctionNo"] = "";
                        jh["OnClick"] = "注册信息";
                        jh["Dynamic"] = 0;
                        jh["IsPlugIn"] = false;
                        jh["IsPlugInParent"] = false;
                        MenuNode menu = new MenuNode("注册信息", jh);
                        pluginSet.AddChild(menu);
                    }
                    pluginCenter.AddChild(pluginSet);
                }

                using (DbHelper dbHelper = AppUtils.CreateDBHelper())
                {
                    IHashObject jh1 = new HashObject();
                    string sql = @"Select ManageCaption, ManageName From T_PlugIn_RegDll Where Version = @Version Order By OrderNo, Id";
                    dbHelper.AddParameter("@Version", "BS");
                    // These are the same two queries as in the LoadPlugInMenu web method: the
                    // registered plug-ins, then the menu rows filtered by the user's group
                    // permissions.
                    DataTable dtParent = dbHelper.ExecuteSQL(sql);

                    sql = @"Select FunctionNo, ParentNo, Sonnum, Caption, ManageName, OnClick, OrderNo
                        From T_PlugIn_Menu a
                        Inner Join
                        (
                          Select a.LimitNo
                          From T_PlugIn_UserPower a
                            Inner Join UserToGroup b On a.GroupId = b.GroupId
                          Where b.UserId = @OperatorId
                          Group By a.LimitNo
                        ) b On a.FunctionNo = b.LimitNo
                        Where a.Sonnum = 0 and a.Version = @Version
                        Union All
                        Select FunctionNo, ParentNo, Sonnum, Caption, ManageName, OnClick, OrderNo
                        From T_PlugIn_Menu
                        Where Sonnum <> 0 and Version = @Version
                        Order By OrderNo, FunctionNo";
                    dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                    dbHelper.AddParameter("@Version", "BS");
                    DataTable dtChildren = dbHelper.ExecuteSQL(sql);
                    // A registered plug-in gets a node only if its manage name appears in this
                    // list.
                    List<string> plugInDllList = CommonFunc.InitAllPlugInDll(dbHelper);
                    for (int i = 0; i < dtParent.Rows.Count; i++)
                    {
                        DataRow drPlugInParent = dtParent.Rows[i];
                        string manageName = drPlugInParent["managename"].ToString();
                        string manageCaption = drPlugInParent["managecaption"].ToString();
                        // Rows with an empty manage name, or with a name that InitAllPlugInDll did
                        // not return, are skipped.
                        if (string.IsNullOrEmpty(manageName) || !plugInDllList.Contains(manageName))
                            continue;
                        
                        jh = new HashObject();
                        jh["FunctionNo"] = "0";
                        jh["OnClick"] = "";
                        jh["Dynamic"] = 0;
                        jh["IsPlugIn"] = true;
                        jh["ManageName"] = manageName;
                        jh["IsPlugInParent"] = false;
                        MenuNode manageNode = new MenuNode(manageCaption, jh);
                        // Children start at ParentNo 0, which makes the rows with parent 0 the
                        // first level under the plug-in node.
                        manageNode = LoadOnePlugInMenu(manageNode, manageName, manageCaption, 0, dtChildren);
                        // A plug-in whose items were all filtered out is not shown.
                        if (manageNode.ChildNodes.Count > 0)
                            pluginCenter.AddChild(manageNode);
                    }
                }
                return pluginCenter;
            }

            /// <summary>
            /// Recursively attaches to menu every row of plugInChildren with the given manage name
            /// and parent number. Each call scans the whole table again. The ParentNo links must
            /// form a tree, because a chain that loops back to itself would recurse without end.
            /// </summary>
            private MenuNode LoadOnePlugInMenu(MenuNode menu, string manageName, string manageCaption, int parentNo, DataTable plugInChildren)
            {
                MenuNode manageChildNode = menu;
                for (int i = 0; i < plugInChildren.Rows.Count; i++)
                {
                    DataRow drChild = plugInChildren.Rows[i];
                    // Rows belong here only when both the manage name and the parent number match.
                    // The same FunctionNo can therefore appear under different plug-ins without
                    // mixing.
                    if (drChild["managename"].ToString().Equals(manageName) && AppUtils.ToInt32(drChild["parentno"]) == parentNo)
                    {
                        IHashObject jhChild = new HashObject();
                        jhChild["FunctionNo"] = AppUtils.ToInt32(drChild["functionno"]);
                        jhChild["OnClick"] = drChild["onclick"].ToString();
                        jhChild["Dynamic"] = 0;
                        jhChild["IsPlugIn"] = true;
                        jhChild["ManageName"] = manageName;
                        jhChild["IsPlugInParent"] = false;
                        MenuNode childNode = new MenuNode(drChild["caption"].ToString(), jhChild);
                        // This row's FunctionNo becomes the parent number for the next level.
                        childNode = LoadOnePlugInMenu(childNode, manageName, childNode.Text, AppUtils.ToInt32(drChild["functionno"]), plugInChildren);
                        // A leaf row (sonnum 0 or less) is always added. A parent row is added
                        // only if something under it survived, so a branch whose leaves were all
                        // filtered out by permissions disappears.
                        if (childNode.ChildNodes.Count > 0 || AppUtils.ToInt32(drChild["sonnum"]) <= 0)
                            manageChildNode.AddChild(childNode);
                    }
                }

                return manageChildNode;
            }


            private void LoadCurrentFunc(ref RootMenuNode rootmenu)
            {
                using (DbHelper dbHelper = AppUtils.CreateDBHelper())
                {
                    IHashObject temp;
                    HashObject currentFuncParam = new HashObject();
                    currentFuncParam["FunctionNo"] = "";
                    currentFuncParam["OnClick"] = "";
                    currentFuncParam["Dynamic"] = 0;
                    currentFuncParam["IsPlugIn"] = false;
                    currentFuncParam["CurrentFunc"] = true;
                    MenuNode thismenu = new MenuNode("常用功能", currentFuncParam);
                    // Before selecting, the batch deletes fixed function numbers from
                    // t_gbl_currentfunc depending on T_Gbl_SysCon settings, which changes stored
                    // data each time the menu is built. It then returns up to 10 of the user's
                    // functions by usage count, highest first. Each must be allowed through one of
                    // the user's groups and visible for the PubVersion. A non-blank UDFCaption
                    // replaces the default caption.
                    string sql = @"IF (select [Stats] from t_gbl_syscon where ConID = 88) = 0
                                        Delete t_gbl_currentfunc WHERE FUNCTIONNO IN (1029, 1790) 
                                    if exists(Select 1 From T_Gbl_SysCon Where ConId = 201 and Stats = 1)
                                        Delete t_gbl_currentfunc WHERE FUNCTIONNO IN (2141, 2142, 2143)
                                    IF EXISTS(SELECT 1 FROM T_GBL_SysCon WHERE ConID = 143 AND [Stats] = 0)
                                        Delete t_gbl_currentfunc WHERE FUNCTIONNO IN (2179, 2180)

                                    select top 10  a.caption, a.OnClick, a.functionno, b.num from
                                    (select functionno, OnClick, Case When LTrim(RTrim(UDFCaption)) = '' Then Caption Else UDFCaption End As Caption 
                                        from t_gbl_functionlist 
                                        Where exists(Select 1 From usertogroup a inner join t_gbl_userpower b on a.groupid = b.groupid 
                                                        Where a.userid = @EtypeId and b.LimitNo = t_gbl_functionlist.FunctionNo)) a,
                                    (select EtypeId, FunctionNo, Num from t_gbl_currentfunc 
                                        where etypeid = @EtypeId and
                                            exists(Select 1 From VersionFunction where Visible = 1 and PubVersion = @PubVersion and FunctionNo = t_gbl_currentfunc.FunctionNo) 
                                    ) b where a.functionno = b.functionno
                                    order by b.num desc";
                    // The same @EtypeId parameter is used in both subqueries.
                    dbHelper.AddParameter("@EtypeId", CurrentUser.GetCurrentUserId());
                    dbHelper.AddParameter("@PubVersion", "CMNET");
                    DataTable dt = dbHelper.ExecuteSQL(sql);
                    if (dt != null)
                    {


                        foreach (DataRow dr in dt.Rows)
                        {
                            temp = new HashObject();
                            temp["FunctionNo"] = dr["functionno"].ToString();
                            temp["OnClick"] = dr["onclick"].ToString();
                            temp["LimitNo"] = dr["functionno"].ToString();
                            temp["IsPlugIn"] = false;
                            // When CommonFunc.CheckExists matches the OnClick text against the
                            // listed account and logon actions, Dynamic is 0; every other entry
                            // gets 1. LoadMenu.AddMenu uses the same rule.
                            if (CommonFunc.CheckExists(dr["onclick"].ToString(), "打开账套,更换操作员,修改口令,退出"))
                                temp["Dynamic"] = 0;
                            else
                                temp["Dynamic"] = 1;
                            MenuNode node = new MenuNode(dr["caption"].ToString(), temp);
                            thismenu.AddChild(node);
                        }
                    };
                    // The frequently-used menu is added even when the query returns no rows.
                    rootmenu.AddChild(thismenu);
                }
            }
        }

        /// <summary>
        /// Builds one top-level system menu with all its descendants.
        /// </summary>
        public class LoadSystem
        {
            /// <summary>
            /// These fields hold the most recently built nodes and are replaced on each LoadSysMenu
            /// call.
            /// </summary>
            private MenuNode retmenu;

            private MenuNode menunode;

            public MenuNode LoadSysMenu(DataTable dt, DataRow dtr, int parIndex)
            {

                HashObject jh = new HashObject();
                jh["FunctionNo"] = dtr["FunctionNo"].ToString();
                jh["OnClick"] = dtr["OnClick"].ToString();
                // Top-level nodes always get Dynamic 1, whatever their OnClick text is.
                jh["Dynamic"] = 1;
                jh["IsPlugIn"] = (AppUtils.ToInt32(dtr["pluginmenu"]) == 1);
                jh["IsPlugInParent"] = false;
                menunode = new MenuNode(dtr["Caption"].ToString(), jh);
                // A new LoadMenu fills the children from the same table that the row came from.
                retmenu = new LoadMenu().LoadChild(menunode, dt);
                // A row that says it has children (SonNum over 0) but ends up with none gives
                // null, which LoadBaseMenu leaves out. A leaf top-level row is returned as is.
                // int.Parse throws if SonNum is DBNull or not numeric.
                if (int.Parse(dtr["SonNum"].ToString()) > 0 && retmenu.ChildNodes.Count <= 0)
                    return null;
                else
                    return retmenu;
            }

        }

        /// <summary>
        /// Recursively fills a node with the rows from the menu table whose ParentNo equals its
        /// FunctionNo, turning separator rows into group breaks.
        /// </summary>
        public class LoadMenu
        {

            private static bool IsNull(object s)
            {
                return s == null;
            }

            /// <summary>
            /// Returns the same node it received, with children added in the order that
            /// DataTable.Select returns the matching rows.
            /// </summary>
            public MenuNode LoadChild(MenuNode menu, DataTable dt)
            {
                MenuNode retmenu = menu;
                string isVisible = "0";
                bool showgroup = false;
                // FunctionNo is stored as a string in Param, and GetValue<int> reads it as the
                // number for the ParentNo filter.
                DataRow[] dtr = dt.Select(string.Format("ParentNo = {0}", (menu.Param as HashObject).GetValue<int>("FunctionNo")));
                for (int i = 0; i < dtr.Length; i++)
                {
                    CheckVisible(dt, retmenu, ref isVisible, ref showgroup, dtr, i);
                }
                return retmenu;
            }

            /// <summary>
            /// A row whose caption is "-" adds no node. Instead it sets showgroup so the next real
            /// item starts a group. Any real item clears the flag again.
            /// </summary>
            private void CheckVisible(DataTable dt, MenuNode retmenu, ref string isVisible, ref bool showgroup, DataRow[] dtr, int i)
            {
                DataRow dr = dtr[i];
                isVisible = dr["Visible"].ToString();
                // For rows A, "-", B, the item B gets BeginGroup. For rows "-", A, the item A does
                // not, because at that point the parent has no children yet.
                if (dr["caption"].ToString().Trim() == "-")
                {
                    showgroup = true;
                }
                else
                {
                    AddMenu(dt, retmenu, showgroup, dr);
                    showgroup = false;
                }
            }

            /// <summary>
            /// Turns one menu row into a node and attaches it to retmenu, recursing first when the
            /// row has children.
            /// </summary>
            private void AddMenu(DataTable dt, MenuNode retmenu, bool showgroup, DataRow dr)
            {
                HashObject jh = new HashObject();
                jh["FunctionNo"] = dr["FunctionNo"].ToString();
                jh["OnClick"] = dr["OnClick"].ToString();
                // LimitNo comes from the row's limitfuncno column, which can differ from
                // FunctionNo.
                jh["LimitNo"] = dr["limitfuncno"].ToString();
                jh["IsPlugIn"] = (AppUtils.ToInt32(dr["pluginmenu"]) == 1);
                jh["IsPlugInParent"] = false;
                if (CommonFunc.CheckExists(dr["OnClick"].ToString(), "打开账套,更换操作员,修改口令,退出"))
                    jh["Dynamic"] = 0;
                else
                    jh["Dynamic"] = 1;
                MenuNode thismenu = new MenuNode(dr["Caption"].ToString(), jh);

                //包含子菜单，完成子菜单的加载
                if (int.Parse(dr["SonNum"].ToString()) > 0)
                {
                    // The submenu is built completely before it is checked.
                    MenuNode sonmenu = LoadChild(thismenu, dt);

                    // The group flag is set before the emptiness check. If the submenu is then
                    // dropped, CheckVisible still clears showgroup, so no item after it starts a
                    // group.
                    if (showgroup && retmenu.ChildNodes.Count > 0) sonmenu.BeginGroup = true;

                    // A submenu whose descendants were all filtered out is not attached.
                    if (sonmenu != null
                        && sonmenu.ChildNodes.Count > 0)
                    {
                        retmenu.AddChild(sonmenu);
                    }
                }
                else
                {
                    // A leaf is always attached, and it starts a group only when a separator came
                    // right before it and the parent already has at least one child.
                    if (showgroup && retmenu.ChildNodes.Count > 0) thismenu.BeginGroup = true;

                    retmenu.AddChild(thismenu);
                }
            }
        }
        #endregion
    }
}
