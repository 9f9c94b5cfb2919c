/*
 * Base for pages that pick a basic-data record from a paged grid with an optional category tree.
 * Initialize normalises the filter text and builds the query parameters and grid source through
 * the overridable InitContext. It builds the tree when system setting 149 is on and looks up any
 * registered validity-check procedure for the record type. QSelectorService and RSelectorService
 * set basicinfo before calling this Initialize, because LoadTreeData dereferences it whenever the
 * tree is shown. The other web methods pass rights, settings, tax rate, custom fields, client
 * config and the registered validity check through to shared helpers or the database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using ServerCommonLibrary.Common;

namespace CommonServer.Selector
{
    /// <summary>
    /// 基础资料选择器服务基类
    /// </summary>
    public abstract class BaseSelectorService : PageService
    {
        /// <summary>
        /// Fallback parent id written into queryParams when the page gives no ParID.
        /// </summary>
        protected string parID = "00000";
        protected bool isFilter = false;
        protected HashObject queryParams = new HashObject();
        protected BaseBasicInfo basicinfo;
        /// <summary>
        /// Filled from the SelectOption page parameter in SetQueryParams and read by
        /// CheckBaseRights.
        /// </summary>
        protected IList<int> selectOption = new List<int>();
        protected string filterStr;

        public override void Initialize()
        {
            #region 设置及校验参数
            // A missing or empty filter forces isFilter and isEnter to false in PageParams before
            // isFilter is read, so filtering stays off without filter text.
            filterStr = this.PageParams.ContainsKey("filterStr") ? this.PageParams.GetValue<string>("filterStr") : "";
            if (string.IsNullOrEmpty(this.filterStr))
            {
                this.PageParams["isFilter"] = false;
                this.PageParams["isEnter"] = false;
            }
            this.isFilter = this.PageParams.ContainsKey("isFilter") ? this.PageParams.GetValue<bool>("isFilter"): false;

            #endregion
            
            // InitContext runs first, so queryParams and dataSource are in the context before the
            // tree is built and before the base initialization runs at the end.
            InitContext();

            var showTree = GlobalStaticParams.CheckSysCon(149);

            this.Context["ShowTree"] = showTree;
            if (showTree)
            {
                this.LoadTreeData(this.PageParams);
            }
            else
            {
                this.Context["treeList"] = null;
            }

            this.Context["CheckSelectedValidProc"] = "";
            using (var db = AppUtils.CreateDBHelper())
            {
                // A registered procedure for this record type is handed to the page in
                // CheckSelectedValidProc. With no matching row, the value stays an empty string.
                var aProc = "Select ProcName From T_Inf_PlugIn_CheckSelectBaseValid Where BaseType = @BaseType";
                db.AddParameter("@BaseType", GetBasicTypeName());
                var aTable = db.ExecuteSQL(aProc);
                if (aTable.Rows.Count > 0)
                    this.Context["CheckSelectedValidProc"] = aTable.Rows[0]["procname"].ToString();
            }

            base.Initialize();
        }

        /// <summary>
        /// 根据modeType获取表名称。
        /// </summary>
        /// <returns></returns>
        private string GetBasicTypeName()
        {
            // Maps the short modeType code to the BaseType key used in the procedure lookup. For
            // example, "Q" gives "TType" and "CT3" gives "Custom3", while an unlisted code such as
            // "X" is returned unchanged.
            string modeType = base.PageParams.GetValue<string>("modeType");
            switch (modeType)
            {
                case "A": return "AType";
                case "P": return "PType";
                case "B": return "BType";
                case "E": return "EType";
                case "E2": return "EType2";
                case "K": return "KType";
                case "D": return "DType";
                case "R": return "RType";
                case "Q": return "TType";
                case "M": return "MType";
                case "CT1": return "ZFType";
                case "CT2": return "ZSType";
                case "BC": return "BCType";
                case "BS": return "BVType";
                case "VCH": return "VchType";
                case "GP": return "IType";
                case "J": return "JType";
                case "O": return "OType";
                case "GX": return "GXType";
                case "PS": return "PSType";
                case "CT3": return "Custom3";
                case "CT4": return "Custom4";
                case "TI": return "TIType";
                default: return modeType;
            }
        }

        /// <summary>
        /// Builds the category tree in Context["treeList"], starting from one named root and adding
        /// one level per pass for leveal 1 up to 9. nodeResult[k] holds the nodes created at depth
        /// k. Each row of a level is attached under the first node of the previous depth whose
        /// typeid equals the row's parid, and rows with no such parent are dropped.
        /// </summary>
        public virtual void LoadTreeData(IHashObject param)
        {
            IList<TreeNodeData[]> nodeResult = new List<TreeNodeData[]>();
            TreeNodeData root = new TreeNodeData();
            //根的数据
            TreeNodeData[] curNodes = new TreeNodeData[1];
            //X - 用于存放显示在树上的各级根节点名称的HashObject
            HashObject xnode = new HashObject();
            // Level-1 rows attach to the root only when their parid is "00000".
            xnode["typeid"] = "00000";
            //读取树根的名字
            if (this.basicinfo.ToString().Equals("存货"))
                curNodes[0] = root.AddChild("存货档案", xnode);
            else
                curNodes[0] = root.AddChild(this.basicinfo.ToString(), xnode);
            nodeResult.Add(curNodes);

            // GetDataFromDB returns only rows with children (sonnum not 0), excluding typeid
            // 00000, ordered by typeid.
            var table = this.GetDataFromDB(this.basicinfo.GetTableName());
            if (table.Rows.Count > 0)
            {
                //动态添加节点
                #region 加载各级目录节点数据
                for (int curCount = 1; curCount <= 9; curCount++)//固定级次为10级。
                {
                    // subNodes is regrown by one slot for each attached row, and IsubNodes holds
                    // the index of the last filled slot.
                    TreeNodeData[] subNodes = new TreeNodeData[0];
                    DataTable curTable = new DataTable();
                    // ViewFilter returns a new table holding only this level's rows; on the second
                    // pass the filter is "leveal = 2".
                    curTable = ViewFilter(table, string.Format("leveal = {0}", curCount));
                    // The first level with no rows ends the build, so deeper levels are not read
                    // even if rows exist for them.
                    if (curTable.Rows.Count <= 0)
                    {
                        break;
                    }
                    int IsubNodes = -1;
                    for (int j = 0; j < curTable.Rows.Count; j++)
                    {
                        IHashObject xnodetypeid = new HashObject();
                        xnodetypeid["typeid"] = curTable.Rows[j]["typeid"].ToString();
                        xnodetypeid["parid"] = curTable.Rows[j]["parid"].ToString();
                        for (int n = 0; n < nodeResult[curCount - 1].Length; n++)
                        {
                            if (nodeResult[curCount - 1][n] == null)
                            {
                                break;
                            }
                            // Matching compares typeid and parid as strings, and the first match
                            // wins.
                            if ((nodeResult[curCount - 1][n].Data as HashObject).GetValue<string>("typeid", "") == xnodetypeid["parid"].ToString())
                            {
                                IsubNodes++;
                                nodeResult[curCount - 1][n].AddChild(curTable.Rows[j]["fullname"].ToString(), xnodetypeid);
                                TreeNodeData[] tmp = new TreeNodeData[subNodes.Length + 1];
                                subNodes.CopyTo(tmp, 0);
                                subNodes = tmp;
                                // The node just added is the parent's last child; storing it makes
                                // it a candidate parent on the next pass.
                                subNodes[IsubNodes] = nodeResult[curCount - 1][n].ChildNodes[nodeResult[curCount - 1][n].ChildNodes.Count - 1] as TreeNodeData;

                                break;
                            }
                        }
                    }
                    // The array is added even when it is empty, so on the next pass the index
                    // curCount - 1 still points at this level.
                    nodeResult.Add(subNodes);
                }
                #endregion
            }

            // When there are no category rows, the tree holds only the root.
            this.Context["treeList"] = root;
        }

        [WebMethod]
        [NeedSyncProxy]
        public IHashObject GetBaseInfo(string baseType, string typeid)
        {
            return ServerCommonLibrary.Proc.BaseInfoProc.GetBSBaseInfo(baseType, typeid);
        }

        /// <summary>
        /// Applies a DataView row filter, such as "leveal = 3", and copies the matching rows into a
        /// new DataTable. The source keeps its rows, but its TableName is set to "department".
        /// </summary>
        public static DataTable ViewFilter(DataTable dt, string filter)
        {
            // 1.初始化
            DataTable tmpDt = new DataTable();
            DataView dv = new DataView();
            // 2.内存排序
            dt.TableName = "department";
            dv.Table = dt;
            dv.AllowDelete = true;
            dv.AllowEdit = true;
            dv.AllowNew = true;
            dv.RowFilter = filter;
            // 3.返回排序后的 DataTable
            return dv.ToTable();
        }

        /// <summary>
        /// 根据传入的表名称，获取基础资料表的数据
        /// </summary>
        /// <param name="tablename"></param>
        /// <returns></returns>
        public virtual DataTable GetDataFromDB(string tablename)
        {
            using (var helper = new DbHelper(AppUtils.ConnectionString))
            {
                string aProc = string.Format(@"Select ParId,typeid,FullName,leveal,sonnum from {0} 
                                             where sonnum <>0 and typeid<>'00000' 
                                             order by typeid",
                                               tablename);
                DataTable table = helper.ExecuteSQL(aProc);
                return table;
            }
        }

        #region 根据传入条件获取父节点节点
        /// <summary>
        /// Looks only at the direct children of nodeData and returns the first whose Data hash has
        /// an id equal to parId, or null.
        /// </summary>
        private TreeNodeData FindParrentNode(string parId, TreeNodeData nodeData)
        {
            TreeNodeData retNode = null;
            for (int i = 0; i < nodeData.ChildNodes.Count; i++)
            {
                TreeNodeData curNode = (TreeNodeData)nodeData.ChildNodes[i];
                HashObject hashObj = (HashObject)curNode.Data;
                if (hashObj["id"].ToString() == parId)
                {
                    retNode = curNode;
                    break;
                }
            }

            return retNode;
        }
        #endregion

        /// <summary>
        /// Subclasses may override this; the default publishes queryParams and a grid source built
        /// from them.
        /// </summary>
        protected virtual void InitContext()
        {
            SetQueryParams();
            this.Context["queryParams"] = this.queryParams;
            this.Context["dataSource"] = this.GetGridData(this.queryParams);
            
        }

        protected virtual void SetQueryParams()
        {
            // queryParams starts as a clone of every page parameter. ParID (or the default parID),
            // the normalised filter text and isFilter then overwrite their entries.
            this.queryParams = this.PageParams.Clone() as HashObject;
            this.queryParams["parID"] = (this.PageParams.ContainsKey("ParID") ? this.PageParams.GetValue<string>("ParID") : this.parID);
            this.queryParams["filterStr"] = this.filterStr;
            this.queryParams["isFilter"] = this.isFilter;
            // Each SelectOption element is cast to int, so the array must hold boxed ints. A null
            // array leaves selectOption empty, and the raw array is also copied into queryParams.
            var par = this.PageParams.GetValue<object[]>("SelectOption");
            if (par != null)
            {
                for (int i = 0; i < par.Length; i++)
                {
                    this.selectOption.Add((int)par[i]);
                }
            }
            this.queryParams["SelectOption"] = this.PageParams.GetValue<object[]>("SelectOption");
            // Custome2 defaults to 0 when the page leaves it out.
            this.queryParams["Custome2"] = this.PageParams.ContainsKey("Custome2")?this.PageParams.GetValue<int>("Custome2"):0;
        }

        protected virtual bool CheckBaseRights()
        {
            // Returns false only when 23 is in selectOption, so an empty list gives true.
            return !this.selectOption.Contains(23);
        }

        [WebMethod]
        public virtual BaseSelectorPagerSource GetGridData(HashObject queryParams)
        {
            // Subclasses return their own pager source here to query their own tables.
            return new BaseSelectorPagerSource(AppUtils.ConnectionString, queryParams);
        }

        [WebMethod]
        [NeedSyncProxy]
        public virtual IHashObjectList GetSonData(string parid)
        {
            // The default returns an empty list; subclasses override it to return their leaf
            // records.
            return DbHelper.DataTableToObjectList(new DataTable());
        }

        [WebMethod]
        [NeedSyncProxy]
        public virtual string GetFullPath(string parid)
        {
            // Subclasses must override this, because the base always throws.
            throw new Exception("请重载GetFullPath方法");
        }

        [WebMethod]
        [NeedSyncProxy]
        public bool GetLimit(int nFunction)
        {
            // For functions 1020 and 1021, a detail right checked with argument 3 also grants
            // access. Any exception makes the answer false.
            try
            {
                bool flag = CommonFunc.GetLimit(nFunction);
                if (nFunction == 1020 || nFunction == 1021)
                    return flag || CommonFunc.GetDetailLimit(nFunction, 3);
                return flag;
            }
            catch (Exception)
            {
                return false;
            }
        }

        [WebMethod]
        [NeedSyncProxy]
        public bool GetSysCon(int conId)
        {
            return CommonFunc.GetSysCon(conId);
        }

        [WebMethod]
        [NeedSyncProxy]
        public void SetSysCon(int conId, bool value)
        {
            CommonFunc.SetSysCon(conId, value);
        }

        /// <summary>
        /// 获取存货的税率
        /// </summary>
        /// <param name="PtypeId"></param>
        /// <returns></returns>
        [NeedSyncProxy]
        [WebMethod]
        public double GetPtypeTaxRate(string PtypeId)
        {
            return CommonFunc.GetPtypeTaxRate(PtypeId);
        }


        /// <summary>
        /// 获取存货的自定义信息
        /// </summary>
        /// <param name="PtypeId"></param>
        /// <returns></returns>
        [NeedSyncProxy]
        [WebMethod]
        public IHashObject GetPtypeCustom(string PtypeId)
        {
            using (var db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@ptypeid", PtypeId);

                // When no row matches the typeid, the caller gets an empty hash instead of null.
                var aProc = "select custom1, custom2, custom3, custom4 from ptype where typeid = @ptypeid ";
                DataTable ptypetbl = db.ExecuteSQL(aProc);
                if (ptypetbl.Rows.Count > 0)
                    return DbHelper.DataRowToObject(ptypetbl.Rows[0]);
                else
                    return new HashObject();
            }
        }

        /// <summary>
        /// 获取客户端Config配置
        /// </summary>
        /// <param name="AItem"></param>
        /// <param name="ADefault"></param>
        /// <param name="ASection"></param>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public string GetClientConfig(string AItem, string ADefault, string ASection)
        {
            // Reading here and writing in SetClientConfig both target the ClientConfig store in
            // ConfigCommon.
            return ConfigCommon.GetConfig(AItem, ADefault, ASection, "ClientConfig");
        }

        /// <summary>
        /// 设置客户端Config过程
        /// </summary>
        /// <param name="AItem"></param>
        /// <param name="AValue"></param>
        /// <param name="ASection"></param>
        [NeedSyncProxy]
        [WebMethod]
        public void SetClientConfig(string AItem, string AValue, string ASection)
        {
            ConfigCommon.SetConfig(AItem, AValue, ASection, "ClientConfig");
        }
        
        /// <summary>
        /// 执行自定义存储过程用来检查所选择项的有效性
        /// </summary>
        /// <param name="AProcName"></param>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public IHashObject CheckSelectBaseValid(string AProcName, int AVchtype, string ABillDate, string ABaseType, string ATypeId)
        {
            // The procedure name is first looked up in T_Inf_PlugIn_CheckSelectBaseValid, and only
            // the name read back from that table is executed. An unregistered or null name returns
            // retCode -1 without running anything.
            string procName = null;
            using (var db = AppUtils.CreateDBHelper())
            {
                db.AddParameter("@ProcName", AProcName ?? "");
                var procTable = db.ExecuteSQL("Select ProcName From T_Inf_PlugIn_CheckSelectBaseValid Where ProcName = @ProcName");
                if (procTable.Rows.Count > 0)
                    procName = procTable.Rows[0]["procname"].ToString();
            }
            if (string.IsNullOrEmpty(procName))
            {
                IHashObject invalid = new HashObject();
                invalid["retCode"] = -1;
                invalid["errMsg"] = "校验过程未登记";
                return invalid;
            }

            using (DbHelper helper = AppUtils.CreateDBHelper())
            {
                IHashObject result = new HashObject();
                IHashObject outuatpuParam = new HashObject();
                helper.AddParameter("@Vchtype", AVchtype);
                helper.AddParameter("@BaseType", ABaseType);
                helper.AddParameter("@TypeId", ATypeId);
                helper.AddParameter("@Date", ABillDate);
                // @ErrMsg is an input-output parameter and comes back in outuatpuParam.
                helper.AddInputOutputParameter("@ErrMsg", "");

                int ret = helper.ExecuteOutputParameterProcedureAndReturnValue(procName, out outuatpuParam);

                // Only a negative return is an error. A return of -2 gives retCode -2 with the
                // procedure's message, while 0 or 5 both give retCode 0 and an empty message.
                if (ret < 0)
                {
                    result["retCode"] = ret;
                    result["errMsg"] = outuatpuParam.GetValue<string>("@ErrMsg");
                }
                else
                {
                    result["retCode"] = 0;
                    result["errMsg"] = "";
                }

                return result;
            }
        }
    }
}
