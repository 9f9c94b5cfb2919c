/*
 * A static data-access layer for the accounting-book reports: each method copies values from an
 * IHashObject of query options and the current user's id into a stored procedure or short SQL
 * statement, and returns the result as a DataTable, an IHashObject of output values, a bool or a
 * string. Some methods open and dispose their own DbHelper. Others (GetBeginningBalance,
 * GetDetailBeginningBalance, P_CW_AccountBook, GetBeginData, GetSonColGridData and one
 * GetSonColAtypes overload) use a helper passed in by the caller, who then owns its lifetime, its
 * transaction and whatever parameters it already holds. P_CW_AccountBook also stages a list of ids
 * in T_CW_AssQueryCond under a fresh GUID before running its procedure, and deletes those rows
 * afterwards. Missing keys fall back to empty strings, false or 0 wherever a default is passed to
 * GetValue.
 */
using System;
using System.Data;
using System.Linq;
using ServerCommonLibrary.Common;
using Galbenia.Web.Script;

namespace IndustryTradeServer.FAManage.DAL.Report
{
    /// <summary>
    /// Holds no fields, so calls share no state except the database and the current-user id that
    /// each call reads.
    /// </summary>
    public static class AssReportDAL
    {
        /// <summary>
        /// 判断当前的核算科目中，是否包含存在往来核算科目
        /// </summary>
        /// <param name="mode">核算科目模式: K-科目余额表,B-明细账, 5-账簿套打</param>
        /// <returns>true-存在往来核算科目 false-不存在往来核算科目</returns>
        public static bool GetHasAtypeAss(char mode)
        {
            // Opens a short-lived helper that is disposed when the using block ends, so the caller
            // only supplies the mode.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The account type is fixed to "A" and every filter below is left empty or 0, so
                // the call depends only on the mode and the operator.
                dbHelper.AddParameter("@prm_AccountType", "A");
                // The mode char is bound unchanged, e.g. 'K', 'B' or '5' as listed in the param
                // doc.
                dbHelper.AddParameter("@prm_Xtype", mode);   //K-科目余额表,B-明细账, 5-账簿套打
                dbHelper.AddParameter("@prm_OperateID", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@prm_SummFlat", "");
                dbHelper.AddParameter("@prm_Atypeid", "");
                dbHelper.AddParameter("@prm_Dtypeid", "");
                dbHelper.AddParameter("@prm_Etypeid", "");
                dbHelper.AddParameter("@prm_Btypeid", "");
                dbHelper.AddParameter("@prm_Mtypeid", "");
                dbHelper.AddParameter("@prm_MtypeidDL", "");
                dbHelper.AddParameter("@prm_STime", "");
                dbHelper.AddParameter("@prm_ETime", "");
                dbHelper.AddParameter("@prm_Account", 0);
                dbHelper.AddParameter("@Prm_AtypeSQL", "");
                // Only a procedure return value of exactly -102 gives false; 0, 1 or any other
                // value gives true.
                return dbHelper.ExecuteReturnValueProcedure("P_CW_AccountBook") != -102;
            }
        }
        /// <summary>
        /// 查询科目期初余额
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="queryParams">
        ///     is_AccountType: 科目总账,核算总账,客商总账,核算项目明细,客户三栏账,供应商三栏账  Total, AssTotal, CustomerTotal, AssOccurHz,CustomerHz,SupplierHz
        ///     ac_Xtype:      科目(核算审核记)，核算
        ///     is_AtypeId:    科目类型
        ///     is_Xtypeid:    核算类型
        ///     is_STime:      开始时间
        ///     ii_Account:    是否只包含已记账的凭证
        ///     Leveal:        科目级次
        /// </param>
        /// <returns>期初余额数据</returns>
        public static DataTable GetBeginningBalance(DbHelper dbHelper, IHashObject queryParams)
        {

            // GetValue with a default gives an empty string when the key is absent, so a missing
            // is_AccountType reaches the procedure as "".
            dbHelper.AddParameter("@AccountType", queryParams.GetValue<string>("is_AccountType", string.Empty));
            string accType = queryParams.GetValue<string>("ac_Xtype", string.Empty);
            // The same ac_Xtype value is kept in accType because the IsCheckBase flag below is
            // derived from it.
            dbHelper.AddParameter("@XType", accType);
            dbHelper.AddParameter("@ATypeId", queryParams.GetValue<string>("is_AtypeId", string.Empty));
            dbHelper.AddParameter("@XTypeId", queryParams.GetValue<string>("is_Xtypeid", string.Empty));
            DateTime beginTime = queryParams.GetValue<DateTime>("is_STime");
            // The procedure receives the day before the report start as its end date, so the
            // opening balance covers everything before the period. A start on the first of a month
            // yields the month's previous last day, formatted yyyy-MM-dd.
            dbHelper.AddParameter("@EndDate", beginTime.AddDays(-1).ToString("yyyy-MM-dd"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@IsAccount", queryParams.GetValue<bool>("ii_Account", false));
            // The comparison is exact and case-sensitive: "S" or "C" gives true, while "s", "K",
            // or an empty string from a missing key gives false.
            bool checkBase = accType == "S" || accType == "C";
            dbHelper.AddParameter("@IsCheckBase", checkBase);
            // A missing level reaches the procedure as 0.
            dbHelper.AddParameter("@Leveal", queryParams.GetValue<int>("Leveal", 0));
            // The same procedure serves GetDetailBeginningBalance; the two methods differ only in
            // where @AccountType comes from.
            return dbHelper.ExecuteProcedure("P_CW_GetBeginningBalance");
        }

        /// <summary>
        /// 查询核算项目明细的期初余额
        /// </summary>
        /// <param name="AAccountType">总账类型, 核算总账:AssTotal,核算项目明细:AssOccurHz </param>
        /// <returns>期初余额数据</returns>
        public static DataTable GetDetailBeginningBalance(DbHelper dbHelper,string AAccountType,IHashObject queryParams)
        {

            // Unlike GetBeginningBalance, the account type is the AAccountType argument (e.g.
            // AssTotal or AssOccurHz), and is_AccountType in queryParams is ignored.
            dbHelper.AddParameter("@AccountType", AAccountType);
            string accType = queryParams.GetValue<string>("ac_Xtype", string.Empty);
            dbHelper.AddParameter("@XType", accType);
            dbHelper.AddParameter("@ATypeId", queryParams.GetValue<string>("is_AtypeId", string.Empty));
            dbHelper.AddParameter("@XTypeId", queryParams.GetValue<string>("is_Xtypeid", string.Empty));
            DateTime beginTime = queryParams.GetValue<DateTime>("is_STime");
            // The end date is again the start date minus one day, so detail and summary opening
            // balances are cut at the same point.
            dbHelper.AddParameter("@EndDate", beginTime.AddDays(-1).ToString("yyyy-MM-dd"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@IsAccount", queryParams.GetValue<bool>("ii_Account", false));
            // The IsCheckBase rule is the same as in GetBeginningBalance: true only for "S" or
            // "C".
            bool checkBase = accType == "S" || accType == "C";
            dbHelper.AddParameter("@IsCheckBase", checkBase);
            dbHelper.AddParameter("@Leveal", queryParams.GetValue<int>("Leveal", 0));
            return dbHelper.ExecuteProcedure("P_CW_GetBeginningBalance");
        }

        /// <summary>
        /// 执行账簿类查询公共存储过程
        /// 这个存储过程非常庞大,执行出来的是几段select返回值合集
        ///     有一段是客户供应商Opeing属性的, 有一段没有
        ///     有多段为不包含核算Opeing属性的, 有多个段包含核算Opeing属性的
        /// 注: 这个存储过程实在过于特殊, 不适合用ibs框架的ADO进行拖拽通化,将其当成一个方法调用,传递参数以appframe的hashObject为主
        /// </summary>
        /// <param name="dbHelper"></param>
        /// <param name="queryParams"></param>
        /// <returns></returns>
        public static DataTable P_CW_AccountBook(DbHelper dbHelper, IHashObject queryParams, string defaultAccType = "")
        {
            // A non-empty defaultAccType overrides is_AccountType; passing "" or leaving the
            // default makes the method read the account type from queryParams.
            string accType = string.IsNullOrEmpty(defaultAccType) ? queryParams.GetValue<string>("is_AccountType") : defaultAccType;
            //需要传入存储过程的核算类型，默认一样
            string atypes = queryParams.GetValue<string>("is_Xtypeid","");
            // By default the raw is_Xtypeid string (possibly "ALL" or empty) is passed through
            // unchanged as the procedure's AtypeSQL argument.
            string atypeSql = atypes;
            // The checks use ToUpper, so "kx", "Kxm" and "all" match as well. For accType "KX"
            // with is_Xtypeid "1001,1002", the list is staged in the table; for "KX" with "ALL",
            // or for any other account type, it is passed through as text.
            if ((accType.ToUpper() == "KX"
                        || accType.ToUpper() == "KXM") &&
                atypes.ToUpper() != "ALL")
            {
                //若过来是全部核算类型的话, 则不做处理;否则 将多个核算类型拆分出来,然后依次插入指到中间表T_CW_AssQueryCond
                string[] atypesAry = atypes.Split(new char[] { ',' });
                // A new GUID per call keys this call's rows, so concurrent queries writing to the
                // same table do not read each other's ids. The procedure then receives the GUID
                // string in place of the id list.
                atypeSql = Guid.NewGuid().ToString();
                foreach (string type in atypesAry)
                {
                    //插入语句
                    string sql = "Insert into T_CW_AssQueryCond (QGUID, QValue) Values(@Guid, @Value)";
                    // Clearing before each insert means every statement carries exactly @Guid and
                    // @Value, with no duplicates from the previous iteration or from parameters
                    // the caller left on the shared helper.
                    dbHelper.Command.Parameters.Clear();
                    dbHelper.AddParameter("@Guid", atypeSql);
                    dbHelper.AddParameter("@Value", type);
                    // Each element becomes its own row, so "1001,1002" inserts two rows that share
                    // the GUID, and duplicate ids in the input produce duplicate rows.
                    dbHelper.ExecuteNonQuerySQL(sql);
                }
            }
            // The try begins only after the inserts, so the cleanup in finally applies once every
            // insert has run.
            try
            {
                // These parameters are added to the collection as left by the last insert; when no
                // staging happened, they are added to whatever the caller's helper already holds.
                dbHelper.AddParameter("@prm_AccountType", accType);
                dbHelper.AddParameter("@prm_Xtype", queryParams.GetValue<string>("ac_Xtype",""));
                dbHelper.AddParameter("@prm_OperateID", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@prm_SummFlat", queryParams.GetValue<string>("is_SummFlat",""));
                dbHelper.AddParameter("@prm_Atypeid", queryParams.GetValue<string>("is_AtypeId",""));
                dbHelper.AddParameter("@prm_Dtypeid", queryParams.GetValue<string>("is_DtypeId",""));
                dbHelper.AddParameter("@prm_Etypeid", queryParams.GetValue<string>("is_EtypeId","")); 
                dbHelper.AddParameter("@prm_Btypeid", queryParams.GetValue<string>("is_BtypeId","")); 
                dbHelper.AddParameter("@prm_Mtypeid", queryParams.GetValue<string>("is_MtypeId","")); 
                dbHelper.AddParameter("@prm_MtypeidDL", queryParams.GetValue<string>("is_MtypeidDL","")); 
                // Start and end times are read as strings with no default here, unlike the typeid
                // filters, which fall back to "".
                dbHelper.AddParameter("@prm_STime", queryParams.GetValue<string>("is_STime"));
                dbHelper.AddParameter("@prm_ETime", queryParams.GetValue<string>("is_ETime"));
                // ii_Account is read as an int in this method, while GetBeginningBalance reads the
                // same key as a bool.
                dbHelper.AddParameter("@prm_Account", queryParams.GetValue<int>("ii_Account")); 
                // This holds either the staging GUID or the untouched is_Xtypeid text, depending
                // on the branch above.
                dbHelper.AddParameter("@Prm_AtypeSQL", atypeSql);
                return dbHelper.ExecuteProcedure("P_CW_AccountBook");
            }
            finally//检查如果为科目专项或核算项目明细，就需要将生成的专项查询条件记录的中间表相关记录删除
            {
                // The condition repeats the staging test exactly, so a delete runs only when rows
                // were inserted, and it runs whether the procedure returns or throws.
                if ((accType.ToUpper() == "KX" || accType.ToUpper() == "KXM") && atypes.ToUpper() != "ALL")
                {
                    string sql = "Delete from T_CW_AssQueryCond where QGUID = @Guid";
                    // Clears the procedure's parameters so the delete statement binds only @Guid.
                    dbHelper.Command.Parameters.Clear();
                    dbHelper.AddParameter("@Guid", atypeSql);
                    // Removes every row for this call's GUID, leaving rows staged under other
                    // GUIDs untouched.
                    dbHelper.ExecuteNonQuerySQL(sql);
                }
            }
        }

        /// <summary>
        /// 根据核算类型Id获取其对应的计量单位ID
        /// </summary>
        /// <param name="atypeId">核算类型</param>
        /// <returns>计量单位</returns>
        public static string GetMtypeID(string atypeId)
        {
            // Each lookup opens and disposes its own helper, so it cannot join a caller's
            // transaction.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = "SELECT CheckMtypeID FROM atypecw WHERE typeid = @TypeId";
                dbHelper.AddParameter("@TypeId", atypeId);
                // Returns the scalar result of the query, the CheckMtypeID of the first matching
                // atypecw row, converted to text.
                return dbHelper.ExecuteScalerSQL(sql).ToString();
            }
        }

        /// <summary>
        /// 根据核算类型Id获取其对应的余额方向
        /// </summary>
        /// <param name="atypeId">核算类型</param>
        /// <returns>余额方向</returns>
        public static string GetDirection(string atypeId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql = "SELECT Direction FROM dbo.atypecw WHERE typeid = @TypeId";
                dbHelper.AddParameter("@TypeId", atypeId);
                // Same pattern as GetMtypeID, reading the Direction column of the matching atypecw
                // row as text.
                return dbHelper.ExecuteScalerSQL(sql).ToString();
            }
        }

        /// <summary>
        /// 调用存储过程(P_CW_GetCurrDateOccur)来得到当前一天的发生数量和金额
        /// </summary>
        /// <param name="sDate">当前日期</param>
        /// <param name="param">存储过程需要的参数</param>
        /// <returns></returns>
        public static IHashObject P_CW_GetCurrDateOccur(string sDate, IHashObject param)
        {
            // A fresh helper per call; the caller passes the date separately from the other
            // options, so it can be re-run for successive days with the same param object.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                //输入参数
                dbHelper.AddParameter("@is_Mode", param.GetValue<string>("bookname", ""));
                // prm_select and prm_atypeid are read without defaults, unlike bookname and the
                // optional type ids that follow.
                dbHelper.AddParameter("@prm_select", param.GetValue<string>("prm_select"));
                dbHelper.AddParameter("@AtypeId", param.GetValue<string>("prm_atypeid"));
                // The ContainsKey check sends "" when the key is absent, so the btype, etype,
                // dtype and mtype filters are each optional.
                dbHelper.AddParameter("@BtypeId", param.ContainsKey("prm_btypeid") ? param.GetValue<string>("prm_btypeid") : "");
                dbHelper.AddParameter("@EtypeId", param.ContainsKey("prm_etypeid") ? param.GetValue<string>("prm_etypeid") : "");
                dbHelper.AddParameter("@DtypeId", param.ContainsKey("prm_dtypeid") ? param.GetValue<string>("prm_dtypeid") : "");
                dbHelper.AddParameter("@MtypeId", param.ContainsKey("prm_mtypeid") ? param.GetValue<string>("prm_mtypeid") : "");
                dbHelper.AddParameter("@Date", sDate);
                dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                // IsCheckBase is always 0 here, unlike the S/C rule used for beginning balances.
                dbHelper.AddParameter("@IsCheckBase", 0);  //输入参数

                //输入输出参数
                dbHelper.AddInputOutputParameter("@DebitQty", param.GetValue<double>("ljdebitqty", 0));
                dbHelper.AddInputOutputParameter("@DebitTotal", param.GetValue<double>("ljdebit", 0));
                dbHelper.AddInputOutputParameter("@LendQty", param.GetValue<double>("ljlendqty", 0));
                dbHelper.AddInputOutputParameter("@LendTotal", param.GetValue<double>("ljlend", 0));
                dbHelper.AddInputOutputParameter("@WDebitTotal", param.GetValue<double>("wljdebit", 0));
                dbHelper.AddInputOutputParameter("@WLendTotal", param.GetValue<double>("wljlend", 0));
                IHashObject outputParam = new HashObject(); //用于接收存储过程返回的输出参数(声明此对象是因为下一次调用此过程时会将其清空)
                // The procedure's output values are collected into outputParam, which is returned;
                // its return value is not used by this method.
                dbHelper.ExecuteOutputParameterProcedureAndReturnValue("P_CW_GetCurrDateOccur", out outputParam);
                return outputParam;
            }
        }

        /// <summary>
        /// 获取科目总账,明细账查询时的期初数据
        /// 注:只查询科目,下级科目等等往来核算项目不进行统计,如需统计还需要写方法,该方法仅用于账簿报表中的总账明细账与科目余额表
        /// </summary>
        /// <param name="dbHelper">数据库操作对象</param>
        /// <param name="queryParams">
        ///     prm_atypeid:   科目ID
        ///     prm_enddate:   截至日期
        /// </param>
        /// <returns>获取到的期初数据,以HashObject集合的形式返回, 发生额参数名为qicqty,期初原币参数名为qicyue,借方原币参数名为ljdebitqty,
        /// 借方原币发生额参数名为ljdebit,贷方原币参数名为ljlendqty, 贷方原币发生额参数名为ljlend,期初本位币参数名为wqicyue,
        /// 本位币借方金额参数名为wljdebit,本位币贷方金额参数名为wljlend</returns>
        public static IHashObject GetBeginData(DbHelper dbHelper, IHashObject queryParams)
        {
            // Runs on the caller's helper, so the nine output parameters added below stay on that
            // helper after the call until the caller clears or disposes it.
            dbHelper.AddParameter("@is_Mode", queryParams.GetValue<string>("bookname", ""));
            dbHelper.AddParameter("@prm_select", queryParams.GetValue<string>("prm_select", ""));
            dbHelper.AddParameter("@prm_atypeid", queryParams.GetValue<string>("prm_atypeid", ""));
            dbHelper.AddParameter("@prm_btypeid", queryParams.GetValue<string>("prm_btypeid", ""));
            dbHelper.AddParameter("@prm_etypeid", queryParams.GetValue<string>("prm_etypeid", ""));
            dbHelper.AddParameter("@prm_dtypeid", queryParams.GetValue<string>("prm_dtypeid", ""));
            dbHelper.AddParameter("@prm_mtypeid", queryParams.GetValue<string>("prm_mtypeid", ""));
            // prm_enddate is read with no default, while every type filter above falls back to "".
            dbHelper.AddParameter("@prm_enddate", queryParams.GetValue<string>("prm_enddate"));
            dbHelper.AddParameter("@OperatorID", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@IsCheckBase", 0);
            // Each output parameter is declared with an initial 0.0 so its type is double; the
            // procedure's values replace these.
            dbHelper.AddOutputParameter("@prm_qicqty", 0.0);
            dbHelper.AddOutputParameter("@prm_qicyue", 0.0);
            dbHelper.AddOutputParameter("@prm_ljdebitqty", 0.0);
            dbHelper.AddOutputParameter("@prm_ljdebit", 0.0);
            dbHelper.AddOutputParameter("@prm_ljlendqty", 0.0);
            dbHelper.AddOutputParameter("@prm_ljlend", 0.0);
            dbHelper.AddOutputParameter("@prm_wqicyue", 0.0);
            dbHelper.AddOutputParameter("@prm_wljdebit", 0.0);
            dbHelper.AddOutputParameter("@prm_wljlend", 0.0);
            // Runs the procedure as a non-query, so any result set is discarded and only the
            // output parameters are kept.
            dbHelper.ExecuteNonQueryProcedure("P_CW_GetCurrentTotal");
            // Returns the helper's output-parameter collection itself.
            return dbHelper.OutputParameters;
        }

        /// <summary>
        /// 获取栏目设置的树形数据
        /// </summary>
        /// <returns>栏目设置的树形数据</returns>
        public static DataTable GetSonColAtypeTreeData()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Mode "R" reads; DeleteSonColAtype calls the same procedure with mode "D", so the
                // mode alone chooses between reading and deleting.
                dbHelper.AddParameter("@cMode", "R");
                dbHelper.AddParameter("@OperateID", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@IsCheckBase", 0);
                dbHelper.AddParameter("@IsCheckAType", 0);
                // This call reads ASONCOLNDX, while GetSonColAtypes reads ASONCOL through the same
                // procedure.
                dbHelper.AddParameter("@DbName", "ASONCOLNDX");
                dbHelper.AddParameter("@STime", "");
                dbHelper.AddParameter("@ETime", "");
                dbHelper.AddParameter("@lCheck", 0);
                dbHelper.AddParameter("@Atypeid", "");
                dbHelper.AddParameter("@Dtypeid", "");
                dbHelper.AddParameter("@Btypeid", "");
                dbHelper.AddParameter("@Etypeid", "");
                dbHelper.AddParameter("@Mtypeid", "");
                dbHelper.AddParameter("@Fullname", "");
                // Both order values are 0 here, where the delete and GetSonColAtypes pass the
                // caller's ord.
                dbHelper.AddParameter("@lOrderIdNdx", 0);
                dbHelper.AddParameter("@lOrderId", 0);
                dbHelper.AddParameter("@DidTimes", 0);
                dbHelper.AddParameter("@prm_SummFlat", "");
                // Every other filter is empty, so the result depends only on the operator and the
                // store name.
                return dbHelper.ExecuteProcedure("P_CW_GetSonColAtype");
            }
        }

        /// <summary>
        /// 删除当前员工的栏目结构
        /// </summary>
        /// <param name="ord">栏目排序</param>
        public static void DeleteSonColAtype(int ord)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Mode "D" against ASONCOLNDX removes the column setup of the current operator at
                // the given order.
                dbHelper.AddParameter("@cMode", "D");
                dbHelper.AddParameter("@OperateID", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@IsCheckBase", 0);
                dbHelper.AddParameter("@IsCheckAType", 0);
                dbHelper.AddParameter("@DbName", "ASONCOLNDX");
                dbHelper.AddParameter("@STime", "");
                dbHelper.AddParameter("@ETime", "");
                dbHelper.AddParameter("@lCheck", 0);
                dbHelper.AddParameter("@Atypeid", "");
                dbHelper.AddParameter("@Dtypeid", "");
                dbHelper.AddParameter("@Btypeid", "");
                dbHelper.AddParameter("@Etypeid", "");
                dbHelper.AddParameter("@Mtypeid", "");
                dbHelper.AddParameter("@Fullname", "");
                // The same ord fills both @lOrderIdNdx and @lOrderId.
                dbHelper.AddParameter("@lOrderIdNdx", ord);
                dbHelper.AddParameter("@lOrderId", ord);
                dbHelper.AddParameter("@DidTimes", 0);
                dbHelper.AddParameter("@prm_SummFlat", "");
                // Runs as a non-query, so nothing is returned to the caller.
                dbHelper.ExecuteNonQueryProcedure("P_CW_GetSonColAtype");
            }
        }

        /// <summary>
        /// 查询所需要设置的栏目结构
        /// </summary>
        /// <param name="ord">栏目排序</param>
        /// <returns>栏目结构</returns>
        public static DataTable GetSonColAtypes(int ord)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The helper is disposed when this block ends, after the DataTable has been
                // returned by the overload below.
                return GetSonColAtypes(dbHelper, ord);
            }
        }

        /// <summary>
        /// 查询所需要设置的栏目结构
        /// </summary>
        /// <param name="dbHelper">数据库操作对象</param>
        /// <param name="ord">栏目排序</param>
        /// <returns>栏目结构</returns>
        public static DataTable GetSonColAtypes(DbHelper dbHelper, int ord)
        {
            // Same read call as GetSonColAtypeTreeData but with store ASONCOL and the caller's
            // ord, on a helper the caller owns.
            dbHelper.AddParameter("@cMode", "R");
            dbHelper.AddParameter("@OperateID", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@IsCheckBase", 0);
            dbHelper.AddParameter("@IsCheckAType", 0);
            dbHelper.AddParameter("@DbName", "ASONCOL");
            dbHelper.AddParameter("@STime", "");
            dbHelper.AddParameter("@ETime", "");
            dbHelper.AddParameter("@lCheck", 0);
            dbHelper.AddParameter("@Atypeid", "");
            dbHelper.AddParameter("@Dtypeid", "");
            dbHelper.AddParameter("@Btypeid", "");
            dbHelper.AddParameter("@Etypeid", "");
            dbHelper.AddParameter("@Mtypeid", "");
            dbHelper.AddParameter("@Fullname", "");
            // ord is sent as both order parameters, matching the delete above.
            dbHelper.AddParameter("@lOrderIdNdx", ord);
            dbHelper.AddParameter("@lOrderId", ord);
            dbHelper.AddParameter("@DidTimes", 0);
            dbHelper.AddParameter("@prm_SummFlat", "");
            return dbHelper.ExecuteProcedure("P_CW_GetSonColAtype");
        }

        /// <summary>
        /// 调用一个存储过程返回数据给工资表设置栏目结构grid作为数据显示
        /// </summary>
        /// <param name="dbHelper">数据库访问对象</param>
        /// <param name="queryParams">
        ///     bookname:   账簿名称
        ///     is_STime:      开始时间
        ///     is_ETime:      截至时间
        ///     ii_Account:    是否只包含已记账的凭证
        ///     is_AtypeId:    科目Id
        ///     is_DtypeId:    部门Id
        ///     is_BtypeId:    供应商Id
        ///     is_EtypeId:    核算项目员工Id
        ///     is_MtypeId:    计量单位Id
        ///     ii_Orderidndx: 栏目排序
        ///     is_SummFlat:   汇总平
        /// </param>
        /// <returns>栏目结构</returns>
        public static DataTable GetSonColGridData(DbHelper dbHelper, IHashObject queryParams)
        {
            // Unlike the P_CW_GetSonColAtype calls, this procedure takes no mode or store name; it
            // reads the book and date range from queryParams.
            dbHelper.AddParameter("@OperateID", CurrentUser.GetCurrentUserId());
            // bookname, is_STime and is_ETime have no default, while the typeid filters fall back
            // to "".
            dbHelper.AddParameter("@BookName", queryParams.GetValue<string>("bookname"));
            dbHelper.AddParameter("@STime", queryParams.GetValue<string>("is_STime"));
            dbHelper.AddParameter("@ETime", queryParams.GetValue<string>("is_ETime"));
            // ii_Account is read as an int and bound to @lCheck.
            dbHelper.AddParameter("@lCheck", queryParams.GetValue<int>("ii_Account"));
            dbHelper.AddParameter("@Atypeid", queryParams.GetValue<string>("is_AtypeId",""));
            dbHelper.AddParameter("@Dtypeid", queryParams.GetValue<string>("is_DtypeId",""));
            dbHelper.AddParameter("@Btypeid", queryParams.GetValue<string>("is_BtypeId",""));
            dbHelper.AddParameter("@Etypeid", queryParams.GetValue<string>("is_EtypeId",""));
            dbHelper.AddParameter("@Mtypeid", queryParams.GetValue<string>("is_MtypeId",""));
            // A missing ii_Orderidndx sends order 0.
            dbHelper.AddParameter("@lOrderIdNdx", queryParams.GetValue<int>("ii_Orderidndx",0));
            // DidTimes is always 0 here, as in the other P_CW_GetSonColAtype calls.
            dbHelper.AddParameter("@DidTimes", 0);
            dbHelper.AddParameter("@prm_SummFlat", queryParams.GetValue<string>("is_SummFlat",""));
            return dbHelper.ExecuteProcedure("P_CW_GetSonColAtypeData");
        }

        /// <summary>
        /// 当前用户是否含有指定客户供应商权限
        /// </summary>
        /// <param name="typeId">客户供应商科目Id</param>
        /// <returns>是否具有相应权限</returns>
        public static bool HasVendorOrCustomerRights(string typeId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The if exists form always yields a single 1 or 0, so ExecuteIntSQL gets one
                // value even when the rights function returns no rows.
                string sql = @"if exists(SELECT 1 FROM dbo.GetUserBrights(@OperatorId) AS t WHERE t.BTypeID LIKE @BtypeId) 
                                Select 1 else Select 0 ";
                dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                // The appended % makes LIKE a prefix match: typeId "0001" also matches rights on
                // "000101". An empty typeId becomes "%" and matches any rights row, and a % or _
                // inside typeId acts as a wildcard.
                dbHelper.AddParameter("@BtypeId", typeId + "%");
                // Only a result of 1 counts as having the right.
                return dbHelper.ExecuteIntSQL(sql) == 1;
            }
        }

        /// <summary>
        /// 当前用户是否含有指定部门权限
        /// </summary>
        /// <param name="typeId">部门Id</param>
        /// <returns>是否具有相应权限</returns>
        public static bool HasDepartmentRights(string typeId)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Same pattern as HasVendorOrCustomerRights, but checks the department rights
                // function and its DTypeID column.
                string sql = @"if exists(SELECT 1 FROM dbo.GetUserDrights(@OperatorId) AS t WHERE t.DTypeID LIKE @DtypeId) 
                                Select 1 else Select 0 ";
                dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                // Prefix match again: a department typeId also grants its sub-department ids that
                // start with it.
                dbHelper.AddParameter("@DtypeId", typeId + "%");
                return dbHelper.ExecuteIntSQL(sql) == 1;
            }
        }

        /// <summary>
        /// 获取科目方向大于0的科目
        /// </summary>
        /// <returns>科目方向大于0的科目</returns>
        public static DataTable GetAtypeDirection()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                //科目类，direction 用于控制科目余额表是否出现一些不需要的科目。direction = 0的科目不需要出现在科目余额
                //表，  而且可以合并另外3个科目Id相同的科目。
                return dbHelper.ExecuteSQL("select typeid,direction from atypeCw where direction <> '0'");
            }
        }

        /// <summary>
        /// 检验科目是否正确
        /// </summary>
        /// <param name="xml">xml</param>
        public static DataTable GetNotHaveRightsData(string xml)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The xml string is passed as-is; this method neither builds nor checks it.
                dbHelper.AddParameter("@xml", xml);
                dbHelper.AddParameter("@szOperator", CurrentUser.GetCurrentUserId());
                // Returns whatever rows the batch rights procedure produces for this operator and
                // xml.
                return dbHelper.ExecuteProcedure("P_CW_BatchBRights");
            }
        }

        /// <summary>
        /// 检验核算项目是否正确
        /// </summary>
        /// <param name="xml">xml</param>
        public static DataTable GetDepartmentNoRightsData(string xml)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@xml", xml);
                dbHelper.AddParameter("@szOperator", CurrentUser.GetCurrentUserId());
                // Same shape as GetNotHaveRightsData, but calls the department rights procedure.
                return dbHelper.ExecuteProcedure("P_CW_BatchDeptRights");
            }
        }

        /// <summary>
        /// 供应商科目汇总表数据接口(供应商 核算类型)
        /// </summary>
        /// <param name="queryParams">
        ///  is_STime
        ///  is_ETime
        ///  is_XtypeId - 供应商ID,格式是逗号分隔的字符串,ALL是全部客商
        ///  ii_Account - 只查看已记账的凭证
        ///  isFilterZero - 过滤掉全部为0的供应商行
        ///  ForeignId - 过滤外币类别，0--人民币，-1--全部外币，1--港币，……
        ///  GridType - 单位类型编号还是名称，"Text"为名称，"ID"为编码
        /// </param>
        /// <returns></returns>
        public static DataTable ReportSupplierAtypeAccount(IHashObject queryParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Dates are passed as strings, with "" when absent, so their format must already
                // suit the procedure.
                dbHelper.AddParameter("@BeginDate", queryParams.GetValue<string>("is_STime", ""));
                dbHelper.AddParameter("@EndDate", queryParams.GetValue<string>("is_ETime", ""));
                // is_Xtypeid is passed as a single string; a comma list or "ALL" is not split
                // here, unlike in P_CW_AccountBook.
                dbHelper.AddParameter("@BtypeId", queryParams.GetValue<string>("is_Xtypeid", ""));
                // The ii_Account flag is bound to the parameter named @UnAccounted, defaulting to
                // false.
                dbHelper.AddParameter("@UnAccounted", queryParams.GetValue<bool>("ii_Account", false));
                dbHelper.AddParameter("@FilterZero", queryParams.GetValue<bool>("isFilterZero", false));
                // A missing ForeignId sends 0.
                dbHelper.AddParameter("@ForeignId", queryParams.GetValue<int>("ForeignId", 0));
                dbHelper.AddParameter("@GridType", queryParams.GetValue<string>("GridType", ""));
                dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteProcedure("P_CW_ReportSupplierAtypeList");
            }
        }

        /// <summary>
        /// 供应商科目汇总表(核算类型字段)明细
        /// 注: 当[汇总方式为空]时为数据为供应商月度汇总，会生产起初额、月度合计(按月自动合计)、合计，
        ///     当[汇总方式为月统计时]为对应的供应商的凭证明细数据，会包含大额会计分录条
        /// </summary>
        /// <param name="queryParams">
        ///  is_STime - 开始日期
        ///  is_ETime - 结束日期
        ///  is_XtypeId - 供应商ID
        ///  ii_Account - 已记账
        ///  isFilterZero - 过滤起始余额、期末余额全为0的科目
        ///  ForeignId - 过滤外币，-1 全部，0人民币，其它币种
        ///  GridType - 返回核算项目编码还是名称，Text、ID
        ///     注: 此条属性用文本具体样式如ndxCol += "('" + GridType + "' =  'ID', TypeId, NULL) As TypeId" + ",";
        ///  is_SummFlat - 汇总方式
        /// </param>
        public static DataTable ReportSupplierAtypeAccountDetail(IHashObject queryParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Same inputs as ReportSupplierAtypeAccount, plus the summary type below, which
                // the detail procedure uses.
                dbHelper.AddParameter("@BeginDate", queryParams.GetValue<string>("is_STime", ""));
                dbHelper.AddParameter("@EndDate", queryParams.GetValue<string>("is_ETime", ""));
                dbHelper.AddParameter("@BtypeId", queryParams.GetValue<string>("is_Xtypeid", ""));
                dbHelper.AddParameter("@UnAccounted", queryParams.GetValue<bool>("ii_Account", false));
                dbHelper.AddParameter("@FilterZero", queryParams.GetValue<bool>("isFilterZero", false));
                dbHelper.AddParameter("@ForeignId", queryParams.GetValue<int>("ForeignId", 0));
                dbHelper.AddParameter("@GridType", queryParams.GetValue<string>("GridType", ""));
                // is_SummFlat is sent as @SummaryType; an empty value is the default when the key
                // is absent.
                dbHelper.AddParameter("@SummaryType", queryParams.GetValue<string>("is_SummFlat", ""));
                dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteProcedure("P_CW_ReportSupplierAtypeDetail");
            }
        }

        /// <summary>
        /// 科目供应商汇总表(供应商核算类型字段)数据
        /// </summary>
        /// <param name="queryParams">
        ///  is_STime - 开始日期
        ///  is_ETime - 结束日期
        ///  is_AtypeId - 科目ID
        ///  is_XtypeId - 供应商ID,格式是逗号分隔的字符串,ALL是全部客商
        ///  ii_Account - 只查看已记账的凭证
        ///  isFilterZero - 过滤全部为0的供应商列
        ///  ForeignId - 过滤外币类别，0--人民币，-1--全部外币，1--港币，……
        ///  GridType - 单位类型编号还是名称，"Text"为名称，"ID"为编码
        /// </param>
        public static DataTable ReportAtypeSupplierAccount(IHashObject queryParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@BeginDate", queryParams.GetValue<string>("is_STime", ""));
                dbHelper.AddParameter("@EndDate", queryParams.GetValue<string>("is_ETime", ""));
                // The subject id is added here; the supplier list goes to @BtypeIds (plural),
                // unlike @BtypeId in the supplier-first reports.
                dbHelper.AddParameter("@AtypeId", queryParams.GetValue<string>("is_AtypeId", ""));
                dbHelper.AddParameter("@BtypeIds", queryParams.GetValue<string>("is_Xtypeid", ""));
                dbHelper.AddParameter("@UnAccounted", queryParams.GetValue<bool>("ii_Account", false));
                dbHelper.AddParameter("@FilterZero", queryParams.GetValue<bool>("isFilterZero", false));
                dbHelper.AddParameter("@ForeignId", queryParams.GetValue<int>("ForeignId", 0));
                dbHelper.AddParameter("@GridType", queryParams.GetValue<string>("GridType", ""));
                dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteProcedure("P_CW_ReportAtypeSupplierList");
            }
        }

        /// <summary>
        /// 科目供应商汇总表(供应商核算类型字段)明细, 当[列科目]行的数据合计=[供应商科目汇总表]对应单元格的数据合计.
        /// </summary>
        /// <param name="queryParams">
        ///  is_STime - 开始日期
        ///  is_ETime - 结束日期
        ///  is_AtypeId - 科目ID
        ///  is_XtypeId - 供应商ID 
        ///  ii_Account - 已记账
        ///  isFilterZero - 过滤起始余额、期末余额全为0的供应商列
        ///  ForeignId - 过滤外币，-1 全部，0人民币，其它币种
        ///  GridType - 返回核算项目编码还是名称，Text、ID
        ///  is_SummFlat - 汇总方式
        /// </param>
        public static DataTable ReportAtypeSupplierAccountDetail(IHashObject queryParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Same parameters as ReportAtypeSupplierAccount, plus @SummaryType for the detail
                // procedure.
                dbHelper.AddParameter("@BeginDate", queryParams.GetValue<string>("is_STime", ""));
                dbHelper.AddParameter("@EndDate", queryParams.GetValue<string>("is_ETime", ""));
                dbHelper.AddParameter("@AtypeId", queryParams.GetValue<string>("is_AtypeId", ""));
                dbHelper.AddParameter("@BtypeIds", queryParams.GetValue<string>("is_Xtypeid", ""));
                dbHelper.AddParameter("@UnAccounted", queryParams.GetValue<bool>("ii_Account", false));
                dbHelper.AddParameter("@FilterZero", queryParams.GetValue<bool>("isFilterZero", false));
                dbHelper.AddParameter("@ForeignId", queryParams.GetValue<int>("ForeignId", 0));
                dbHelper.AddParameter("@GridType", queryParams.GetValue<string>("GridType", ""));
                dbHelper.AddParameter("@SummaryType", queryParams.GetValue<string>("is_SummFlat", ""));
                dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteProcedure("P_CW_ReportAtypeSupplierDetail");
            }
        }

        /// <summary>
        /// 科目客户汇总表(客户核算类型字段)数据
        /// </summary>
        /// <param name="queryParams">
        ///  is_STime - 开始日期
        ///  is_ETime - 结束日期
        ///  is_Xtypeid - 客户ID, 格式是逗号分隔的字符串,ALL是全部客商
        ///  ii_Account - 只查看已记账的凭证
        ///  isFilterZero - 过滤全部为0的客户行
        ///  ForeignId - 过滤外币类别，0--人民币，-1--全部外币，1--港币，……
        ///  GridType - 单位类型编号还是名称，"Text"为名称，"ID"为编码
        /// </param>
        public static DataTable ReportCustomerAtypeList(IHashObject queryParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@BeginDate", queryParams.GetValue<string>("is_STime", ""));
                dbHelper.AddParameter("@EndDate", queryParams.GetValue<string>("is_ETime", ""));
                // Customer reports bind the id list to @BCtypeId instead of @BtypeId.
                dbHelper.AddParameter("@BCtypeId", queryParams.GetValue<string>("is_Xtypeid", ""));
                dbHelper.AddParameter("@UnAccounted", queryParams.GetValue<bool>("ii_Account", false));
                dbHelper.AddParameter("@FilterZero", queryParams.GetValue<bool>("isFilterZero", false));
                dbHelper.AddParameter("@ForeignId", queryParams.GetValue<int>("ForeignId", 0));
                dbHelper.AddParameter("@GridType", queryParams.GetValue<string>("GridType", ""));
                dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteProcedure("P_CW_CustomerAtypeAccount");
            }
        }

        /// <summary>
        /// 客户科目汇总表(客户核算类型字段)数据
        /// </summary>
        /// <param name="queryParams">
        ///  is_STime - 开始日期
        ///  is_ETime - 结束日期
        ///  is_Xtypeid - 客户ID,格式是逗号分隔的字符串,ALL是全部客商
        ///  ii_Account - 只查看已记账的凭证
        ///  isFilterZero - 过滤全部为0的供应商行
        ///  ForeignId - 过滤外币类别，0--人民币，-1--全部外币，1--港币，……
        ///  GridType - 单位类型编号还是名称，"Text"为名称，"ID"为编码
        ///  is_SummFlat-汇总方式
        /// </param>
        public static DataTable ReportCustomerAtypeDetail(IHashObject queryParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Same as ReportCustomerAtypeList, plus @SummaryType, for the customer detail
                // procedure.
                dbHelper.AddParameter("@BeginDate", queryParams.GetValue<string>("is_STime", ""));
                dbHelper.AddParameter("@EndDate", queryParams.GetValue<string>("is_ETime", ""));
                dbHelper.AddParameter("@BCtypeId", queryParams.GetValue<string>("is_Xtypeid", ""));
                dbHelper.AddParameter("@UnAccounted", queryParams.GetValue<bool>("ii_Account", false));
                dbHelper.AddParameter("@FilterZero", queryParams.GetValue<bool>("isFilterZero", false));
                dbHelper.AddParameter("@ForeignId", queryParams.GetValue<int>("ForeignId", 0));
                dbHelper.AddParameter("@GridType", queryParams.GetValue<string>("GridType", ""));
                dbHelper.AddParameter("@SummaryType", queryParams.GetValue<string>("is_SummFlat", ""));
                dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteProcedure("P_CW_ReportCustomerAtypeDetail");
            }
        }

        /// <summary>
        /// 科目客户汇总表(客户核算类型字段)数据
        /// </summary>
        /// <param name="queryParams">
        ///  is_STime - 开始日期
        ///  is_ETime - 结束日期
        ///  is_AtypeId - 科目ID
        ///  is_Xtypeid - 客户ID, 格式是逗号分隔的字符串,ALL是全部客商
        ///  ii_Account - 只查看已记账的凭证
        ///  isFilterZero - 过滤全部为0的客户列
        ///  ForeignId - 过滤外币类别，0--人民币，-1--全部外币，1--港币，……
        ///  GridType - 单位类型编号还是名称，"Text"为名称，"ID"为编码
        /// </param>
        public static DataTable ReportAtypeCustomerAccount(IHashObject queryParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@BeginDate", queryParams.GetValue<string>("is_STime", ""));
                dbHelper.AddParameter("@EndDate", queryParams.GetValue<string>("is_ETime", ""));
                dbHelper.AddParameter("@AtypeId", queryParams.GetValue<string>("is_AtypeId", ""));
                // The customer id list is bound to @BtypeIds, the same name the subject-supplier
                // reports use.
                dbHelper.AddParameter("@BtypeIds", queryParams.GetValue<string>("is_Xtypeid", ""));
                dbHelper.AddParameter("@UnAccounted", queryParams.GetValue<bool>("ii_Account", false));
                dbHelper.AddParameter("@FilterZero", queryParams.GetValue<bool>("isFilterZero", false));
                dbHelper.AddParameter("@ForeignId", queryParams.GetValue<int>("ForeignId", 0));
                dbHelper.AddParameter("@GridType", queryParams.GetValue<string>("GridType", ""));
                dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteProcedure("P_CW_ReportAtypeCustomerList");
            }
        }

        /// <summary>
        /// 科目客户汇总表(客户核算类型字段)明细, 当[列科目]行的数据合计=[客户科目汇总表]对应单元格的数据合计.
        /// </summary>
        /// <param name="queryParams">
        ///  is_STime - 开始日期
        ///  is_ETime - 结束日期
        ///  is_AtypeId - 科目ID
        ///  is_XtypeId - 供应商ID 
        ///  ii_Account - 已记账
        ///  isFilterZero - 过滤起始余额、期末余额全为0的供应商列
        ///  ForeignId - 过滤外币，-1 全部，0人民币，其它币种
        ///  GridType - 返回核算项目编码还是名称，Text、ID
        ///  is_SummFlat - 汇总方式
        /// </param>
        public static DataTable ReportAtypeCustomerAccountDetail(IHashObject queryParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Same as ReportAtypeCustomerAccount, plus @SummaryType for the detail procedure.
                dbHelper.AddParameter("@BeginDate", queryParams.GetValue<string>("is_STime", ""));
                dbHelper.AddParameter("@EndDate", queryParams.GetValue<string>("is_ETime", ""));
                dbHelper.AddParameter("@AtypeId", queryParams.GetValue<string>("is_AtypeId", ""));
                dbHelper.AddParameter("@BtypeIds", queryParams.GetValue<string>("is_Xtypeid", ""));
                dbHelper.AddParameter("@UnAccounted", queryParams.GetValue<bool>("ii_Account", false));
                dbHelper.AddParameter("@FilterZero", queryParams.GetValue<bool>("isFilterZero", false));
                dbHelper.AddParameter("@ForeignId", queryParams.GetValue<int>("ForeignId", 0));
                dbHelper.AddParameter("@GridType", queryParams.GetValue<string>("GridType", ""));
                dbHelper.AddParameter("@SummaryType", queryParams.GetValue<string>("is_SummFlat", ""));
                dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteProcedure("P_CW_ReportAtypeCustomerDetail");
            }
        }

        #region 供应商三栏账

        /// <summary>
        /// 供应商三栏账汇总账
        /// </summary>
        /// <param name="queryParams">
        ///  is_STime
        ///  is_ETime
        ///  is_Xtypeid - 供应商Id，当从核算过来查询时传入指定供应商,当为客户供应商账是传入全部或为空就行
        ///  is_AtypeId - 科目Id
        ///  ii_Account - 已记账
        ///  ForeignId - 过滤外币，-1 全部，0人民币，其它币种
        ///  GridType - 返回核算项目编码还是名称，Text、ID
        /// </param>
        public static DataTable ReportSupplierThreeColumnAccount(IHashObject queryParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The three-column books bind the party id to @BVtypeId (supplier) or @BCtypeId
                // (customer), and bind ForeignId before UnAccounted.
                dbHelper.AddParameter("@BeginDate", queryParams.GetValue<string>("is_STime", ""));
                dbHelper.AddParameter("@EndDate", queryParams.GetValue<string>("is_ETime", ""));
                // An empty is_Xtypeid is sent as "", which the param doc lists as the value for
                // the all-parties case.
                dbHelper.AddParameter("@BVtypeId", queryParams.GetValue<string>("is_Xtypeid", ""));
                dbHelper.AddParameter("@ATypeId", queryParams.GetValue<string>("is_AtypeId", ""));
                dbHelper.AddParameter("@ForeignId", queryParams.GetValue<int>("ForeignId", 0));
                dbHelper.AddParameter("@UnAccounted", queryParams.GetValue<bool>("ii_Account", false));
                dbHelper.AddParameter("@GridType", queryParams.GetValue<string>("GridType", ""));
                dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteProcedure("P_CW_ReportSupplierThreeColumnAccountList");
            }
        }

        /// <summary>
        /// 供应商三栏账汇总账明细
        /// </summary>
        /// <param name="queryParams">
        ///  is_STime
        ///  is_ETime
        ///  is_Xtypeid - 供应商Id，当从核算过来查询时传入指定供应商,当为客户供应商账是传入全部或为空就行
        ///  is_AtypeId - 科目Id
        ///  ii_Account - 已记账
        ///  ForeignId - 过滤外币，-1 全部，0人民币，其它币种
        ///  GridType - 返回核算项目编码还是名称，Text、ID
        ///  is_SummFlat - 汇总方式
        /// </param>
        public static DataTable ReportSupplierThreeColumnAccountDetail(IHashObject queryParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Same inputs as ReportSupplierThreeColumnAccount, plus @SummaryType for the
                // detail procedure.
                dbHelper.AddParameter("@BeginDate", queryParams.GetValue<string>("is_STime", ""));
                dbHelper.AddParameter("@EndDate", queryParams.GetValue<string>("is_ETime", ""));
                dbHelper.AddParameter("@BVtypeId", queryParams.GetValue<string>("is_Xtypeid", ""));
                dbHelper.AddParameter("@ATypeId", queryParams.GetValue<string>("is_AtypeId", ""));
                dbHelper.AddParameter("@ForeignId", queryParams.GetValue<int>("ForeignId", 0));
                dbHelper.AddParameter("@UnAccounted", queryParams.GetValue<bool>("ii_Account", false));
                dbHelper.AddParameter("@GridType", queryParams.GetValue<string>("GridType", ""));
                dbHelper.AddParameter("@SummaryType", queryParams.GetValue<string>("is_SummFlat", ""));
                dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteProcedure("P_CW_ReportSupplierThreeColumnAccountDetail");
            }
        }
        #endregion 供应商三栏账

        #region 客户三栏账
        /// <summary>
        /// 客户三栏账-汇总账
        /// </summary>
        /// <param name="queryParams">
        ///  is_STime - 开始日期
        ///  is_ETime - 结束日期 
        ///  is_Xtypeid - 客户Id
        ///  is_AtypeId - 科目Id
        ///  ii_Account - 如果为1，则只查提取已记账的凭证
        ///  ForeignId - 外币类别，0--人民币，-1--全部外币，1--港币，……
        ///  GridType - 核算项目表示类型标志，“ID”-编号，“Text”-名称
        /// </param>
        public static DataTable ReportClientThreeColumnAccountList(IHashObject queryParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Mirrors the supplier three-column summary, with the customer id bound to
                // @BCtypeId and its own list procedure.
                dbHelper.AddParameter("@BeginDate", queryParams.GetValue<string>("is_STime", ""));
                dbHelper.AddParameter("@EndDate", queryParams.GetValue<string>("is_ETime", ""));
                dbHelper.AddParameter("@BCtypeId", queryParams.GetValue<string>("is_Xtypeid", ""));
                dbHelper.AddParameter("@ATypeId", queryParams.GetValue<string>("is_AtypeId", ""));
                dbHelper.AddParameter("@ForeignId", queryParams.GetValue<int>("ForeignId", 0));
                dbHelper.AddParameter("@UnAccounted", queryParams.GetValue<bool>("ii_Account", false));
                dbHelper.AddParameter("@GridType", queryParams.GetValue<string>("GridType", ""));
                dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                return dbHelper.ExecuteProcedure("P_CW_ReportClientThreeColumnAccountList");
            }
        }

        /// <summary>
        /// 客户三栏账-汇总账明细
        /// </summary>
        /// <param name="queryParams">
        ///  is_STime - 开始日期
        ///  is_ETime - 结束日期 
        ///  is_Xtypeid - 客户Id
        ///  is_AtypeId - 科目Id
        ///  ii_Account - 如果为1，则只查提取已记账的凭证
        ///  ForeignId - 外币类别，0--人民币，-1--全部外币，1--港币，……
        ///  GridType - 核算项目表示类型标志，“ID”-编号，“Text”-名称
        ///  is_SummFlat-汇总方式
        /// </param>
        public static DataTable ReportClientThreeColumnAccountDetail(IHashObject queryParams)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Same inputs as ReportClientThreeColumnAccountList, plus @SummaryType from
                // is_SummFlat.
                dbHelper.AddParameter("@BeginDate", queryParams.GetValue<string>("is_STime", ""));
                dbHelper.AddParameter("@EndDate", queryParams.GetValue<string>("is_ETime", ""));
                dbHelper.AddParameter("@BCtypeId", queryParams.GetValue<string>("is_Xtypeid", ""));
                dbHelper.AddParameter("@ATypeId", queryParams.GetValue<string>("is_AtypeId", ""));
                dbHelper.AddParameter("@ForeignId", queryParams.GetValue<int>("ForeignId", 0));
                dbHelper.AddParameter("@UnAccounted", queryParams.GetValue<bool>("ii_Account", false));
                dbHelper.AddParameter("@GridType", queryParams.GetValue<string>("GridType", ""));
                dbHelper.AddParameter("@SummaryType", queryParams.GetValue<string>("is_SummFlat", ""));
                dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                // Like every method that opens its own helper, the table is returned and the
                // helper is disposed as the using block exits.
                return dbHelper.ExecuteProcedure("P_CW_ReportClientThreeColumnAccountDetail");
            }
        }
        #endregion 客户三栏账
    }
}
