/*
 * Backs a query-condition dialog: Initialize fills Context with default date ranges worked out
 * from the current accounting periods, and the web methods read and write saved condition groups
 * and turn codes into display names. Every group method takes APlugInLoad, which picks the
 * T_PlugIn_ tables and procedures when true and the T_Gbl_ ones otherwise, so both families must
 * keep the same columns. Saved groups are scoped by module, by the CanSaveQuery flag and by
 * operator, and an EtypeId that is empty or '00000' is shared by all operators. Most name lookups
 * ask BaseLocalData first and query the database only when it gives no name, falling back to the
 * '00000' record. Each call opens and disposes its own DbHelper, except SaveGroupAndDetail, which
 * reuses one helper for two steps.
 */
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace CommonServer.CommonBox
{
    /// <summary>
    /// 查询条件设置
    /// </summary>
    public class QueryConditionBoxService : PageService
    {
        /// <summary>
        /// Works out the dialog's default dates when the page initializes. base.Initialize runs
        /// first, then every value below goes into Context, and one DbHelper serves both queries.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // Starts as false. The group web methods do not read it; they take ACanSaveQuery as an
            // argument from the caller.
            Context["CanSaveQuery"] = false;
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Reads the current stock period (JxcPeriod) and the current period (Period) in
                // one query. Each value is picked out of the result by CommonFunc.GetSubValue and
                // converted with AppUtils.ToInt32.
                var sql = @"Select SubName, SubValue From T_Gbl_SysDataCw Where SubName in ('JxcPeriod', 'Period')";

                var sysDataDt = dbHelper.ExecuteSQL(sql);
                var jxcPeriod = AppUtils.ToInt32(CommonFunc.GetSubValue(sysDataDt, "jxcperiod"));
                var period = AppUtils.ToInt32(CommonFunc.GetSubValue(sysDataDt, "period"));

                // Loads the whole period calendar once. The four lookups that follow filter this
                // in-memory table with DataTable.Select instead of querying again.
                sql = @"Select StartDate, EndDate, Period From T_Gbl_MonthProc";

                var datas = dbHelper.ExecuteSQL(sql);
                // The filter expression is built from the integer, so a jxcPeriod of 5 gives
                // Period=5. Select returns the matching rows, and only the first one is used.
                var rows = datas.Select(string.Format("Period={0}", jxcPeriod));

                if (rows != null && rows.Length > 0)
                {
                    // Column names are read in lowercase. DataRow lookup by name ignores case when
                    // no two columns differ only by case, so these reach StartDate and EndDate.
                    // The values are stored as the string form of the cells.
                    Context["JxcBeginDate"] = rows[0]["startdate"].ToString();
                    Context["JxcEndDate"] = rows[0]["enddate"].ToString();
                }
                else
                {
                    // When the stock period has no calendar row, both ends fall back to the login
                    // date, so the default range is that single day.
                    Context["JxcBeginDate"] = CurrentUser.GetCurrentLogOnDate();
                    Context["JxcEndDate"] = CurrentUser.GetCurrentLogOnDate();
                }

                // Does the same lookup for the current period. The rows variable is reused and
                // overwritten, so the stock-period rows are no longer available after this point.
                rows = datas.Select(string.Format("Period={0}", period));
                if (rows != null && rows.Length > 0)
                {
                    Context["BeginDate"] = rows[0]["startdate"].ToString();
                    Context["EndDate"] = rows[0]["enddate"].ToString();
                }
                else
                {
                    Context["BeginDate"] = CurrentUser.GetCurrentLogOnDate();
                    Context["EndDate"] = CurrentUser.GetCurrentLogOnDate();
                }

                // The year start comes from the row numbered 1 and the year end, below, from the
                // row numbered 12. Both are fixed numbers and do not depend on the periods read
                // above; a missing row falls back to the login date.
                rows = datas.Select("Period=1");
                if (rows != null && rows.Length > 0)
                    Context["YearBeginDate"] = rows[0]["startdate"].ToString();
                else
                    Context["YearBeginDate"] = CurrentUser.GetCurrentLogOnDate();

                rows = datas.Select("Period=12");
                if (rows != null && rows.Length > 0)
                    Context["YearEndDate"] = rows[0]["enddate"].ToString();
                else
                    Context["YearEndDate"] = CurrentUser.GetCurrentLogOnDate();

                // The period numbers are stored as integers, while every date above is stored as a
                // string.
                Context["JxcPeriod"] = jxcPeriod;
                Context["Period"] = period;

                // IniEndDate is the day before the initial date, and IniStartDate is the first day
                // of the month twelve months before that end. For an initial date of 1 March,
                // dtMonth becomes the last day of February, so IniEndDate is that day and
                // IniStartDate is 1 February of the previous year.
                string iniDate = CommonFunc.GetSysValue("inidate");
                System.DateTime dtMonth;
                if (System.DateTime.TryParse(iniDate, out dtMonth))
                {
                    dtMonth = dtMonth.AddDays(-1);
                    Context["IniEndDate"] = dtMonth.ToString("yyyy-MM-dd");
                    Context["IniStartDate"] = dtMonth.AddMonths(-12).ToString("yyyy-MM") + "-01";
                }
                else
                {
                    // When there is no parsable initial date, the stock-period begin date set
                    // above is used the same way; that value may itself be the login date. This
                    // step must therefore stay after the JxcBeginDate assignment.
                    iniDate = Context["JxcBeginDate"].ToString();
                    if (System.DateTime.TryParse(iniDate, out dtMonth))
                    {
                        dtMonth = dtMonth.AddDays(-1);
                        Context["IniEndDate"] = dtMonth.ToString("yyyy-MM-dd");
                        Context["IniStartDate"] = dtMonth.AddMonths(-12).ToString("yyyy-MM") + "-01";
                    }
                    else
                    {
                        // If neither source parses, both keys are still set to empty strings, so
                        // readers of Context always find them present.
                        Context["IniEndDate"] = "";
                        Context["IniStartDate"] = "";
                    }
                }

                // Builds the first day of the login month by replacing the last two characters
                // with 01. This relies on the login date string ending in a two-digit day, as in
                // yyyy-MM-dd, which turns into yyyy-MM-01. Substring throws if the string is
                // shorter than two characters.
                var logOnDate = CurrentUser.GetCurrentLogOnDate();
                logOnDate = logOnDate.Substring(0, logOnDate.Length - 2) + "01";
                Context["LogOnPeriodBeginDate"] = logOnDate;
            }
        }

        /// <summary>
        /// 读取分组参数
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public DataRow GetReportGroupSet(bool ACanSaveQuery, bool APlugInLoad, string AModuleName)
        {
            // Finds the default group for the module, meaning a group with an empty GroupName. The
            // group must be visible to the operator (EtypeId empty, '00000' or the current user's
            // id) and must match CanSaveQuery. When none exists, the batch returns a made-up row
            // with Id -1 and InstantQuery false, so the result always has the same two columns and
            // callers can test Id against -1. TOP 1 has no ORDER BY, so when several rows match,
            // the database decides which one comes back.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Parameters are bound by name, so it does not matter that they are added before
                // the SQL text is chosen. Both variants use the same three.
                dbHelper.AddParameter("@ModuleName", AModuleName);
                dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@CanSaveQuery", ACanSaveQuery);

                string sql;
                // APlugInLoad only swaps the table name. Apart from that the two batches are
                // identical, so any change to the filter must be made in both.
                if (APlugInLoad)
                    sql = @"if Exists(select 1 from T_PlugIn_QueryParamsGroup 
                                      where ModuleName = @ModuleName 
                                      And (EtypeId = '' OR EtypeId = '00000' OR EtypeId = @OperatorId) 
                                      And CanSaveQuery = @CanSaveQuery 
                                      And GroupName = '')
                                Select top 1 Id, InstantQuery from T_PlugIn_QueryParamsGroup
                                Where ModuleName = @ModuleName 
                                And (EtypeId = '' OR EtypeId = '00000' OR EtypeId = @OperatorId)
                                And CanSaveQuery = @CanSaveQuery
                                And GroupName = ''
                            else 
                                select -1 as Id, cast(0 as BIT ) as InstantQuery";
                else
                    sql = @"if Exists(select 1 from T_Gbl_QueryParamsGroup 
                                      where ModuleName = @ModuleName 
                                      And (EtypeId = '' OR EtypeId = '00000' OR EtypeId = @OperatorId) 
                                      And CanSaveQuery = @CanSaveQuery 
                                      And GroupName = '')
                                Select top 1 Id, InstantQuery from T_Gbl_QueryParamsGroup
                                Where ModuleName = @ModuleName 
                                And (EtypeId = '' OR EtypeId = '00000' OR EtypeId = @OperatorId)
                                And CanSaveQuery = @CanSaveQuery
                                And GroupName = ''
                            else 
                                select -1 as Id, cast(0 as BIT ) as InstantQuery";

                // Returns the first row of the batch's result, which is either the group that was
                // found or the -1 row.
                return dbHelper.ExecuteFirstRowSQL(sql);
            }
        }

        /// <summary>
        /// 读取分组
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public TreeNodeData LoadTreeData(bool ACanSaveQuery, bool APlugInLoad, string AModuleName)
        {
            // Lists every group the operator can see for the module and CanSaveQuery flag, in Id
            // order, as children of one root TreeNodeData. This includes the unnamed default
            // group.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                var result = new TreeNodeData();
                string sql;
                if (APlugInLoad)
                    sql = @"Select Id, GroupName, CAST(InstantQuery AS INT) AS InstantQuery From T_PlugIn_QueryParamsGroup 
                            Where ModuleName = @ModuleName 
                            And (EtypeId = '' OR EtypeId = '00000' OR EtypeId = @OperatorId)
                            And CanSaveQuery = @CanSaveQuery
                            Order By Id";
                else
                    sql = @"Select Id, GroupName, CAST(InstantQuery AS INT) AS InstantQuery From T_Gbl_QueryParamsGroup 
                            Where ModuleName = @ModuleName 
                            And (EtypeId = '' OR EtypeId = '00000' OR EtypeId = @OperatorId) 
                            And CanSaveQuery = @CanSaveQuery
                            Order By Id";

                // Parameters are added after the SQL is chosen and before it runs; only the
                // execution order matters here.
                dbHelper.AddParameter("@ModuleName", AModuleName);
                dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@CanSaveQuery", ACanSaveQuery);

                DataTable dt = dbHelper.ExecuteSQL(sql);

                // Adds one child per row. An empty table gives a root with no children.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    IHashObject iHashObject = new HashObject();
                    iHashObject["Id"] = dt.Rows[i]["id"].ToString();
                    iHashObject["GroupName"] = dt.Rows[i]["groupname"].ToString();
                    // InstantQuery is cast to INT in the SQL, so its string form is 1 or 0. A raw
                    // bit column would turn into True or False and would never equal 1.
                    iHashObject["InstantQuery"] = dt.Rows[i]["instantquery"].ToString().Equals("1");

                    // The child's text is the group name, and the hash object carrying Id,
                    // GroupName and InstantQuery is attached as its data.
                    result.AddChild((iHashObject).GetValue<string>("GroupName"), iHashObject);
                }

                return result;
            }
        }

        //读取当前分组查询参数
        [WebMethod, NeedSyncProxy]
        public DataTable LoadCurrParam(bool APlugInLoad, int Id)
        {
            // Returns the saved ParamsId and ParamsValue pairs of one group, matched on ParId. An
            // Id with no detail rows gives an empty table rather than an error.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql;
                if (APlugInLoad)
                    sql = "Select ParamsId, ParamsValue From T_PlugIn_QueryParamsDetail Where ParId = @ParId";
                else
                    sql = "Select ParamsId, ParamsValue From T_Gbl_QueryParamsDetail Where ParId = @ParId";

                dbHelper.AddParameter("@ParId", Id);
                return dbHelper.ExecuteSQL(sql);
            }
        }

        /// <summary>
        /// 读取界面查询项目
        /// </summary>
        /// <param name="AModuleName">查询界面模块名称</param>
        [WebMethod, NeedSyncProxy]
        public DataTable LoadQueryParam(bool APlugInLoad, string AModuleName)
        {
            // Returns the parameter definitions of a module in OrderNo order. Unlike the group
            // queries, there is no operator or CanSaveQuery filter here, and the column list is
            // the same in both variants.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql;

                if (APlugInLoad)
                    sql = @"Select Id, ParamCaption, CustomCaption, QueryParam, BasicType, IsDateInterval, DefaultDateType, DeEndDateType, DeNeedOtherDate, DeOtherDateType, DropDownList, DefaultValue, MinValue, MaxValue,
                                        DataType, Digit, SelectOptions, MaxLength, Vchtype, CanModifyLabel, Required, Fixed, SysDefaultShow, NotApplicable, LabelQueryType, ParamName, Tag
                               From T_PlugIn_QueryParams 
                               Where ModuleName = @ModuleName 
                               Order By OrderNo";
                else
                    sql = @"Select Id, ParamCaption, CustomCaption, QueryParam, BasicType, IsDateInterval, DefaultDateType, DeEndDateType, DeNeedOtherDate, DeOtherDateType, DropDownList, DefaultValue, MinValue, MaxValue,
                                        DataType, Digit, SelectOptions, MaxLength, Vchtype, CanModifyLabel, Required, Fixed, SysDefaultShow, NotApplicable, LabelQueryType, ParamName, Tag
                               From T_Gbl_QueryParams 
                               Where ModuleName = @ModuleName 
                               Order By OrderNo";

                dbHelper.AddParameter("@ModuleName", AModuleName);
                return dbHelper.ExecuteSQL(sql);
            }
        }

        //删除分组
        [WebMethod, NeedSyncProxy]
        public void DeleteGroup(bool APlugInLoad, int AGroupId)
        {
            // Removes the group row and then its detail rows in one batch with the same @Id, so no
            // details stay behind for a deleted group id. An id that does not exist deletes
            // nothing.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql;
                if (APlugInLoad)
                    sql = @"Delete From T_PlugIn_QueryParamsGroup Where Id = @Id
                            Delete From T_PlugIn_QueryParamsDetail Where ParId = @Id";
                else
                    sql = @"Delete From T_Gbl_QueryParamsGroup Where Id = @Id
                            Delete From T_Gbl_QueryParamsDetail Where ParId = @Id";

                dbHelper.AddParameter("@Id", AGroupId);
                dbHelper.ExecuteNonQuerySQL(sql);
            }
        }

        //重命名分组
        [WebMethod, NeedSyncProxy]
        public void ReNameGroup(bool APlugInLoad, int AGroupId, string AGroupName)
        {
            // Changes only GroupName. An unknown id updates no rows, and the statement itself
            // raises no error for it.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql;
                if (APlugInLoad)
                    sql = "Update T_PlugIn_QueryParamsGroup Set GroupName = @GroupName Where Id = @Id";
                else
                    sql = "Update T_Gbl_QueryParamsGroup Set GroupName = @GroupName Where Id = @Id";

                dbHelper.AddParameter("@Id", AGroupId);
                dbHelper.AddParameter("@GroupName", AGroupName);
                dbHelper.ExecuteNonQuerySQL(sql);
            }
        }

        /// <summary>
        /// Stores the group through a stored procedure and takes the procedure's return value as
        /// the group id. It then saves the detail XML under that id with the same helper and
        /// returns the id to the caller.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public int SaveGroupAndDetail(bool APlugInLoad, string AModuleName, string AGroupName,
            bool ACanSaveQuery, bool AInstantQuery, string detailXml)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                // These five values are the group procedure's inputs; the operator id comes from
                // the current user, not from the caller.
                dbHelper.AddParameter("@ModuleName", AModuleName);
                dbHelper.AddParameter("@GroupName", AGroupName);
                dbHelper.AddParameter("@OperatorId", CurrentUser.GetCurrentUserId());
                dbHelper.AddParameter("@CanSaveQuery", ACanSaveQuery);
                dbHelper.AddParameter("@InstantQuery", AInstantQuery);

                int id;
                if (APlugInLoad)
                    id = dbHelper.ExecuteReturnValueProcedure("P_PlugIn_SaveQueryCondGroup");
                else
                    id = dbHelper.ExecuteReturnValueProcedure("P_Gbl_SaveQueryCondGroup");

                // Clears the group parameters so that the detail procedure receives only
                // @QueryParams and @ParId. Without this, the detail call would also carry the five
                // group parameters still attached to the shared command.
                dbHelper.Command.Parameters.Clear();
                SaveDetail(dbHelper, APlugInLoad, id, detailXml);

                return id;
            }
        }

        /// <summary>
        /// Changes only the InstantQuery flag of one group, in the table chosen by APlugInLoad.
        /// Other columns and the detail rows are left as they are.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public void UpdateInstantQueryStatus(int AId, bool AInstantQuery, bool APlugInLoad)
        {
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@Id", AId);
                dbHelper.AddParameter("@InstantQuery", AInstantQuery);
                if (APlugInLoad)
                    dbHelper.ExecuteNonQuerySQL("UPDATE T_PlugIn_QueryParamsGroup SET InstantQuery = @InstantQuery WHERE Id = @Id");
                else
                    dbHelper.ExecuteNonQuerySQL("UPDATE T_Gbl_QueryParamsGroup SET InstantQuery = @InstantQuery WHERE Id = @Id");
            }
        }

        //保存明细
        [WebMethod, NeedSyncProxy]
        public void SaveDetail(bool APlugInLoad, int AGroupId, string detailXml)
        {
            // Public entry point for saving the details of an existing group. It opens a fresh
            // helper, so the parameter list is empty before the private overload adds its two.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                SaveDetail(dbHelper, APlugInLoad, AGroupId, detailXml);
            }
        }

        //保存明细
        private void SaveDetail(DbHelper dbHelper, bool APlugInLoad, int AGroupId, string detailXml)
        {
            // Adds its parameters to whatever helper it receives, so the caller must pass one with
            // no leftover parameters. Both callers ensure this: one passes a new helper, the other
            // clears the list first. The detail values reach the procedure as a single XML string.
            dbHelper.AddParameter("@QueryParams", detailXml);
            dbHelper.AddParameter("@ParId", AGroupId);

            if (APlugInLoad)
                dbHelper.ExecuteNonQueryProcedure("P_Plugin_SaveReportDynamicParamsDetail");
            else
                dbHelper.ExecuteNonQueryProcedure("P_Gbl_SaveReportDynamicParamsDetail");
        }

        /// <summary>
        /// 科目名称
        /// </summary>
        /// <param name="typeId">科目代码</param>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetAtypeName(string typeId)
        {
            // A null or empty code becomes '00000', the same code the database fallback uses.
            if (string.IsNullOrEmpty(typeId))
                typeId = "00000";

            IHashObject result = new HashObject();
            result["typeid"] = typeId;
            // BaseLocalData is asked first. Only when it gives no name does the method query
            // AtypeCw.
            result["fullname"] = BaseLocalData.GetAtypeFullName(typeId);

            if (string.IsNullOrEmpty(result.GetValue<string>("fullname")))
            {
                using (var dbHelper = AppUtils.CreateDBHelper())
                {
                    // If the code is not in AtypeCw, the '00000' row comes back instead. An
                    // unknown code therefore returns typeid '00000' with that row's name, not the
                    // code that was asked for.
                    var sql = @"if exists(Select 1 From AtypeCw Where TypeId = @TypeId)
                                    Select TypeId, FullName From AtypeCw Where TypeId = @TypeId
                                Else
                                    Select TypeId, FullName From AtypeCw Where TypeId = '00000'";
                    dbHelper.AddParameter("@TypeId", typeId);

                    // The converted database row replaces result entirely, so on this path the
                    // result built above is discarded.
                    return DbHelper.DataRowToObject(dbHelper.ExecuteSingleRowSQL(sql));
                }
            }

            return result;
        }

        /// <summary>
        /// 往来单位名称
        /// </summary>
        /// <param name="typeId">单位代码</param>
        /// <param name="mode">"BS"：供应商
        /// "BC"：客户
        /// "BW"：加工单位
        /// 其他：往来单位
        /// </param>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetBtypeName(string typeId, string mode)
        {
            // Same empty-code rule as the other lookups; the default applies before the mode is
            // looked at.
            if (string.IsNullOrEmpty(typeId))
                typeId = "00000";

            // These are the cache field names used for any other mode. BS, BC and BW each pick
            // their own pair, and the comparison is case-sensitive, so 'bs' gets this default
            // pair.
            string typeField = "btype";
            string nameField = "bfullname";

            if (mode == "BS")
            {
                typeField = "bvtype";
                nameField = "bvbfullname";
            }
            else if (mode == "BC")
            {
                typeField = "bctype";
                nameField = "bcbfullname";
            }
            else if (mode == "BW")
            {
                typeField = "bwtype";
                nameField = "bwbfullname";
            }

            IHashObject result = new HashObject();
            result["typeid"] = typeId;
            // GetBaseFullName receives the type field, the code and the name field chosen above,
            // so the mode only affects the cache lookup.
            result["fullname"] = BaseLocalData.GetBaseFullName(typeField, typeId, nameField);

            if (string.IsNullOrEmpty(result.GetValue<string>("fullname")))
            {
                using (var dbHelper = AppUtils.CreateDBHelper())
                {
                    // The database fallback always reads Btype, whatever the mode.
                    var sql = @"if exists(Select 1 From Btype Where TypeId = @TypeId)
                                    Select TypeId, FullName From Btype Where TypeId = @TypeId
                                Else
                                    Select TypeId, FullName From Btype Where TypeId = '00000'";
                    dbHelper.AddParameter("@TypeId", typeId);
                    IHashObject b = DbHelper.DataRowToObject(dbHelper.ExecuteSingleRowSQL(sql));
                    // When the fallback hit the '00000' row or returned no typeid, the name is
                    // replaced by a mode-specific label: all suppliers, all customers, all
                    // processing units, or all counterparties. This relabelling happens only on
                    // the database path; a cached name for '00000' is returned as stored.
                    if ((string.IsNullOrEmpty(b.GetValue<string>("typeid"))) || (b.GetValue<string>("typeid").Equals("00000")))
                    {
                        if (mode == "BS")
                            b["fullname"] = "全部供应商";
                        else if (mode == "BC")
                            b["fullname"] = "全部客户";
                        else if (mode == "BW")
                            b["fullname"] = "全部加工单位";
                        else
                            b["fullname"] = "全部往来单位";
                    }
                    return b;
                }
            }

            return result;
        }

        /// <summary>
        /// 产品名称
        /// </summary>
        /// <param name="typeId">产品代码</param>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetPtypeName(string typeId)
        {
            if (string.IsNullOrEmpty(typeId))
                typeId = "00000";

            IHashObject result = new HashObject();
            result["typeid"] = typeId;
            // Follows the same flow as the account lookup, using the product cache and the Ptype
            // table.
            result["fullname"] = BaseLocalData.GetPtypeFullName(typeId);

            if (string.IsNullOrEmpty(result.GetValue<string>("fullname")))
            {
                using (var dbHelper = AppUtils.CreateDBHelper())
                {
                    // A code missing from Ptype returns the '00000' row. Callers can compare the
                    // returned typeid with the one they sent to detect an unknown code.
                    var sql = @"if exists(Select 1 From Ptype Where TypeId = @TypeId)
                                    Select TypeId, FullName From Ptype Where TypeId = @TypeId
                                Else
                                    Select TypeId, FullName From Ptype Where TypeId = '00000'";
                    dbHelper.AddParameter("@TypeId", typeId);

                    return DbHelper.DataRowToObject(dbHelper.ExecuteSingleRowSQL(sql));
                }
            }

            return result;
        }

        /// <summary>
        /// 检测项目，检验项目 继续保留此方法
        /// </summary>
        /// <param name="typeId">检测项目代码</param>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetTitypeName(string typeId)
        {
            if (string.IsNullOrEmpty(typeId))
                typeId = "00000";
            IHashObject result = new HashObject();
            result["typeid"] = typeId;
            // The cached name comes from GetTItypeFullName, while the database fallback reads
            // TestItem.
            result["fullname"] = BaseLocalData.GetTItypeFullName(typeId);

            if (string.IsNullOrEmpty(result.GetValue<string>("fullname")))
            {
                using (var dbHelper = AppUtils.CreateDBHelper())
                {
                    // An unknown code returns TestItem's '00000' row.
                    var sql = @"if exists(Select 1 From TestItem Where TypeId = @TypeId)
                                    Select TypeId, FullName From TestItem Where TypeId = @TypeId
                                Else
                                    Select TypeId, FullName From TestItem Where TypeId = '00000'";
                    dbHelper.AddParameter("@TypeId", typeId);

                    return DbHelper.DataRowToObject(dbHelper.ExecuteSingleRowSQL(sql));
                }
            }

            return result;
        }

        /// <summary>
        /// 职员名称
        /// </summary>
        /// <param name="typeId">职员代码</param>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetEtypeName(string typeId)
        {
            // '99999' is answered with a fixed name meaning other employees. This happens before
            // the empty check and without touching the cache or the database.
            if (typeId == "99999")
            {
                return new HashObject() { { "typeid", typeId }, { "fullname", "其他职员" } };
            }

            if (string.IsNullOrEmpty(typeId))
                typeId = "00000";
            IHashObject result = new HashObject();
            result["typeid"] = typeId;
            // Every other code, including an empty one turned into '00000', goes through the
            // employee cache.
            result["fullname"] = BaseLocalData.GetEtypeFullName(typeId);

            if (string.IsNullOrEmpty(result.GetValue<string>("fullname")))
            {
                using (var dbHelper = AppUtils.CreateDBHelper())
                {
                    // Falls back to the Employee table and then to its '00000' row.
                    var sql = @"if exists(Select 1 From Employee Where TypeId = @TypeId)
                                    Select TypeId, FullName From Employee Where TypeId = @TypeId
                                Else
                                    Select TypeId, FullName From Employee Where TypeId = '00000'";
                    dbHelper.AddParameter("@TypeId", typeId);

                    return DbHelper.DataRowToObject(dbHelper.ExecuteSingleRowSQL(sql));
                }
            }

            return result;
        }

        /// <summary>
        /// 仓库名称
        /// </summary>
        /// <param name="typeId">仓库代码</param>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetKtypeName(string typeId)
        {
            // Both fixed codes return the same fixed consignment-warehouse name with no lookup.
            // Any other code, including an empty one, goes through the usual path.
            if (typeId == "9999900003" || typeId == "9999900002")
            {
                return new HashObject() { { "typeid", typeId }, { "fullname", "代销业务仓库" } };
            }

            if (string.IsNullOrEmpty(typeId))
                typeId = "00000";
            IHashObject result = new HashObject();
            result["typeid"] = typeId;
            result["fullname"] = BaseLocalData.GetKtypeFullName(typeId);

            if (string.IsNullOrEmpty(result.GetValue<string>("fullname")))
            {
                using (var dbHelper = AppUtils.CreateDBHelper())
                {
                    // The database fallback reads Stock, ending at its '00000' row for unknown
                    // codes.
                    var sql = @"if exists(Select 1 From Stock Where TypeId = @TypeId)
                                    Select TypeId, FullName From Stock Where TypeId = @TypeId
                                Else
                                    Select TypeId, FullName From Stock Where TypeId = '00000'";
                    dbHelper.AddParameter("@TypeId", typeId);

                    return DbHelper.DataRowToObject(dbHelper.ExecuteSingleRowSQL(sql));
                }
            }

            return result;
        }

        /// <summary>
        /// 部门名称
        /// </summary>
        /// <param name="typeId">部门代码</param>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetDtypeName(string typeId)
        {
            if (string.IsNullOrEmpty(typeId))
                typeId = "00000";
            IHashObject result = new HashObject();
            result["typeid"] = typeId;
            // Department names are read from the cache first.
            result["fullname"] = BaseLocalData.GetDtypeFullName(typeId);

            if (string.IsNullOrEmpty(result.GetValue<string>("fullname")))
            {
                using (var dbHelper = AppUtils.CreateDBHelper())
                {
                    // The database fallback reads DepartMent and returns its '00000' row when the
                    // code is unknown.
                    var sql = @"if exists(Select 1 From DepartMent Where TypeId = @TypeId)
                                    Select TypeId, FullName From DepartMent Where TypeId = @TypeId
                                Else
                                    Select TypeId, FullName From DepartMent Where TypeId = '00000'";
                    dbHelper.AddParameter("@TypeId", typeId);

                    return DbHelper.DataRowToObject(dbHelper.ExecuteSingleRowSQL(sql));
                }
            }

            return result;
        }

        /// <summary>
        /// 地区名称
        /// </summary>
        /// <param name="typeId">地区代码</param>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetRtypeName(string typeId)
        {
            if (string.IsNullOrEmpty(typeId))
                typeId = "00000";
            IHashObject result = new HashObject();
            result["typeid"] = typeId;
            // Area names are read from the cache first.
            result["fullname"] = BaseLocalData.GetRtypeFullName(typeId);

            if (string.IsNullOrEmpty(result.GetValue<string>("fullname")))
            {
                using (var dbHelper = AppUtils.CreateDBHelper())
                {
                    // The database fallback reads AreaType, ending at its '00000' row.
                    var sql = @"if exists(Select 1 From AreaType Where TypeId = @TypeId)
                                    Select TypeId, FullName From AreaType Where TypeId = @TypeId
                                Else
                                    Select TypeId, FullName From AreaType Where TypeId = '00000'";
                    dbHelper.AddParameter("@TypeId", typeId);

                    return DbHelper.DataRowToObject(dbHelper.ExecuteSingleRowSQL(sql));
                }
            }

            return result;
        }

        /// <summary>
        /// 单据类型
        /// </summary>
        /// <param name="typeId">单据类型代码</param>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetVchTypeName(string typeId)
        {
            // Has no empty-code default and no cache: the code goes straight to dbo.GetVchtype().
            // An unknown code returns the row whose VchType is 0, so 0 plays the role that '00000'
            // plays elsewhere.
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                var sql = @"if exists(Select 1 From dbo.GetVchtype() Where VchType = @TypeId)
                                    Select VchType as TypeId, Name as FullName From dbo.GetVchtype() Where VchType = @TypeId
                                Else
                                    Select VchType as TypeId, Name as FullName From dbo.GetVchtype() Where VchType = 0";
                dbHelper.AddParameter("@TypeId", typeId);

                // The aliases TypeId and FullName give this result the same shape as the other
                // lookups.
                return DbHelper.DataRowToObject(dbHelper.ExecuteSingleRowSQL(sql));
            }
        }

        /// <summary>
        /// 品牌名称
        /// </summary>
        /// <param name="typeId">品牌代码</param>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetQTypeName(string typeId)
        {
            if (string.IsNullOrEmpty(typeId))
                typeId = "00000";
            IHashObject result = new HashObject();
            result["typeid"] = typeId;
            // Brand names use the cache first and then BrandType.
            result["fullname"] = BaseLocalData.GetBrandTypeFullName(typeId);

            if (string.IsNullOrEmpty(result.GetValue<string>("fullname")))
            {
                using (var dbHelper = AppUtils.CreateDBHelper())
                {
                    // An unknown brand code returns BrandType's '00000' row.
                    var sql = @"if exists(Select 1 From BrandType Where TypeId = @TypeId)
                                    Select TypeId, FullName From BrandType Where TypeId = @TypeId
                                Else
                                    Select TypeId, FullName From BrandType Where TypeId = '00000'";
                    dbHelper.AddParameter("@TypeId", typeId);

                    return DbHelper.DataRowToObject(dbHelper.ExecuteSingleRowSQL(sql));
                }
            }

            return result;
        }


        /// <summary>
        /// 用途名称
        /// </summary>
        /// <param name="typeId">用途代码</param>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetCustom1Name(string typeId)
        {
            if (string.IsNullOrEmpty(typeId))
                typeId = "00000";
            IHashObject result = new HashObject();
            result["typeid"] = typeId;
            // Custom1 names use the cache first and then the Custom1 table, ending at its '00000'
            // row.
            result["fullname"] = BaseLocalData.GetCustom1FullName(typeId);

            if (string.IsNullOrEmpty(result.GetValue<string>("fullname")))
            {
                using (var dbHelper = AppUtils.CreateDBHelper())
                {
                    var sql = @"if exists(Select 1 From Custom1 Where TypeId = @TypeId)
                                    Select TypeId, FullName From Custom1 Where TypeId = @TypeId
                                Else
                                    Select TypeId, FullName From Custom1 Where TypeId = '00000'";
                    dbHelper.AddParameter("@TypeId", typeId);

                    return DbHelper.DataRowToObject(dbHelper.ExecuteSingleRowSQL(sql));
                }
            }

            return result;
        }


        /// <summary>
        /// 定制分类名称2
        /// </summary>
        /// <param name="typeId">定制分类2代码</param>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetCustom2Name(string typeId)
        {
            if (string.IsNullOrEmpty(typeId))
                typeId = "00000";
            IHashObject result = new HashObject();
            result["typeid"] = typeId;
            // Same flow for Custom2: cache, then table, then the '00000' row.
            result["fullname"] = BaseLocalData.GetCustom2FullName(typeId);

            if (string.IsNullOrEmpty(result.GetValue<string>("fullname")))
            {
                using (var dbHelper = AppUtils.CreateDBHelper())
                {
                    var sql = @"if exists(Select 1 From Custom2 Where TypeId = @TypeId)
                                    Select TypeId, FullName From Custom2 Where TypeId = @TypeId
                                Else
                                    Select TypeId, FullName From Custom2 Where TypeId = '00000'";
                    dbHelper.AddParameter("@TypeId", typeId);

                    return DbHelper.DataRowToObject(dbHelper.ExecuteSingleRowSQL(sql));
                }
            }

            return result;
        }


        /// <summary>
        /// 定制分类名称3
        /// </summary>
        /// <param name="typeId">定制分类3代码</param>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetCustom3Name(string typeId)
        {
            if (string.IsNullOrEmpty(typeId))
                typeId = "00000";
            IHashObject result = new HashObject();
            result["typeid"] = typeId;
            // Same flow for Custom3: cache, then table, then the '00000' row.
            result["fullname"] = BaseLocalData.GetCustom3FullName(typeId);

            if (string.IsNullOrEmpty(result.GetValue<string>("fullname")))
            {
                using (var dbHelper = AppUtils.CreateDBHelper())
                {
                    var sql = @"if exists(Select 1 From Custom3 Where TypeId = @TypeId)
                                    Select TypeId, FullName From Custom3 Where TypeId = @TypeId
                                Else
                                    Select TypeId, FullName From Custom3 Where TypeId = '00000'";
                    dbHelper.AddParameter("@TypeId", typeId);

                    return DbHelper.DataRowToObject(dbHelper.ExecuteSingleRowSQL(sql));
                }
            }

            return result;
        }


        /// <summary>
        /// 定制分类名称4
        /// </summary>
        /// <param name="typeId">定制分类4代码</param>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetCustom4Name(string typeId)
        {
            if (string.IsNullOrEmpty(typeId))
                typeId = "00000";
            IHashObject result = new HashObject();
            result["typeid"] = typeId;
            // Same flow for Custom4: cache, then table, then the '00000' row.
            result["fullname"] = BaseLocalData.GetCustom4FullName(typeId);

            if (string.IsNullOrEmpty(result.GetValue<string>("fullname")))
            {
                using (var dbHelper = AppUtils.CreateDBHelper())
                {
                    var sql = @"if exists(Select 1 From Custom4 Where TypeId = @TypeId)
                                    Select TypeId, FullName From Custom4 Where TypeId = @TypeId
                                Else
                                    Select TypeId, FullName From Custom4 Where TypeId = '00000'";
                    dbHelper.AddParameter("@TypeId", typeId);

                    return DbHelper.DataRowToObject(dbHelper.ExecuteSingleRowSQL(sql));
                }
            }

            return result;
        }


        /// <summary>
        /// 账户构成商品自定义字段
        /// </summary>
        /// <param name="typeId">账户构成商品自定义字段</param>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetUserDefineName(string typeId)
        {
            // Like the bill-type lookup, this has no cache and no empty default. The fallback is
            // the row with Id 0, and the name comes from the userdefined column.
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                var sql = @"if exists(Select 1 From T_CW_UserDefined Where Id = @TypeId)
                                    Select Id as TypeId, userdefined as FullName From T_CW_UserDefined Where Id = @TypeId
                                Else
                                    Select Id as TypeId, userdefined as FullName From T_CW_UserDefined Where Id = 0";
                dbHelper.AddParameter("@TypeId", typeId);

                return DbHelper.DataRowToObject(dbHelper.ExecuteSingleRowSQL(sql));
            }
        }

        /// <summary>
        /// 车间名称
        /// </summary>
        /// <param name="typeId">车间代码</param>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetWTypeName(string typeId)
        {
            if (string.IsNullOrEmpty(typeId))
                typeId = "00000";
            IHashObject result = new HashObject();
            result["typeid"] = typeId;
            // Workshop names use the cache first and then WorkShop.
            result["fullname"] = BaseLocalData.GetWtypeFullName(typeId);

            if (string.IsNullOrEmpty(result.GetValue<string>("fullname")))
            {
                using (var dbHelper = AppUtils.CreateDBHelper())
                {
                    // An unknown code returns WorkShop's '00000' row.
                    var sql = @"if exists(Select 1 From WorkShop Where TypeId = @TypeId)
                                    Select TypeId, FullName From WorkShop Where TypeId = @TypeId
                                Else
                                    Select TypeId, FullName From WorkShop Where TypeId = '00000'";
                    dbHelper.AddParameter("@TypeId", typeId);

                    return DbHelper.DataRowToObject(dbHelper.ExecuteSingleRowSQL(sql));
                }
            }

            return result;
        }


        /// <summary>
        /// 运输方式名称
        /// </summary>
        /// <param name="typeId">运输方式代码</param>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetMTypeName(string typeId)
        {
            if (string.IsNullOrEmpty(typeId))
                typeId = "00000";
            IHashObject result = new HashObject();
            result["typeid"] = typeId;
            // Transport-method names use the cache first and then Mtype.
            result["fullname"] = BaseLocalData.GetMtyepFullName(typeId);

            if (string.IsNullOrEmpty(result.GetValue<string>("fullname")))
            {
                using (var dbHelper = AppUtils.CreateDBHelper())
                {
                    // An unknown code returns Mtype's '00000' row.
                    var sql = @"if exists(Select 1 From Mtype Where TypeId = @TypeId)
                                    Select TypeId, FullName From Mtype Where TypeId = @TypeId
                                Else
                                    Select TypeId, FullName From Mtype Where TypeId = '00000'";
                    dbHelper.AddParameter("@TypeId", typeId);

                    return DbHelper.DataRowToObject(dbHelper.ExecuteSingleRowSQL(sql));
                }
            }

            return result;
        }


        /// <summary>
        /// 杂费项目
        /// </summary>
        /// <param name="typeId">杂费项目代码</param>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetFeeName(string typeId)
        {
            // No cache is consulted. An unknown code gets a literal row with TypeId 0 and an empty
            // FullName rather than a stored record, so callers must handle an empty name.
            using (var dbHelper = AppUtils.CreateDBHelper())
            {
                var sql = @"if exists(Select 1 From Difatype Where Rec = @TypeId)
                                    Select Rec as TypeId, Memo as FullName From Difatype Where Rec = @TypeId
                                Else
                                    Select 0 as TypeId, '' as FullName";
                dbHelper.AddParameter("@TypeId", typeId);

                return DbHelper.DataRowToObject(dbHelper.ExecuteSingleRowSQL(sql));
            }
        }

        /// <summary>
        /// 操作员名称
        /// </summary>
        /// <param name="typeId">操作员代码</param>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetOPtypeName(string typeId)
        {
            if (string.IsNullOrEmpty(typeId))
                typeId = "00000";

            IHashObject result = new HashObject();
            result["typeid"] = typeId;
            // Operator names are read through the employee cache.
            result["fullname"] = BaseLocalData.GetEtypeFullName(typeId);

            // '00000', which also covers an empty code after the default above, is always labelled
            // all operators, so that code never reaches the database.
            if (string.IsNullOrEmpty(typeId) || typeId == "00000")
                result["fullname"] = "全部操作员";

            if (string.IsNullOrEmpty(result.GetValue<string>("fullname")))
            {
                using (var dbHelper = AppUtils.CreateDBHelper())
                {
                    var sql = @"if exists(Select 1 From Employee Where TypeId = @TypeId)
                                    Select TypeId, FullName From Employee Where TypeId = @TypeId
                                Else
                                    Select TypeId, FullName From Employee Where TypeId = '00000'";
                    dbHelper.AddParameter("@TypeId", typeId);
                    var b = DbHelper.DataRowToObject(dbHelper.ExecuteSingleRowSQL(sql));
                    // An unknown operator code falls back to the '00000' row and gets the same
                    // all-operators label.
                    if ((string.IsNullOrEmpty(b.GetValue<string>("typeid"))) || (b.GetValue<string>("typeid").Equals("00000")))
                        b["fullname"] = "全部操作员";
                    return b;
                }
            }
            return result;
        }

        /// <summary>
        /// 工种
        /// </summary>
        /// <param name="typeId">工种代码</param>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetGZtypeName(string typeId)
        {
            if (string.IsNullOrEmpty(typeId))
                typeId = "00000";
            IHashObject result = new HashObject();
            result["typeid"] = typeId;
            // Work-type names use the cache first and then WorkGroup, ending at its '00000' row.
            result["fullname"] = BaseLocalData.GetGZtypeFullName(typeId);

            if (string.IsNullOrEmpty(result.GetValue<string>("fullname")))
            {
                using (var dbHelper = AppUtils.CreateDBHelper())
                {
                    var sql = @"if exists(Select 1 From WorkGroup Where TypeId = @TypeId)
                                    Select TypeId, FullName From WorkGroup Where TypeId = @TypeId
                                Else
                                    Select TypeId, FullName From WorkGroup Where TypeId = '00000'";
                    dbHelper.AddParameter("@TypeId", typeId);

                    return DbHelper.DataRowToObject(dbHelper.ExecuteSingleRowSQL(sql));
                }
            }

            return result;
        }


        /// <summary>
        /// 工序
        /// </summary>
        /// <param name="typeId">工序代码</param>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetGXtypeName(string typeId)
        {
            if (string.IsNullOrEmpty(typeId))
                typeId = "00000";
            IHashObject result = new HashObject();
            result["typeid"] = typeId;
            // Process names use the cache first and then WorkProcess, ending at its '00000' row.
            result["fullname"] = BaseLocalData.GetGxtypeFullName(typeId);

            if (string.IsNullOrEmpty(result.GetValue<string>("fullname")))
            {
                using (var dbHelper = AppUtils.CreateDBHelper())
                {
                    var sql = @"if exists(Select 1 From WorkProcess Where TypeId = @TypeId)
                                    Select TypeId, FullName From WorkProcess Where TypeId = @TypeId
                                Else
                                    Select TypeId, FullName From WorkProcess Where TypeId = '00000'";
                    dbHelper.AddParameter("@TypeId", typeId);

                    return DbHelper.DataRowToObject(dbHelper.ExecuteSingleRowSQL(sql));
                }
            }

            return result;
        }


        /// <summary>
        /// 职位名称
        /// </summary>
        /// <param name="typeId">职位代码</param>
        [WebMethod, NeedSyncProxy]
        public IHashObject GetPositionName(string typeId)
        {
            if (string.IsNullOrEmpty(typeId))
                typeId = "00000";
            IHashObject result = new HashObject();
            result["typeid"] = typeId;
            // Position names use the cache first.
            result["fullname"] = BaseLocalData.GetPositionFullName(typeId);

            if (string.IsNullOrEmpty(result.GetValue<string>("fullname")))
            {
                using (var dbHelper = AppUtils.CreateDBHelper())
                {
                    // The database fallback reads Position and returns its '00000' row for unknown
                    // codes.
                    var sql = @"if exists(Select 1 From Position Where TypeId = @TypeId)
                                    Select TypeId, FullName From Position Where TypeId = @TypeId
                                Else
                                    Select TypeId, FullName From Position Where TypeId = '00000'";
                    dbHelper.AddParameter("@TypeId", typeId);

                    return DbHelper.DataRowToObject(dbHelper.ExecuteSingleRowSQL(sql));
                }
            }

            return result;
        }
    }
}
