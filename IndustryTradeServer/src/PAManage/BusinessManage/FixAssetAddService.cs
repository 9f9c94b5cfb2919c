/*
 * Server-side web methods behind the fixed-asset card form: lookups and yes/no checks the form
 * calls before saving, saving a card with its voucher and accessory rows, and recording a value
 * change or impairment for an existing card. Every method opens its own DbHelper through
 * AppUtils.CreateDBHelper, adds named parameters, then runs one SQL text or stored procedure.
 * Several checks wrap their query with CheckExists, so the SQL always yields a single 0 or 1.
 * AddFixOrUpdate and FixedAssetChangeAddDevalue run a voucher procedure and then a card or change
 * procedure inside one transaction. The voucher number is written back into the Fix hash so the
 * later card or change call can store it.
 */
#region

using System;
using System.Collections;
using System.Data;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using ServerCommonLibrary.Common;
using CommonServer.Common;
using ServerCommonLibrary.Proc;

#endregion

namespace IndustryTradeServer.PAManage.BusinessManage {
    public class FixAssetAddService : PageService {
        #region  接口函数

        public override void Initialize() {
            base.Initialize();
        }

        /// <summary>
        /// 检查编号是否重复，在其他固定资产中是否存在
        /// </summary>
        /// <param name="BH">编号</param>
        /// <param name="ipubcode">当前固定资产编码</param>
        /// <returns>是否编号可用</returns>
        [NeedSyncProxy]
        [WebMethod]
        public bool CheckBiaoHaoExists(string BH, int ipubcode) {
            string CheckExists;
            // A zero ipubcode means a card that has no record yet, so any existing row with the
            // same Usercode counts as a clash.
            if (ipubcode == 0)
                CheckExists = this.CheckExists("Select 1 From T_GD_FixDetail where Usercode = @BH");
            else
                CheckExists = this.CheckExists("Select 1 From T_GD_FixDetail where Usercode= @BH" +
                              "  And ((basefixcode <> (select basefixcode from T_GD_FixDetail where vchcode = @vchcode)" +
                              " and basefixcode > 0) or (basefixcode = 0 and vchcode <> @vchcode))");

            // The parameter set matches the chosen SQL: @vchcode is only added when the second
            // query, which refers to it, is used.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper()) {
                if (ipubcode == 0)
                    dbHelper.AddParameter("@BH", BH);
                else {
                    dbHelper.AddParameter("@BH", BH);
                    dbHelper.AddParameter("@vchcode", ipubcode);
                }

                // The wrapped query yields 1 when a clashing row exists, so the result is true
                // when the number is already taken, not when it is free. For example, with
                // ipubcode 15 in base group 3, a row with the same Usercode in group 3 is ignored,
                // but one in group 4 returns true.
                if (dbHelper.ExecuteIntSQL(CheckExists) == 0) return false;
            }
            return true;
        }

        /// <summary>
        /// 检查增减方式是否没有设置对应科目
        /// </summary>
        /// <param name="orderno">固定资产类别编号</param>
        /// <returns>是否没有设置对应科目</returns>
        [WebMethod]
        [NeedSyncProxy]
        public bool CheckGDAccount(int orderno) {
            // The T-SQL yields 1 when no T_GD_fixbasic row with this orderno has a non-blank
            // AtypeID; NULL and '' both count as blank through isnull.
            string GDSql =
                "if not exists(select 1 from T_GD_fixbasic where orderno = @orderno and isnull(AtypeID,'') <> '')\r\n";
            GDSql = GDSql + "                            Select 1 Else Select 0 ";

            using (DbHelper dbHelper = AppUtils.CreateDBHelper()) {
                dbHelper.AddParameter("@orderno", orderno);

                int n = dbHelper.ExecuteIntSQL(GDSql);
                // A true result therefore means the add/minus method has no account set, and false
                // means an account is present.
                if (n == 0)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// 获取期间
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public int GetMaxPeriod() {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper()) {
                // Takes the highest period stored in T_GBL_MonthProc, not the current period that
                // GetCurrentPeriod returns.
                return dbHelper.ExecuteIntSQL("SELECT MAX(period) FROM dbo.T_GBL_MonthProc");
            }
                
        }

        /// <summary>
        /// 检查固定资产的编码是否已经被使用
        /// </summary>
        /// <param name="i">编码</param>
        /// <returns>是否可用</returns>
        [NeedSyncProxy]
        [WebMethod]
        public bool CheckGDExist(int i) {
            // The card number counts as usable only when no t_gd_dly row has it as VchCode.
            var GDSql = CheckExists("Select 1 From t_gd_dly Where VchCode = @code");

            using (DbHelper dbHelper = AppUtils.CreateDBHelper()) {
                dbHelper.AddParameter("@code", i);

                // The check is inverted relative to CheckBiaoHaoExists: a 0 here, meaning no row
                // was found, returns true.
                if (dbHelper.ExecuteIntSQL(GDSql) == 0) return true;
            }
            return false;
        }

        /// <summary>
        /// 固定资产是否已经结束初始化
        /// </summary>
        /// <returns>bool</returns>
        [NeedSyncProxy]
        [WebMethod]
        public bool CheckIniOver() {
            return CommonFunc.CheckIniOver();
        }

        /// <summary>
        /// 取得rec
        /// </summary>
        /// <param name="TypeID">typeID</param>
        /// <returns>rec</returns>
        [NeedSyncProxy]
        [WebMethod]
        public int GetDRec(string TypeID) {
            // Looks up the department's rec by its TypeID; the form passes the TypeID string and
            // gets back the numeric key.
            var DRec = "Select [rec] From department where TypeID = @TypeID";
            using (DbHelper dbHelper = AppUtils.CreateDBHelper()) {
                dbHelper.AddParameter("@TypeID", TypeID);
                DataTable dt = dbHelper.ExecuteSQL(DRec);

                // An unknown TypeID gives 0 instead of an error.
                return dt.Rows.Count == 0 ? 0 : AppUtils.ToInt32(dt.Rows[0]["rec"]);
            }
        }

        /// <summary>
        /// 选择卡片
        /// </summary>
        /// <param name="i">固定资产编码</param>
        /// <returns>固定资产数据内容</returns>
        [WebMethod]
        [NeedSyncProxy]
        public DataRow GetFixDetail(int i) {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper()) {
                dbHelper.AddParameter("@code", i);
                // The procedure takes the card code as @code and is expected to return the card as
                // its first row.
                DataTable Fix = dbHelper.ExecuteProcedure("P_GD_GetFixDetailData");
                // Only the first row is returned; the method expects the procedure to return at
                // least one row for the code.
                return Fix.Rows[0];
            }
        }

        /// <summary>
        /// 获取当前登录时间
        /// </summary>
        /// <returns>当前登录时间</returns>
        [WebMethod]
        [NeedSyncProxy]
        public string GetloginDate() {
            return CurrentUser.GetCurrentLogOnDate();
        }

        /// <summary>
        /// 检查配对卡片是否存在
        /// </summary>
        /// <param name="i">固定资产编码</param>
        /// <returns>是否可用</returns>
        [WebMethod]
        [NeedSyncProxy]
        public int CheckSideExist(int i) {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper()) {
                // Self-join on basefixcode: f2 is the given card, and f1 is any card in the same
                // base group with IsBaseInfo = 0, which can be the given card itself.
                var sql =
                    "select f1.vchcode from T_GD_Fixdetail f1,T_GD_Fixdetail f2 where f1.basefixcode = f2.basefixcode and f1.IsBaseInfo = 0 and f2.vchcode = @vchcode";
                dbHelper.AddParameter("@vchcode", i);
                DataTable dt = dbHelper.ExecuteSQL(sql);

                // -1 means no such card was found; otherwise the first matching vchcode is
                // returned, in whatever order the database supplies the rows.
                if (dt.Rows.Count == 0) return -1;
                return AppUtils.ToInt32(dt.Rows[0]["vchcode"]);
            }
        }

        /// <summary>
        /// 获取固定资产附件数据
        /// </summary>
        /// <param name="i">固定资产编码</param>
        /// <returns>固定资产附件数据</returns>
        [WebMethod]
        [NeedSyncProxy]
        public DataTable GetSide(int i) {

            // Receives the procedure's return value, which this method does not use; only the
            // result table goes back to the caller.
            int i1; 
            using (DbHelper dbHelper = AppUtils.CreateDBHelper()) {
                // cType "S" selects the query mode, and the other parameters carry placeholder
                // values because the procedure signature needs them. SaveSide passes the same set
                // of parameters with "D" and "I".
                dbHelper.AddParameter("@cType", "S");
                dbHelper.AddParameter("@Vchcode", i);
                dbHelper.AddParameter("@Fullname", "0");
                dbHelper.AddParameter("@Stand", "0");
                dbHelper.AddParameter("@units" , "0");
                dbHelper.AddParameter("@Qty", 0);
                dbHelper.AddParameter("@Total", 0);
                dbHelper.AddParameter("@Userdate", "2000-1-1");
                dbHelper.AddParameter("@Comment", "0");

                return dbHelper.ExecuteProcedureAndReturnValue("P_XIWA_qryFixSide", out i1);
            }
        }

        /// <summary>
        /// 获取当前期间
        /// </summary>
        /// <returns>int</returns>
        [WebMethod]
        [NeedSyncProxy]
        public int GetCurrentPeriod() {
            return CommonFunc.GetPeriod();
        }

        /// <summary>
        /// 日期转化为期间
        /// </summary>
        /// <param name="date">日期</param>
        /// <returns>int</returns>
        [WebMethod]
        [NeedSyncProxy]
        public int DateToPeriod(string date) {
            return CommonFunc.DateToPeriod(date);
        }

        /// <summary>
        /// 检查按增减方式是否设置折旧，选择增减方式时
        /// </summary>
        /// <param name="i">增减方式编码</param>
        /// <returns>是否可用</returns>
        [WebMethod]
        [NeedSyncProxy]
        public bool CheckZJFSExists(int i) {
            // Looks for a Mode = 2 row for this add/minus method.
            var FDB = CheckExists("select 1 from t_gd_fixbasic where OrderNo = @i and Mode = 2");

            using (DbHelper dbHelper = AppUtils.CreateDBHelper()) {
                dbHelper.AddParameter("@i", i);
                // True means no such row exists; a 1 from the wrapped query returns false.
                if (dbHelper.ExecuteIntSQL(FDB) == 0) return true;
            }
            return false;
        }

        /// <summary>
        /// 检查按增减方式是否设置折旧，选择编辑时
        /// </summary>
        /// <param name="i">增减方式编码</param>
        /// <returns>是否可用</returns>
        [WebMethod]
        [NeedSyncProxy]
        public bool CheckZJFSModify(int i) {
            // Unlike CheckZJFSExists, this reads the row's nType value instead of only testing
            // whether the row exists.
            var FDB = "select nType from t_gd_fixbasic where OrderNo = @i and Mode = 2";
            using (DbHelper dbHelper = AppUtils.CreateDBHelper()) {
                dbHelper.AddParameter("@i", i);
                DataTable dt = dbHelper.ExecuteSQL(FDB);
                // A missing row is treated as nType 0, so the method returns false both when there
                // is no row and when nType is 0.
                var nType = dt.Rows.Count == 0 ? 0 : AppUtils.ToInt32(dt.Rows[0]["nType"]);
                if (nType != 0) return true;
            }
            return false;
        }

        /// <summary>
        /// 期间转化为开始日期
        /// </summary>
        /// <param name="period">期间</param>
        /// <param name="cMode">开始期间，开始日期</param>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public DateTime PeriodToBeginAndEndDate(int period, string cMode) {
            // Mode 3 with a period asks the shared procedure for that period's dates, which come
            // back as the output parameters @szBeginDate and @szEndDate.
            IHashObject hashObject = ReceiveAndPayOutProc.P_Gbl_GetPeriodOrDate(3, period);
            // Only "B" selects the begin date; every other cMode value, including null, returns
            // the end date.
            if (cMode == "B") return DateTime.Parse(hashObject.GetValue<string>("@szBeginDate"));
            return DateTime.Parse(hashObject.GetValue<string>("@szEndDate"));
        }

        /// <summary>
        /// 获取开帐期间的开始时间
        /// </summary>
        /// <returns>时间</returns>
        [NeedSyncProxy]
        [WebMethod]
        public DateTime GetOpenPeriodStartDate() {
            // Resolves the opening period, converts it to its start-date string, and parses that
            // string with the server's culture.
            return
                DateTime.Parse(
                    CommonFunc.GetPeriodToStartDate(CommonFunc.GetOpenPeriod()));
        }

        /// <summary>
        /// 检查是否可以折旧变更,运行折旧变更时
        /// </summary>
        /// <param name="code">固定资产编码</param>
        /// <returns>是否可用</returns>
        [NeedSyncProxy]
        [WebMethod]
        public bool CheckChange(int code) {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper()) {
                // True when a change has already been recorded for this card in the current period
                // and year, so the form can block a second change in the same period.
                var Exist = CheckExists("Select 1 From T_GD_FixChange Where FixCode = @code And Period = @period And Year = @year");
                dbHelper.AddParameter("@code", code);
                dbHelper.AddParameter("@period", GetCurrentPeriod());
                dbHelper.AddParameter("@year", CommonFunc.GetCurrentYear());
                // The period comes from GetCurrentPeriod and the year from
                // CommonFunc.GetCurrentYear; FixedAssetChangeAddDevalue stores a year computed
                // from the period instead.
                if (dbHelper.ExecuteIntSQL(Exist) == 1) return true;
            }
            return false;
        }

        /// <summary>
        /// 获得系统默认科目
        /// </summary>
        /// <returns>系统默认科目</returns>
        [NeedSyncProxy]
        [WebMethod]
        public string GetSubjectA() {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper()) {
                // Fixed project id and name ask P_CW_GetSubject for the default impairment
                // account; FixedAssetChangeAddDevalue passes it as the voucher account in
                // impairment mode.
                dbHelper.AddParameter("@ProjectID", "00000");
                dbHelper.AddParameter("@ProjectName", "FixDevalue");
                DataTable v = dbHelper.ExecuteProcedure("P_CW_GetSubject");
                // Returns an empty string when no account is configured.
                return v.Rows.Count == 0 ? "" : v.Rows[0]["aTypeID"].ToString();
            }
        }

        /// <summary>
        /// 判断凭证号是否能用，保存凭证时
        /// </summary>
        /// <param name="id">凭证号</param>
        /// <returns>是否可用</returns>
        [NeedSyncProxy]
        [WebMethod]
        public bool CheckPZ(int id) {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper()) {
                // True when no t_cw_DlyNdx row uses this voucher number, meaning the number is
                // free.
                var PZSql = CheckExists("Select 1 From t_cw_DlyNdx Where VchCode = @id");
                dbHelper.AddParameter("@id", id);
                if (dbHelper.ExecuteIntSQL(PZSql) == 0) return true;
            }
            return false;
        }

        /// <summary>
        /// 检查是否允许是否超额修改凭证号选项设置
        /// </summary>
        /// <returns>是否允许</returns>
        [WebMethod]
        [NeedSyncProxy]
        public bool CheckVouLimit() {
            return CommonFunc.GetLimit(1213);
        }

        /// <summary>
        /// 当为智能模式时，生成ID
        /// </summary>
        /// <param name="id">凭证号</param>
        /// <returns>生成的凭证ID</returns>
        [NeedSyncProxy]
        [WebMethod]
        public int ChecklvoucherID(int id) {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper()) {
                // Mode 2 asks the procedure to convert a voucher number; the result is the
                // procedure's return value, not a result set.
                dbHelper.AddParameter("@nMode", 2);
                dbHelper.AddParameter("@oldVchcode", id);
                return dbHelper.ExecuteReturnValueProcedure("P_CW_ConverVchcode");
            }
        }

        /// <summary>
        /// 查询固定资产当前期间变更对应的凭证
        /// </summary>
        /// <param name="id">固定资产编码</param>
        /// <returns>凭证ID</returns>
        [NeedSyncProxy]
        [WebMethod]
        public int GetVoucherId(int id) {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper()) {
                // Filters by period but not by year, so this relies on the period value
                // identifying the year as well.
                string SQL = "Select acountcode From T_GD_FixChange " +
                             "Where FixCode = @id And Period = @period";
                dbHelper.AddParameter("@id", id);
                dbHelper.AddParameter("@period", GetCurrentPeriod());
                DataTable dataTable = dbHelper.ExecuteSQL(SQL);
                // 0 is returned when the card has no change row in the current period.
                return dataTable.Rows.Count == 0 ? 0 : AppUtils.ToInt32(dataTable.Rows[0]["acountcode"]);
            }
        }

        /// <summary>
        /// 判断科目是否设置了辅助核算
        /// </summary>
        /// <param name="atypeId">科目编码</param>
        /// <returns>是否设置了辅助核算</returns>
        [NeedSyncProxy]
        [WebMethod]
        public bool CheckSubject(string atypeId) {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper()) {
                // Counts account rows where any one of the six auxiliary-accounting flags is set.
                string CheckSubject = "SELECT COUNT(1) FROM ATypeCW \r\n                                " +
                                      "WHERE TypeID = @atypeId AND \r\n                                      " +
                                      "(CheckDep = 1 OR CheckBType = 1 OR CheckEType = 1 OR CheckQty = 1 OR \r\n                                      " +
                                      " CheckClient = 1 OR CheckMType = 1)";

                dbHelper.AddParameter("@atypeId", atypeId);
                // Any count above zero means the account needs auxiliary data such as department,
                // unit, employee, quantity, client or the M type.
                return dbHelper.ExecuteIntSQL(CheckSubject) > 0;
            }
        }

        /// <summary>
        /// 保存固定资产
        /// </summary>
        /// <param name="griddata">固定资产附件数据</param>
        /// <param name="Fix">固定资产数据内容</param>
        /// <returns>存储过程返回值</returns>
        [WebMethod]
        [NeedSyncProxy]
        public int AddFixOrUpdate(IList griddata, HashObject Fix) {
            // Filled by the voucher procedures with their @ErrorMessage output, which is then used
            // in the fallback error text.
            IHashObject errorMessage = new HashObject();
            using (DbHelper dbHelper = AppUtils.CreateDBHelper()) {
                var num = 0;
                // The voucher call and the card save share this transaction, so a failed card save
                // also rolls back a voucher created in the same call.
                dbHelper.BeginTransaction();
                // New voucher only when the card is not read-only, not an initial card, and has no
                // voucher yet. The non-short-circuit & still evaluates both sides, which gives the
                // same result for these bools.
                if (!Fix.GetValue<bool>("bRead") && !Fix.GetValue<bool>("bInitial") &
                    Fix.GetValue<int>("lVoucherID") == 0) {
                    //如果用户选择的保存凭证，则新增一张枚举凭证

                    dbHelper.AddParameter("@cType", "A");
                    // The client's date string is parsed and sent as yyyy-MM-dd, so an unparsable
                    // date throws before the procedure runs.
                    dbHelper.AddParameter("@Date",DateTime.Parse(Fix.GetValue<string>("Date")).ToString("yyyy-MM-dd"));
                    dbHelper.AddParameter("@Period", Fix.GetValue<bool>("bInitial") ? 0 : Fix.GetValue<int>("lPeriod"));
                    dbHelper.AddParameter("@inputno", CurrentUser.GetCurrentUserName());
                    dbHelper.AddParameter("@atypeid", "");
                    dbHelper.AddParameter("@total", Fix.GetValue<double>("fOriTotal"));
                    dbHelper.AddParameter("@szTmp", Fix.GetValue<string>("FixName"));
                    dbHelper.AddParameter("@lTmp", Fix.GetValue<double>("fHisdep"));
                    dbHelper.AddParameter("@lClearnin", 0);
                    dbHelper.AddParameter("@lClearnout", 0);
                        
                    dbHelper.AddParameter("@Projectid", Fix.GetValue<string>("sDepartmentID"));
                    // The voucher procedure needs the employee's TypeID, not the rec that the card
                    // stores, so GetEtypeID looks it up with its own DbHelper.
                    dbHelper.AddParameter("@EmployeeID", GetEtypeID(Fix.GetValue<int>("lEmployeeID")));
                    dbHelper.AddParameter("@Addmins", Fix.GetValue<int>("lAddminusID"));
                    dbHelper.AddParameter("@InputTax", Fix.GetValue<double>("InputTax"));
                    dbHelper.AddInputOutputParameter("@ErrorMessage", "");
                    // A non-negative return value is the new voucher number; negative values are
                    // error codes that map to the messages below.
                    num = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_GD_AddFixVoucher", out errorMessage);
                    // Rollback comes first so the transaction is closed before
                    // CommonFunc.CheckError is given the code. The final num < 0 call covers any
                    // negative code not listed.
                    if (num < 0) {
                        dbHelper.RollbackTransaction();
                        CommonFunc.CheckError(num == -3, "该固定资产所属部门已经被删除或分类，请重新选择。");
                        CommonFunc.CheckError(num == -4, "该固定资产使用人已经被删除或分类，请重新选择。");
                        CommonFunc.CheckError(num == -7, "该固定资产的增减方式已经被删除，请重新选择。");
                        CommonFunc.CheckError(num == -200, "调用记账凭证出错，错误原因：固定资产增减方式没有设置对应科目，请重新运行固定资产增加。");
                        CommonFunc.CheckError(num < 0, "调用记账凭证出错,错误原因：" +
                                                       errorMessage.GetValue<string>("@ErrorMessage") +
                                                       " 请重新运行固定资产增加。");
                    }
                    // Writing the voucher number back into Fix is what lets the card save below
                    // store it as @acountcode.
                    Fix["lVoucherID"] = num;
                }
                else if (!Fix.GetValue<bool>("bRead") && !Fix.GetValue<bool>("bInitial") && CheckWirite(dbHelper, Fix)) {
                    //如果用户选择的保存凭证,编辑固定资产，则修改该凭证
                    dbHelper.AddParameter("@vchcode", Fix.GetValue<int>("lVoucherID"));

                    // Edit branch: reached when the card already has a voucher and CheckWirite
                    // reports a relevant change. CheckWirite has already run its own query on this
                    // same helper inside the transaction before these parameters are added.
                    dbHelper.AddParameter("@cType", "A");
                    dbHelper.AddParameter("@Date",DateTime.Parse(Fix.GetValue<string>("Date")).ToString("yyyy-MM-dd"));
                    dbHelper.AddParameter("@Period",Fix.GetValue<bool>("bInitial") ? 0 : Fix.GetValue<int>("lPeriod"));
                    dbHelper.AddParameter("@inputno", CurrentUser.GetCurrentUserName());
                    dbHelper.AddParameter("@atypeid", "");
                    dbHelper.AddParameter("@total", Fix.GetValue<double>("fOriTotal"));
                    dbHelper.AddParameter("@szTmp", Fix.GetValue<string>("FixName"));
                    dbHelper.AddParameter("@lTmp", Fix.GetValue<double>("fHisdep"));
                    dbHelper.AddParameter("@lClearnin", 0);
                    dbHelper.AddParameter("@lClearnout", 0);

                    dbHelper.AddParameter("@Projectid", Fix.GetValue<string>("sDepartmentID"));
                    dbHelper.AddParameter("@EmployeeID", GetEtypeID(Fix.GetValue<int>("lEmployeeID")));
                    dbHelper.AddParameter("@Addminus", Fix.GetValue<int>("lAddminusID"));
                    dbHelper.AddParameter("@InputTax", Fix.GetValue<double>("InputTax"));
                    dbHelper.AddInputOutputParameter("@ErrorMessage", "");
                    // Updates the existing voucher; a non-negative return value is again stored
                    // back as lVoucherID.
                    num = dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_GD_ChangeVoucher", out errorMessage);
                    if (num < 0) {
                        dbHelper.RollbackTransaction();
                        CommonFunc.CheckError(num == -3, "该固定资产所属部门已经被删除或分类，请重新选择。");
                        CommonFunc.CheckError(num == -7, "该固定资产的增减方式已经被删除，请重新选择。");
                        CommonFunc.CheckError(num == -200, "调用记账凭证出错，错误原因：固定资产增减方式没有设置对应科目，请重新运行固定资产增加。");
                        CommonFunc.CheckError(num < 0, "调用记账凭证出错，错误原因：" +
                                                       errorMessage.GetValue<string>("@ErrorMessage") +
                                                       "请重新运行固定资产增加。");
                    }
                    // For an edit with no relevant change, neither branch runs and lVoucherID
                    // keeps its old value.
                    Fix["lVoucherID"] = num;
                }

                // Read-only cards skip the save entirely, so num stays 0, the transaction commits
                // with nothing written, and the method returns 0.
                if (!Fix.GetValue<bool>("bRead")) {
                    dbHelper.AddParameter("@szType", "A");
                    // lPubCode 0 means a new card; the procedure then returns the new card's code
                    // in num.
                    dbHelper.AddParameter("@Vchcode", Fix.GetValue<int>("lPubCode"));
                    dbHelper.AddParameter("@Usercode", Fix.GetValue<string>("UserCode"));
                    dbHelper.AddParameter("@Date",DateTime.Parse(Fix.GetValue<string>("Date")).ToString("yyyy-MM-dd"));
                    dbHelper.AddParameter("@Fullname", Fix.GetValue<string>("FixName"));
                    dbHelper.AddParameter("@FixTypeID", Fix.GetValue<int>("lFixTypeID"));
                    dbHelper.AddParameter("@Stand", Fix.GetValue<string>("Stand"));
                    dbHelper.AddParameter("@DepartmentID", Fix.GetValue<int>("lDepartmentID"));
                    dbHelper.AddParameter("@EmployeeID", Fix.GetValue<int>("lEmployeeID"));
                    dbHelper.AddParameter("@Addminus", Fix.GetValue<int>("lAddminusID"));
                    dbHelper.AddParameter("@StateID", Fix.GetValue<int>("lStateID"));
                    dbHelper.AddParameter("@OriTotal", Fix.GetValue<double>("fOriTotal"));
                    dbHelper.AddParameter("@Hisdep", Fix.GetValue<double>("fHisdep"));
                    dbHelper.AddParameter("@Netvalue", Fix.GetValue<double>("fNetValue"));
                    dbHelper.AddParameter("@Pvalrate", Fix.GetValue<double>("fPvalrate"));
                    dbHelper.AddParameter("@Pvalue", Fix.GetValue<double>("fPvalue"));
                    dbHelper.AddParameter("@Deptype", Fix.GetValue<string>("BeOldWay"));
                    dbHelper.AddParameter("@Pmonth", Fix.GetValue<int>("lPMonth"));
                    dbHelper.AddParameter("@Amonth", Fix.GetValue<int>("lAMonth"));
                    dbHelper.AddParameter("@Gunite", Fix.GetValue<string>("Guite"));
                    dbHelper.AddParameter("@Monthrate", Fix.GetValue<double>("fMonthrate"));
                    dbHelper.AddParameter("@Monthdep", Fix.GetValue<double>("fMonthdep"));
                    dbHelper.AddParameter("@Depatypeid", Fix.GetValue<string>("szDepatypeID"));
                    dbHelper.AddParameter("@Stockplace", Fix.GetValue<string>("Stockplace"));
                    // Initial cards are stored against period 0; other cards use the period chosen
                    // on the form.
                    dbHelper.AddParameter("@period",
                        Fix.GetValue<bool>("bInitial") ? 0 : Fix.GetValue<int>("lPeriod"));
                    dbHelper.AddParameter("@Deleted", 0);
                    // Receives the same szDepatypeID value as @Depatypeid.
                    dbHelper.AddParameter("@WorkUnite", Fix.GetValue<string>("szDepatypeID"));
                    // Holds the voucher number set above, or the card's existing voucher number
                    // when no voucher call ran.
                    dbHelper.AddParameter("@acountcode", Fix.GetValue<int>("lVoucherID"));
                    dbHelper.AddParameter("@LessFix", Fix.GetValue<double>("fLessFix"));
                    // The opposite sense of bInitial: 0 for an initial card and 1 for a card added
                    // in a normal period.
                    dbHelper.AddParameter("@isStart", Fix.GetValue<bool>("bInitial") ? 0 : 1);
                    dbHelper.AddParameter("@DoFixDep", Fix.GetValue<int>("fDoFixDep"));
                    dbHelper.AddParameter("@BTypeID", Fix.GetValue<string>("BtypeIDFZHS"));
                    dbHelper.AddParameter("@ETypeID", Fix.GetValue<string>("ETypeIDFZHS"));
                    dbHelper.AddParameter("@ProjectID", Fix.GetValue<string>("ProjectIDFZHS"));
                    dbHelper.AddParameter("@MTypeID", Fix.GetValue<string>("MTypeIDFZHS"));
                    dbHelper.AddParameter("@debitqty", Fix.GetValue<double>("debitqty"));
                    dbHelper.AddParameter("@Lendqty", Fix.GetValue<double>("Lendqty"));
                    dbHelper.AddParameter("@total", Fix.GetValue<double>("total"));
                    dbHelper.AddParameter("@InputTaxRate", 0);
                    dbHelper.AddParameter("@InputTax", Fix.GetValue<double>("InputTax"));
                    // On success the return value is the card code, which is returned to the
                    // caller and passed to SaveSide.
                    num = dbHelper.ExecuteReturnValueProcedure("P_GD_AddFixDetail");
                    // Codes -1 to -9 each have their own message; for example -2 reports a
                    // duplicate Usercode. Anything else negative gets the generic retry message.
                    if (num < 0) {
                        dbHelper.RollbackTransaction();
                        CommonFunc.CheckError(num == -1, "数据库修改失败。");
                        CommonFunc.CheckError(num == -2, "有相同编号存在,请重新输入。");
                        CommonFunc.CheckError(num == -3, "对应折旧科目辅助核算的基础资料已经被删除或分类，请重新选择辅助核算基础资料。");
                        CommonFunc.CheckError(num == -4, "对应折旧科目已经被删除或分类，请重新选择。");
                        CommonFunc.CheckError(num == -5, "该固定资产所属部门已经被删除或分类，请重新选择。");
                        CommonFunc.CheckError(num == -6, "该固定资产使用状况已经被删除，请重新选择。");
                        CommonFunc.CheckError(num == -7, "该固定资产的增减方式已经被删除，请重新选择。");
                        CommonFunc.CheckError(num == -8, "该固定资产类别已经被删除，请重新选择。");
                        CommonFunc.CheckError(num == -9, "该固定资产使用人已经被删除或分类，请重新选择。");
                        CommonFunc.CheckError(num < 0, "操作失败，请重新运行固定资产增加。");
                    }

                    // For a new card (lPubCode 0), SaveSide uses num as the card code; for an
                    // existing card it uses lPubCode and ignores num.
                    this.SaveSide(Fix.GetValue<int>("lPubCode"), num, griddata);
                }

                // Commit happens only after the voucher, the card and the accessory rows have all
                // been processed.
                dbHelper.CommitTransaction();
                return num;
            }
        }

        /// <summary>
        /// Maps an employee rec to its TypeID; returns an empty string when the rec is unknown, for
        /// example 0.
        /// </summary>
        private string GetEtypeID(int i) {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper()) {
                string GDSql = "Select typeid From employee where [rec]= @i";
                dbHelper.AddParameter("@i", i);
                DataTable dt = dbHelper.ExecuteSQL(GDSql);
                return dt.Rows.Count == 0 ? "" : dt.Rows[0][0].ToString();
            }
        }

        /// <summary>
        /// 新增减值
        /// </summary>
        /// <param name="SaveVou">是否保存凭证</param>
        /// <param name="Fix">固定资产数据内容</param>
        [WebMethod]
        public void FixedAssetChangeAddDevalue(bool SaveVou, HashObject Fix) {
            // Receives the voucher procedure's @ErrorMessage output for the fallback error text.
            IHashObject errorMessage = new HashObject();
            var period = GetCurrentPeriod();
            // Integer division drops the last two digits of the period; for example, a period of
            // 202405 gives 202 4, stored as 2024 in @Year.
            var year = period/100;

            double difference;
            // is_Mode "X" is a value change, measured on original cost; any other mode is an
            // impairment, measured on the impairment amount. For example, fOriTotal 1000.126 and
            // OldOriTotal 1000 give 0.13 after rounding to two decimals.
            if (Fix.GetValue<string>("is_Mode").Equals("X"))
                difference = Func.Round(Fix.GetValue<double>("fOriTotal") -
                                        Fix.GetValue<double>("OldOriTotal"), 2);
            else
                difference = Func.Round(Fix.GetValue<double>("fLessFix") -
                                        Fix.GetValue<double>("OldLessFix"), 2);

            using (DbHelper dbHelper = AppUtils.CreateDBHelper()) {
                dbHelper.BeginTransaction();
                // Without SaveVou no voucher is created, and the change row is stored with
                // @acountcode 0.
                if (SaveVou) {
                    #region 保存凭证

                    // Voucher type "C" for a change and "V" for an impairment; the three mode
                    // branches below must agree on this split.
                    if (Fix.GetValue<string>("is_Mode").Equals("X"))
                        dbHelper.AddParameter("@cType", "C");
                    else
                        dbHelper.AddParameter("@cType", "V");
                    // The voucher is dated on the user's login date, not the asset's date, and
                    // posted to the current period.
                    dbHelper.AddParameter("@Date", DateTime.Parse(GetloginDate()).ToString("yyyy-MM-dd"));
                    dbHelper.AddParameter("@Period", period);
                    dbHelper.AddParameter("@inputno", CurrentUser.GetCurrentUserName());

                    // A change voucher leaves the account empty, while an impairment voucher uses
                    // the default impairment account from GetSubjectA, which may also be empty if
                    // none is configured.
                    if (Fix.GetValue<string>("is_Mode").Equals("X"))
                        dbHelper.AddParameter("@atypeid", "");
                    else
                        dbHelper.AddParameter("@atypeid", GetSubjectA());

                    // Only the rounded difference is posted, not the new total, so a change from
                    // 1000 to 1200.5 posts 200.5.
                    dbHelper.AddParameter("@total", difference);
                    dbHelper.AddParameter("@szTmp",
                        Fix.GetValue<string>("FixName") +
                        (Fix.GetValue<string>("is_Mode").Equals("X") ? "->变更" : "->减值准备"));
                    dbHelper.AddParameter("@lTmp", 0);
                    dbHelper.AddParameter("@lClearnin", 0);
                    dbHelper.AddParameter("@lClearnout", 0);

                    dbHelper.AddParameter("@Projectid", Fix.GetValue<string>("sDepartmentID"));
                    dbHelper.AddParameter("@EmployeeID", GetEtypeID(Fix.GetValue<int>("lEmployeeID")));
                    // Only change vouchers pass the add/minus method; impairment vouchers pass 0.
                    if (Fix.GetValue<string>("is_Mode").Equals("X"))
                        dbHelper.AddParameter("@Addmins", Fix.GetValue<int>("lAddminusID"));
                    else
                        dbHelper.AddParameter("@Addmins", 0);
                    dbHelper.AddParameter("@InputTax", Fix.GetValue<double>("InputTax"));
                    dbHelper.AddInputOutputParameter("@ErrorMessage", "");
                    var lvoucher =
                        dbHelper.ExecuteOutputParameterProcedureAndReturnValue(
                            "P_GD_AddFixVoucher",
                            out errorMessage);
                    // The message is read before the result is checked and is used only when
                    // lvoucher is negative.
                    string errorInfo = errorMessage.GetValue<string>("@ErrorMessage");
                    if (lvoucher < 0) {
                        dbHelper.RollbackTransaction();
                        CommonFunc.CheckError(lvoucher == -3, "该固定资产所属部门已经被删除或分类，请重新选择。");
                        CommonFunc.CheckError(lvoucher == -4, "该固定资产使用人已经被删除或分类，请重新选择。");
                        CommonFunc.CheckError(lvoucher == -7, "该固定资产的增减方式已经被删除，请重新选择。");
                        CommonFunc.CheckError(lvoucher == -200, "调用记账凭证出错，错误原因：固定资产增减方式没有设置对应科目，请重新运行固定资产增加。");
                        CommonFunc.CheckError(lvoucher < 0, "调用记账凭证出错，出错误原因：" + errorInfo + "请重新运行固定资产" +
                        (Fix.GetValue<string>("is_Mode").Equals("X") ? "变更。" : "减值准备。"));
                    }
                    // The voucher number is stored in Fix so that @acountcode below can pick it
                    // up.
                    Fix["lVoucherID"] = lvoucher;
                    #endregion
                }
                #region 保存卡片
               dbHelper.AddParameter("@szCurOperateID", CurrentUser.GetCurrentUserName());
               // Vchcode 0 asks P_GD_AddFixChange for a new change row instead of an update.
               dbHelper.AddParameter("@Vchcode", 0);
               dbHelper.AddParameter("@FixCode", Fix.GetValue<int>("lPubCode"));
               dbHelper.AddParameter("@DepartmentID", Fix.GetValue<int>("lDepartmentID"));
               dbHelper.AddParameter("@EmployeeID", Fix.GetValue<int>("lEmployeeID"));
               dbHelper.AddParameter("@StateID", Fix.GetValue<int>("lStateID"));
               dbHelper.AddParameter("@OriTotal", Fix.GetValue<double>("fOriTotal"));
               dbHelper.AddParameter("@Pvalrate", Fix.GetValue<double>("fPvalrate"));
               dbHelper.AddParameter("@Pvalue", Fix.GetValue<double>("fPvalue"));
               dbHelper.AddParameter("@Deptype", Fix.GetValue<string>("BeOldWay"));
               dbHelper.AddParameter("@Pmonth", Fix.GetValue<int>("lPMonth"));
               dbHelper.AddParameter("@Depatypeid", Fix.GetValue<string>("szDepatypeID"));
               dbHelper.AddParameter("@DoFixDep", Fix.GetValue<int>("fDoFixDep"));
               dbHelper.AddParameter("@LessFix", Fix.GetValue<double>("fLessFix"));
               // SaveVou is checked again here so that a stale lVoucherID in Fix is not stored
               // when no voucher was created in this call.
               dbHelper.AddParameter("@acountcode", SaveVou ? Fix.GetValue<int>("lVoucherID") : 0);
               if (Fix.GetValue<string>("is_Mode").Equals("X"))
                   dbHelper.AddParameter("@Comment", "固定资产" + Fix.GetValue<string>("FixName") + "变更");
               else
                   dbHelper.AddParameter("@Comment",
                       "固定资产" + Fix.GetValue<string>("FixName") + "减值");
               dbHelper.AddParameter("@period", period);
               dbHelper.AddParameter("@Year", year);
               dbHelper.AddParameter("@Monthrate", Fix.GetValue<double>("fMonthrate"));
               dbHelper.AddParameter("@Monthdep", Fix.GetValue<double>("fMonthdep"));
               dbHelper.AddParameter("@Netvalue", Fix.GetValue<double>("fNetValue"));
               // ChangeType "C" marks a value change and "D" an impairment, following the same
               // is_Mode split as the voucher type.
               if (Fix.GetValue<string>("is_Mode").Equals("X"))
                   dbHelper.AddParameter("@ChangeType", "C");
               else
                   dbHelper.AddParameter("@ChangeType", "D");
               dbHelper.AddParameter("@BTypeID", Fix.GetValue<string>("BtypeIDFZHS"));
               dbHelper.AddParameter("@ETypeID", Fix.GetValue<string>("ETypeIDFZHS"));
               dbHelper.AddParameter("@ProjectID", Fix.GetValue<string>("ProjectIDFZHS"));
               dbHelper.AddParameter("@MTypeID", Fix.GetValue<string>("MTypeIDFZHS"));
               dbHelper.AddParameter("@debitqty", Fix.GetValue<double>("debitqty"));
               dbHelper.AddParameter("@Lendqty", Fix.GetValue<double>("Lendqty"));
               dbHelper.AddParameter("@total", Fix.GetValue<double>("total"));

               // A negative return value is an error code; -11 means the card itself has been
               // deleted.
               var addFlag = dbHelper.ExecuteReturnValueProcedure("P_GD_AddFixChange");

               // Rolling back here also undoes the voucher created earlier in this call, because
               // both procedures ran in the same transaction.
               if (addFlag < 0) {
                   dbHelper.RollbackTransaction();
                   CommonFunc.CheckError(addFlag == -1, "数据库修改失败。");
                   CommonFunc.CheckError(addFlag == -2, "有相同编号存在,请重新输入。");
                   CommonFunc.CheckError(addFlag == -3, "对应折旧科目辅助核算的基本信息已经被删除或分类，请重新选择辅助核算基本信息。");
                   CommonFunc.CheckError(addFlag == -4, "对应折旧科目已经被删除或分类，请重新选择。");
                   CommonFunc.CheckError(addFlag == -5, "该固定资产所属部门已经被删除或分类，请重新选择。");
                   CommonFunc.CheckError(addFlag == -6, "该固定资产使用状况已经被删除，请重新选择。");
                   CommonFunc.CheckError(addFlag == -7, "该固定资产使用人已经被删除或分类，请重新选择。");
                   CommonFunc.CheckError(addFlag == -11, "固定资产已被删除，不能保存。");
                   CommonFunc.CheckError(addFlag < 0, "操作失败,请重新运行固定资产" +
                   (Fix.GetValue<string>("is_Mode").Equals("X") ? "变更。" : "减值准备。"));
               }
                #endregion

                // Reached only when both the voucher call, if any, and the change row succeeded.
                dbHelper.CommitTransaction();
            }
        }

        [WebMethod]
        [NeedSyncProxy]
        public string GetServerUniqueCode() {
            // Returns the unique code held by MqttManage, unchanged.
            return MqttManage.UniqueCode;
        }
        #endregion

        #region  方法

        /// <summary>
        /// 保存固定资产附件
        /// </summary>
        /// <param name="lPubCode">代码</param>
        /// <param name="id">编号</param>
        /// <param name="data">固定资产附件数据</param>
        [WebMethod]
        public void SaveSide(int lPubCode, int id, IList data) {
            // Replaces a card's accessory list: one "D" call clears the rows, then one "I" call
            // inserts each row.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper()) {
                dbHelper.AddParameter("@cType", "D");
                // A zero lPubCode means the card was just created, so id, the code returned by the
                // card save, identifies it.
                if (lPubCode==0)
                    dbHelper.AddParameter("@Vchcode", id);
                else dbHelper.AddParameter("@Vchcode", lPubCode);

                // Placeholder values, because the delete call needs only the type and the card
                // code but the procedure takes the full parameter list.
                dbHelper.AddParameter("@Fullname", "0");
                dbHelper.AddParameter("@Stand", "0");
                dbHelper.AddParameter("@units", "0");
                dbHelper.AddParameter("@Qty", 0);
                dbHelper.AddParameter("@Total", 0);
                dbHelper.AddParameter("@Userdate", "2000-01-01");
                dbHelper.AddParameter("@Comment", "0");
                
                dbHelper.ExecuteReturnValueProcedure("P_GD_qryFixSide");

                // An empty list still runs the delete above, so saving with no grid rows removes
                // all accessories.
                for (var i = 0; i < data.Count; i++) {
                    var side = data[i] as HashObject;
                    // Grid rows with no fullname key or an empty fullname are skipped, which drops
                    // blank lines from the form.
                    if (!side.ContainsKey("fullname") || side.GetValue<string>("fullname").Equals("")) continue;
                    dbHelper.AddParameter("@cType", "I");
                    if (lPubCode == 0)
                        dbHelper.AddParameter("@Vchcode", id);
                    else
                        dbHelper.AddParameter("@Vchcode", lPubCode);
                    dbHelper.AddParameter("@Fullname", side.GetValue<string>("fullname"));
                    dbHelper.AddParameter("@Stand", side.GetValue<string>("stand"));
                    dbHelper.AddParameter("@units", side.GetValue<string>("unite"));
                    dbHelper.AddParameter("@Qty", side.GetValue<double>("qty"));
                    dbHelper.AddParameter("@Total", side.GetValue<double>("total"));
                    // Accessory dates are parsed and sent as yyyy-MM-dd, as the card date is.
                    dbHelper.AddParameter("@Userdate", DateTime.Parse(side.GetValue<string>("userdate")).ToString("yyyy-MM-dd"));
                    dbHelper.AddParameter("@Comment", side.GetValue<string>("comment"));
                    
                    dbHelper.ExecuteReturnValueProcedure("P_GD_qryFixSide");
                }
            }
        }

        /// <summary>
        /// 检查是否已经变更
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="obj">主窗体数据</param>
        /// <returns>是否变更</returns>
        public bool CheckWirite(DbHelper dbHelper, IHashObject obj) {
            // Any difference in original cost, accumulated depreciation, add/minus method, date or
            // input tax counts as a change at once, without querying the database. The doubles are
            // compared exactly.
            if (obj.GetValue<double>("fOriTotal") != obj.GetValue<double>("OldOriTotal")) return true;
            if (obj.GetValue<double>("fHisdep") != obj.GetValue<double>("OldHisdep")) return true;
            if (obj.GetValue<int>("lAddminusID") != obj.GetValue<int>("OldlAddminusID")) return true;
            if (!obj.GetValue<string>("Date").Equals(obj.GetValue<string>("OldDate"))) return true;
            if (obj.GetValue<double>("InputTax") != obj.GetValue<double>("OldInputTax")) return true;
            // When none of those fields changed, the query yields 1 if no zero-debit line of the
            // existing voucher in T_GD_Dly uses the account set for this add/minus method.
            var CheckWirte1 =
                "if not exists(Select 1 From T_GD_FixBasic a Inner Join T_GD_Dly b On a.AtypeId = b.AtypeId and " +
                "b.DebitTotal = 0 and b.Vchcode = @Vchcode Where OrderNo = @OrderNo)\r\n";
            CheckWirte1 = CheckWirte1 + "                                Select 1 \r\n                            " +
                          "Else \r\n                                Select 0";

            // These parameters go onto the caller's helper, so the query runs inside
            // AddFixOrUpdate's transaction.
            dbHelper.AddParameter("@Vchcode", obj.GetValue<int>("lVoucherID"));
            dbHelper.AddParameter("@OrderNo", obj.GetValue<int>("lAddminusID"));
            // True means the voucher should be rewritten; false leaves the existing voucher as it
            // is.
            if (dbHelper.ExecuteIntSQL(CheckWirte1) == 1) return true;
            return false;
        }

        /// <summary>
        /// 将查询语句包装为存在判断
        /// </summary>
        /// <param name="SQL">SQL词法</param>
        /// <returns>SQL字符串</returns>
        private string CheckExists(string SQL) {
            // Wraps any query so that it returns a single 0 or 1, which ExecuteIntSQL can read no
            // matter how many rows the inner query matches.
            return "IF EXISTS( " + SQL + " ) SELECT 1 ELSE SELECT 0";
        }

        [NeedSyncProxy]
        [WebMethod]
        public IHashObject GetDefaultDepartMent(string etypeId) {
            // Finds the default department for an employee, limited to departments the current
            // user has rights to.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper()) {
                IHashObject hashObject = new HashObject();

                dbHelper.AddParameter("@EtypeId", etypeId);
                dbHelper.AddParameter("@UserId", CurrentUser.GetCurrentUserId());
                // The employee's DepartMent value is matched to Department.TypeId, with a NULL
                // value treated as an empty string; the EXISTS clause keeps the result to
                // departments listed by GetUserDrights for this user.
                string sql = @"Select d.rec, d.typeId, d.userCode, d.FullName 
                                from DepartMent d inner join Employee e On d.TypeId = IsNull(e.DepartMent, '')
                                Where e.TypeId = @EtypeId and
                                    exists(Select 1 From GetUserDrights(@UserId) Where DtypeId = d.TypeId)";
                // Only the first matching row is used.
                DataRow dataRow = CommonFunc.ExecuteFirstRowSQL(dbHelper, sql);
                if (dataRow != null) {
                    hashObject["drec"] = dataRow["rec"].ToString();
                    hashObject["dtypeid"] = dataRow["typeid"].ToString();
                    hashObject["dusercode"] = dataRow["usercode"].ToString();
                    hashObject["dfullname"] = dataRow["fullname"].ToString();
                }
                else {
                    // With no permitted department, drec is the integer 0 and the text fields are
                    // empty. When a department is found, drec is set as a string, so callers get
                    // different types for drec in the two cases.
                    hashObject["drec"] = 0;
                    hashObject["dtypeid"] = "";
                    hashObject["dusercode"] = "";
                    hashObject["dfullname"] = "";
                }

                return hashObject;
            }
        }
        #endregion
    }
}
