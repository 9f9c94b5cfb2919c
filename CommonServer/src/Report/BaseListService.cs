/*
 * Builds a base-data list page. Initialize collects BaseMode, ParTypeId and IsGroup into
 * baseParams, builds a category tree and picks a data source that queries through BaseInfoHelper.
 * The tree comes from one SQL query of group rows per category table, arranged level by level
 * under a root whose typeid is "00000". The two data-source classes differ in that
 * BaseReportPagerSourceOther first adds fixed paging parameters before its subclass runs the
 * query. BaseInfoHelper maps a mode code to a BaseInfo object and wraps the list, delete,
 * deleted-check and in-use stored procedures.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using System.Data;

namespace CommonServer.Report
{
    /// <summary>
    /// 基础资料列表
    /// </summary>
    public abstract class BaseListService : PageService
    {
        /// <summary>
        /// Filled in Initialize and handed by reference to the data source; QueryBaseData may later
        /// write a default ParTypeId into it.
        /// </summary>
        protected HashObject baseParams;
        /// <summary>
        /// baseParams must be filled before GetDataSource runs at the end, because both data-source
        /// constructors receive it; the tree is built from PageParams instead.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            baseParams = new HashObject();
            baseParams["BaseMode"] = PageParams.GetValue<string>("BaseMode");
            baseParams["ParTypeId"] = PageParams.GetValue<string>("ParTypeId");
            baseParams["IsGroup"] = PageParams.GetValue<bool>("IsGroup");

            Context["queryParams"] = PageParams.Clone();
            //列表树数据
            Context["treeList"] = LoadBaseInfoTree(PageParams);

            GetDataSource();
        }

        /// <summary>
        /// 根据分类编码获取相应的基础资料分类资料表(CT1 Custom1)
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        private string GetBaseInfoTable(IHashObject param)
        {
            // Modes CT1 to CT4 map to fixed tables, e.g. "CT3" gives "Custom3"; any other mode
            // uses the caller's "BasicTable" value, or an empty string when it is absent.
            string strbaseMode = param.GetValue<string>("BaseMode");
            if (strbaseMode == "CT1")
                return "Custom1";
            else if (strbaseMode == "CT2")
                return "Custom2";
            else if (strbaseMode == "CT3")
                return "Custom3";
            else if (strbaseMode == "CT4")
                return "Custom4";
            else
                return param.GetValue<string>("BasicTable", "");
        }

        /// <summary>
        /// 获取数据源
        /// </summary>
        protected virtual void GetDataSource()
        {
            // The choice follows IsDBToPager at initialisation, so the stored source keeps that
            // setting for the life of the page context.
            if (IsDBToPager())
                Context["dataSource"] = new BaseInfoPagerSource(ServerCommonLibrary.Common.AppUtils.ConnectionString,baseParams);
            else
                Context["dataSource"] = new BaseInfoPagerSourceOther(ServerCommonLibrary.Common.AppUtils.ConnectionString, baseParams);
        }

        /// <summary>
        /// 获取列表数据
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public virtual DataTable GetDataFromDB(IHashObject param)
        {
            // Returns only group rows of one table: the query keeps rows whose sonnum is non-zero
            // and drops the root id "00000".
            using (DbHelper dbHelper = new DbHelper(ServerCommonLibrary.Common.AppUtils.ConnectionString))
            {
                string basemode = param.GetValue<string>("BaseMode");
                // This value is always overwritten by one of the two branches below.
                string strBaseinfoType = param.GetValue<string>("BasicTable");

                //判定是否为特殊类型的列表
                if ("PDKCB".Contains(basemode) 
                    && CheckSysCon(basemode))
                    strBaseinfoType = string.Format(" GetUserHasRights{0}('{1}') ", basemode, ServerCommonLibrary.Common.CurrentUser.GetCurrentUserId());
                else
                {
                    // The other branch runs when basemode passes the substring check against
                    // "PDKCB", which the single-letter modes P, D, K, C and B do, and CheckSysCon
                    // is on for it; the table is then a per-user function call, e.g. mode "P"
                    // gives GetUserHasRightsP with the user id. Here the plain table name is
                    // checked before it is formatted into the SQL text.
                    strBaseinfoType = GetBaseInfoTable(param);
                    CommonFunc.CheckError(!IsSafeTableName(strBaseinfoType), "基础资料表名无效。");
                }
                // {0} takes the table expression and {1} the optional isclient filter plus the
                // ordering, so ORDER BY always ends the statement.
                string baseinfogroup = " Select ParId,typeid,FullName,leveal,sonnum  From {0}  where sonnum <>0 and typeid<>'00000' {1}";
                string order = " order by usercode, typeid";
                string sqlgroup;
                // Only modes "C" and "B" filter by isclient, with 1 and 0 respectively; every
                // other mode lists all group rows.
                if (param.GetValue<string>("BaseMode") == "C")
                    sqlgroup = string.Format(baseinfogroup, strBaseinfoType, " and isclient = 1 " + order);
                else if (param.GetValue<string>("BaseMode") == "B")
                    sqlgroup = string.Format(baseinfogroup, strBaseinfoType, " and isclient = 0 " + order);
                else
                    sqlgroup = string.Format(baseinfogroup, strBaseinfoType, order);

                return dbHelper.ExecuteSQL(sqlgroup);
            }
        }

        /// <summary>
        /// 表名是否只包含合法字符
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        private static bool IsSafeTableName(string tableName)
        {
            // Accepts null or empty, or names such as "Custom1" or "dbo.Custom1" that start with a
            // letter or underscore and continue with letters, digits, underscores or dots; "Custom
            // 1" fails on the space.
            return string.IsNullOrEmpty(tableName)
                || Regex.IsMatch(tableName, @"^[A-Za-z_][A-Za-z0-9_\.]*$");
        }

        /// <summary>
        /// 根据库存参数判定是否需要特殊的资料列表
        /// </summary>
        /// <param name="cMode"></param>
        /// <returns></returns>
        private bool CheckSysCon(string cMode)
        {
            // Each of the five modes P, D, K, C and B maps to its own system-setting index; any
            // other mode keeps 0 and returns false without reading the settings.
            int iParamIndex = 0;
            switch (cMode)
            {
                case "P":
                    iParamIndex = 137;
                    break;
                case "D":
                    iParamIndex = 138;
                    break;
                case "K":
                    iParamIndex = 136;
                    break;
                case "C":
                    iParamIndex = 134;
                    break;
                case "B":
                    iParamIndex = 135;
                    break;
            }
            if (iParamIndex > 0)
                return GlobalStaticParams.CheckSysCon(iParamIndex);
            else
                return false;
        }

        /// <summary>
        /// 是否是基础资料自定义分类
        /// </summary>
        /// <param name="baseMode"></param>
        /// <returns></returns>
        private bool IsCustomBaseType(string baseMode)
        {
            return baseMode == "CT1"
                || baseMode == "CT2"
                || baseMode == "CT3"
                || baseMode == "CT4";
        }

        /// <summary>
        /// 是否分页加载
        /// </summary>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public bool IsDBToPager()
        {
            // Paged loading is on when setting 159 is off; GetDataSource uses this to choose
            // between the two data-source classes.
            return !CommonFunc.GetSysCon(159);
        }

        /// <summary>
        /// 获取基础资料名称
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        private string GetBaseInfoName(IHashObject param)
        {
            // CT1 to CT4 read their captions from CustomConfig rows Custom01 to Custom04; other
            // modes take the caller's "BasicName" or an empty string, which becomes the root
            // node's text.
            string baseMode = param.GetValue<string>("BaseMode");
            if (baseMode == "CT1")
                return CommonFunc.GetStrValueFromSQL("SELECT Caption FROM CustomConfig WHERE CustomName = 'Custom01'");
            else if (baseMode == "CT2")
                return CommonFunc.GetStrValueFromSQL("SELECT Caption FROM CustomConfig WHERE CustomName = 'Custom02'");
            else if (baseMode == "CT3")
                return CommonFunc.GetStrValueFromSQL("SELECT Caption FROM CustomConfig WHERE CustomName = 'Custom03'");
            else if (baseMode == "CT4")
                return CommonFunc.GetStrValueFromSQL("SELECT Caption FROM CustomConfig WHERE CustomName = 'Custom04'");
            else
                return param.GetValue<string>("BasicName","");
            
        }

        /// <summary>
        /// 加载基础资料树视图
        /// </summary>
        /// <param name="param">定位所需参数(basemode:基础资料分类编码,typeid:基础资料的分类coding)</param>
        /// <returns></returns>
        [WebMethod]
        public TreeNodeData LoadBaseInfoTree(IHashObject param)
        {
            // Any of CT1 to CT4 builds all four custom-category trees side by side under the
            // returned node; every other mode builds just its own tree.
            TreeNodeData treeNode = new TreeNodeData();
            string baseMode = param.GetValue<string>("BaseMode");
            if (IsCustomBaseType(baseMode))
                LoadCustomBaseTree(treeNode, param);
            else
                LoadTreeData(treeNode, param);

            return treeNode;
        }
        /// <summary>
        /// 特殊基础资料-自定义分类的加载
        /// </summary>
        /// <param name="treeNode"></param>
        /// <param name="param"></param>
        private void LoadCustomBaseTree(TreeNodeData treeNode, IHashObject param)
        {
            // Working on a clone leaves the caller's BaseMode unchanged; one clone can be reused
            // for all four calls because LoadTreeData copies the mode into each node's own
            // HashObject.
            IHashObject newParam = param.Clone();
            newParam["BaseMode"] = "CT1";
            LoadTreeData(treeNode, newParam);
            newParam["BaseMode"] = "CT2";
            LoadTreeData(treeNode, newParam);
            newParam["BaseMode"] = "CT3";
            LoadTreeData(treeNode, newParam);
            newParam["BaseMode"] = "CT4";
            LoadTreeData(treeNode, newParam);
        }

        private void AddTreeNode(TreeNodeData treeNode)
        {
            if (treeNode == null)
                return;
        }

        /// <summary>
        /// 加载基础资料树
        /// </summary>
        /// <param name="treeNode"></param>
        /// <param name="param"></param>
        private void LoadTreeData(TreeNodeData treeNode, IHashObject param)
        {
            // Adds one root under treeNode, then attaches rows level by level:
            // lastListNodeArray[n] holds the nodes created at level n, and index 0 holds only the
            // root.
            if (treeNode == null)
                return;
            //根节点
            IList<TreeNodeData[]> lastListNodeArray = new List<TreeNodeData[]>();
            
            TreeNodeData[] rootNodeArray = new TreeNodeData[1];
            HashObject extrHash = new HashObject();
            extrHash["typeid"] = "00000";
            extrHash["BaseMode"] = param.GetValue<string>("BaseMode");
            extrHash["BasicTable"] = GetBaseInfoTable(param);
            // The root carries typeid "00000", which level-1 rows must hold as parid to attach to
            // it.
            rootNodeArray[0] = treeNode.AddChild(string.Format("{0}", GetBaseInfoName(param)), extrHash);
            lastListNodeArray.Add(rootNodeArray);

            //其他分类节点
            DataTable dt = GetDataFromDB(param);
            // With no rows, the tree ends up with only the root.
            if (dt.Rows.Count > 0)
            {
                // Only levels 1 to 9 are scanned; rows with a leveal value outside that range are
                // never attached.
                for (int leveal = 1; leveal < 10; leveal++)
                {
                    TreeNodeData[] newLevealArray = new TreeNodeData[0];
                    DataTable dtselected = new DataTable();

                    // ViewFilter copies the rows of one level, e.g. "leveal = 2", into a new
                    // table.
                    dtselected = ViewFilter(dt, string.Format("leveal = {0}", leveal));
                    if (dtselected.Rows.Count > 0)
                    {
                        // cur is the next free slot of newLevealArray and advances only when a row
                        // finds its parent, so the array stays dense.
                        int cur = -1;
                        for (int i = 0; i < dtselected.Rows.Count; i++)
                        {
                            HashObject hashobject = new HashObject();
                            hashobject["typeid"] = dtselected.Rows[i]["typeid"].ToString();
                            hashobject["parid"] = dtselected.Rows[i]["parid"].ToString();
                            hashobject["BaseMode"] = param.GetValue<string>("BaseMode");
                            hashobject["BasicTable"] = GetBaseInfoTable(param);
                            // A row attaches to the first previous-level node whose typeid equals
                            // its parid, e.g. a level-2 row goes under the level-1 node with that
                            // typeid; with no match, the row and everything that would hang below
                            // it is dropped.
                            for (int j = 0; j < lastListNodeArray[leveal - 1].Length; j++)
                            {
                                if (lastListNodeArray[leveal - 1][j] == null)
                                {
                                    break;
                                }

                                if ((lastListNodeArray[leveal - 1][j].Data as HashObject).GetValue<string>("typeid", "") == hashobject["parid"].ToString())
                                {
                                    cur++;
                                    lastListNodeArray[leveal - 1][j].AddChild(dtselected.Rows[i]["fullname"].ToString(), hashobject);
                                    // Grows the array by one slot per match, copying the old
                                    // slots, so after the row loop it holds exactly the new nodes
                                    // in row order.
                                    TreeNodeData[] tempNodeArray = new TreeNodeData[newLevealArray.Length + 1];
                                    newLevealArray.CopyTo(tempNodeArray, 0);
                                    newLevealArray = tempNodeArray;
                                    // The parent's last child is the node AddChild just created;
                                    // it becomes a candidate parent at the next level.
                                    newLevealArray[cur] = (lastListNodeArray[leveal - 1][j].ChildNodes as List<ITreeNode>)[(lastListNodeArray[leveal - 1][j].ChildNodes as List<ITreeNode>).Count - 1] as TreeNodeData;
                                    break;
                                }
                            }
                        }
                    }

                    // Added even when empty, so that index leveal always matches its level; an
                    // empty level leaves every deeper row without a parent.
                    lastListNodeArray.Add(newLevealArray);
                }
            }
        }

        /// <summary>
        /// 根据类似路径查询出相应位置的级次关系
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        [NeedSyncProxy]
        [WebMethod]
        public string GetBaseFullPath(IHashObject param)
        {
            // Passes the parameter object straight to the stored-procedure wrapper and returns its
            // string.
            return BaseInfoProc.P_Bas_GetBaseFullPath(param);
        }
        /// <summary>
        /// 将Dataview转成DataTable
        /// </summary>
        /// <param name="dt">DataTable</param>
        /// <param name="filter">过滤条件</param>
        /// <returns></returns>
        public static DataTable ViewFilter(DataTable dt, string filter)
        {
            DataView view = new DataView();
            // Renames the caller's table as a side effect; ToTable returns a new table holding
            // only the rows that match the filter.
            dt.TableName = "department";
            view.Table = dt;
            view.AllowDelete = true;
            view.AllowEdit = true;
            view.AllowNew = true;
            view.RowFilter = filter;
            return view.ToTable();
        }

        #region 删除资料
        /// <summary>
        /// 删除基础资料
        /// </summary>
        /// <param name="baseType">基础资料类型</param>
        /// <param name="typeId">类型ID</param>
        /// <returns></returns>
        [WebMethod]
        public virtual bool DeleteBase(string baseType, string typeId)
        {
            // Mode "Z" has no case in CreateBaseInfo, so it is remapped to "R", which creates a
            // Ztype and invalidates the "areatype" cache after deletion.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                //部门当作仓库处理
                baseType = baseType == "Z" ? "R" : baseType;
                BaseInfoHelper baseInfoHelper = new BaseInfoHelper(dbHelper, baseType);
                return baseInfoHelper.DeleteBaseInfo(typeId);
            }
        }

        /// <summary>
        /// 判断基础资料是否被删除
        /// </summary>
        /// <param name="baseType"></param>
        /// <param name="typeId"></param>
        [WebMethod]
        public void BaseIsDeleted(string baseType, string typeId)
        {
            // Runs the add-child checks of CheckCanBeClassified; nothing is returned, so a failing
            // check reaches the caller only as the error raised there.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                BaseInfoHelper baseInfoHelper = new BaseInfoHelper(dbHelper, baseType);
                baseInfoHelper.CheckCanBeClassified(typeId);
            }
        }
        #endregion
    }

    #region　子类
    /// <summary>
    /// 分页数据源(分页转移到数据库)
    /// </summary>
    [Serializable]
    public class BaseInfoPagerSource : BaseReportPagerSource
    {

        /// <summary>
        /// Queries without adding any paging parameters, unlike BaseInfoPagerSourceOther.
        /// </summary>
        public BaseInfoPagerSource(string dbConnection, HashObject queryParams) :
        base(dbConnection, queryParams)
        {
            this.queryParams = queryParams;
        }

        protected override DataTable DoQuery(DbHelper dbHelper)
        {
            // A missing BaseMode becomes an empty string, which gives a plain BaseInfo; only the
            // first returned table is used.
            BaseInfoHelper baseHelper = new BaseInfoHelper(dbHelper, queryParams.GetValue<string>("BaseMode", ""));
            DataTable[] retData = baseHelper.QueryBaseData(dbHelper, (HashObject)this.queryParams);

            return retData[0  ];
            
        }
    }

    /// <summary>
    /// 基础资料分页数据源
    /// </summary>
    [Serializable]
    public class BaseReportPagerSourceOther : BaseDbReportPagerSource
    {
        public BaseReportPagerSourceOther(string value, HashObject queryParams)
            : base(value, queryParams)
        {
            this.queryParams = queryParams;
        }

        /// <summary>
        /// Subclasses must override this, since the base version throws.
        /// </summary>
        protected virtual DataTable DoExQuery(DbHelper dbHelper)
        {
            throw new Exception("子类没有处理数据源。");
        }
        /// <summary>
        /// Sealed, so every subclass gets the same fixed parameters (paging off, page size 50,
        /// first page and a PageTotal output) before DoExQuery adds its own on the same helper.
        /// </summary>
        protected sealed override DataTable DoQuery(DbHelper dbHelper)
        {
            dbHelper.AddParameter("@IsPaging", 0);
            dbHelper.AddParameter("@PageSize", 50);
            dbHelper.AddParameter("@PageIndex", 0);
            dbHelper.AddOutputParameter("@PageTotal", 0);
            return this.DoExQuery(dbHelper);
        }
    }

    /// <summary>
    /// 基础资料分页数据源
    /// </summary>
    [Serializable]
    public class BaseInfoPagerSourceOther : BaseReportPagerSourceOther
    {
        
        public BaseInfoPagerSourceOther(string dbConnection, HashObject queryParams) :
            base(dbConnection, queryParams)
        {
            this.queryParams = queryParams;
        }

        /// <summary>
        /// Runs the same query as BaseInfoPagerSource, but after the paging parameters that the
        /// sealed DoQuery has already added.
        /// </summary>
        protected override DataTable DoExQuery(DbHelper dbHelper)
        {
            BaseInfoHelper baseHelper = new BaseInfoHelper(dbHelper, queryParams.GetValue<string>("BaseMode", ""));
            DataTable[] retData = baseHelper.QueryBaseData(dbHelper, (HashObject)this.queryParams);

            return retData[0];
        }
    }
    #endregion

    /// <summary>
    /// 基础资料助手
    /// </summary>
    public class BaseInfoHelper
    {
        /// <summary>
        /// Chosen from the mode in the constructor; it supplies the table name for the procedures
        /// and the display text in the level-limit messages.
        /// </summary>
        private BaseInfo BaseInfo;
        private DbHelper dbHelper;
        private string baseMode;

        /// <summary>
        /// Unknown or empty modes fall back to a plain BaseInfo; "R" yields a Ztype.
        /// </summary>
        private BaseInfo CreateBaseInfo(string baseMode)
        {
            switch (baseMode)
            {
                case "A":
                    return new Atype();
                case "B":
                    return new Btype();
                case "E":
                    return new Employee();
                case "P":
                    return new Ptype();
                case "K":
                    return new Ktype();
                case "D":
                    return new Dtype();
                case "W":
                    return new Wtype();
                case "CT1":
                    return new Customer1();
                case "CT2":
                    return new Customer2();
                case "CT3":
                    return new Customer3();
                case "CT4":
                    return new Customer4();
                case "J":
                    return new Jtype();
                case "Q":
                    return new Qtype();
                case "R":
                    return new Ztype();
                case "M":
                    return new Mtype();
                case "GP":
                    return new GPtype();
                case "GX":
                    return new GXtype();
                case "GZ":
                    return new GZtype();
                case "PS":
                    return new Position();
                case "TI":
                    return new TestItem();
                default:
                    return new BaseInfo();
            }
        }

        /// <summary>
        /// 获取系统资料的基础资料类型
        /// </summary>
        /// <returns></returns>
        public string GetBaseTypeName()
        {
            // Gives the cache key that is invalidated after a deletion; modes without an entry,
            // such as "GX", "GZ" or "Z", return an empty string.
            HashObject baseTypeNames = new HashObject();
            baseTypeNames["A"] = "atype";
            baseTypeNames["B"] = "btype";
            baseTypeNames["E"] = "employee";
            baseTypeNames["K"] = "stock";
            baseTypeNames["P"] = "ptype";
            baseTypeNames["D"] = "department";
            baseTypeNames["W"] = "wtype";
            baseTypeNames["Q"] = "brandtype";
            baseTypeNames["CT1"] = "custom1";
            baseTypeNames["CT2"] = "custom2";
            baseTypeNames["CT3"] = "custom3";
            baseTypeNames["CT4"] = "custom4";
            baseTypeNames["GP"] = "gptype";
            baseTypeNames["J"] = "jtype";
            baseTypeNames["M"] = "mtype";
            baseTypeNames["O"] = "otype";
            baseTypeNames["PS"] = "position";
            baseTypeNames["TI"] = "titype";
            baseTypeNames["R"] = "areatype";

            return baseTypeNames.GetValue<string>(baseMode, "");
        }

        /// <summary>
        /// The mode is kept for the mode-specific checks in CheckCanBeClassified and
        /// DeleteBaseInfo.
        /// </summary>
        public BaseInfoHelper(DbHelper dbHelper, string baseMode)
        {
            BaseInfo = CreateBaseInfo(baseMode);
            this.dbHelper = dbHelper;
            this.baseMode = baseMode;
        }

        public DataTable[] QueryBaseData(DbHelper dbHelper, HashObject queryParams)
        {
            // An empty or missing ParTypeId is written back as the root id "00000" into the
            // caller's HashObject, so the data source's baseParams keep that value afterwards.
            if (string.IsNullOrEmpty(queryParams.GetValue<string>("ParTypeId", "")))
            {
                queryParams["ParTypeId"] = "00000";
            }
            // Parameters go onto the dbHelper argument, after the paging parameters where the data
            // source adds them.
            dbHelper.AddParameter("@cMode", queryParams["BaseMode"]);
            dbHelper.AddParameter("@szTypeid", queryParams["ParTypeId"]);
            dbHelper.AddParameter("@szOperator", CurrentUser.GetCurrentUserId());
            dbHelper.AddParameter("@filter", queryParams.GetValue<string>("filter", string.Empty));

            // IsGroup picks the group procedure, otherwise the list procedure; both return an
            // array of tables.
            if (queryParams.GetValue<bool>("IsGroup"))
                return BaseInfoProc.P_XIWA_GetBaseGroup(dbHelper);
            else
                return BaseInfoProc.P_XIWA_GetBaseList(dbHelper);
        }

        /// <summary>
        /// 在此类型下增加下级分类
        /// </summary>
        /// <param name="typeId"></param>
        public void CheckCanBeClassified(string typeId)
        {
            // An empty typeId skips every check.
            if (typeId == "")
                return;
            if (BaseIsDeleted(typeId))
            {
                // CheckError raises its message when the condition is true, so a deleted item
                // always stops here: modes M, CT1-CT4, J, GX and GZ get the deleted message, E
                // gets the departed-employee message, and all others get the disabled-or-deleted
                // message.
                CommonFunc.CheckError(baseMode == "M"
                    || baseMode == "CT1"
                    || baseMode == "CT2"
                    || baseMode == "CT3"
                    || baseMode == "CT4"
                    || baseMode == "J"
                    || baseMode == "GX"
                    || baseMode == "GZ", "基础资料已经被删除，不能再做增加下级操作。");
                CommonFunc.CheckError(baseMode != "E", "基础资料已经被停用或删除，不能再做增加下级操作。");
                CommonFunc.CheckError(baseMode == "E", "该职员已经离职或删除，不能再做增加下级操作。");
            }

            // Lengths 50 and 25 pair with the 10- and 5-level limits in the messages, i.e. five
            // characters per level as in the root id "00000"; only modes A and P allow the deeper
            // tree.
            if (baseMode == "A"
                || baseMode == "P")
                CommonFunc.CheckError(typeId.Length == 50, string.Format("{0}分类不能超过10级。", BaseInfo.ToString()));
            else
                CommonFunc.CheckError(typeId.Length == 25, string.Format("{0}分类不能超过5级。", BaseInfo.ToString()));

            CheckInfoUsed(typeId);
        }

        /// <summary>
        /// 判断资料是否被引用
        /// </summary>
        /// <param name="typeid"></param>
        /// <returns></returns>
        public bool CheckInfoUsed(string typeid)
        {
            // Asks the procedure whether typeid is referenced, using the table of the current
            // BaseInfo.
            return BaseInfoProc.P_BS_Bas_BaseInfoUsed(typeid, BaseInfo.GetTableName(), 0, "");
        }

        /// <summary>
        /// 删除基础信息
        /// </summary>
        /// <param name="typeId">类型id</param>
        /// <returns></returns>
        public bool DeleteBaseInfo(string typeId)
        {
            // An empty id returns false without deleting; the GP record "00001" and a P item used
            // in an operation plan raise errors before any delete.
            if (typeId == "")
                return false;

            //先判断是否为系统默认记录
            CommonFunc.CheckError(baseMode == "GP" && typeId == "00001", "系统默认记录不能被删除。");
            //检查存货在工序计划单中是否被使用
            CommonFunc.CheckError(baseMode == "P" && BaseInfoProc.P_Jxc_OperationPlanUsed(typeId) == 1, "该存货在工序计划单中被使用，不能被删除。");

            try
            {
                // Deletes from the table of the mode's BaseInfo; an exception here reaches the
                // caller and skips cache invalidation.
                BaseInfoProc.P_Bas_DeleteBaseInfo(typeId, BaseInfo.GetTableName());

                // Cache errors are swallowed, so a completed delete still returns true.
                try
                {
                    //btype基础资料有三个缓存，删除的时候需要将三个缓存都清除掉
                    if (GetBaseTypeName().Equals("btype"))
                    {
                        XWProfileCache.Current.InvalidateBaseInfoCache("bctype");
                        XWProfileCache.Current.InvalidateBaseInfoCache("bvtype");
                        XWProfileCache.Current.InvalidateBaseInfoCache("btype");
                    }
                    else
                        XWProfileCache.Current.InvalidateBaseInfoCache(GetBaseTypeName());
                }
                catch (Exception)
                {
                }

                return true;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 判断基础资料是否删除
        /// </summary>
        /// <param name="typeId"></param>
        /// <returns></returns>
        private bool BaseIsDeleted(string typeId)
        {
            // Any non-zero result from the procedure counts as deleted.
            return !(BaseInfoProc.P_Bas_BaseIsDeleted(typeId, BaseInfo.GetTableName(), 0) == 0);
        }
    }
}
