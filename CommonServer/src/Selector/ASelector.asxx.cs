/*
 * Serves a page that lets the user pick an account item ("atype") from a tree, and answers client
 * web calls about those items. Initialize reads page parameters into a hash and drops the filter
 * when it would match nothing. It then builds the full tree into Context. GetAllTree joins a "常用"
 * branch from GetStapleTree with one branch per account class from GetAtypeTree. Every branch gets
 * its rows through DoQuery, a stored-procedure call whose result FilterAssis trims using the
 * CheckAssis rules. The remaining web methods look up single items, levels, usage and parent
 * status, or mark items as common for the current user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data;
using System.Web.SessionState;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;

namespace CommonServer.Selector
{
    public class ASelectorService : PageService
    {
        public override void Initialize()
        {
            // The base class must run first because PageParams, read just below, is used by every
            // later step.
            base.Initialize();
            HashObject atypeParam = new HashObject();
            // Mode defaults to 0 here. A Mode of "0" later makes GetAllTree add the "常用" branch.
            atypeParam["PMode"] = PageParams.GetValue<int>("Mode", 0);
            atypeParam["ParId"] = PageParams.GetValue<string>("ParId", "");
            atypeParam["FilterStr"] = PageParams.GetValue<string>("filterStr", "");
            atypeParam["IsFullMatch"] = PageParams.GetValue<bool>("isFullMatch", false);

            // 是否启用权限，默认打开
            bool enabledRights = PageParams.GetValue<bool>("EnabledRights", true);
            atypeParam["EnabledRights"] = enabledRights;

            // This is a ten-character flag string that CheckAssis reads position by position. The
            // default of all zeros asks for no assistant-accounting filtering.
            assistantFlag = PageParams.GetValue<string>("CheckAssis", "0000000000");

            // 只要精确匹配结果为空
            if (PageParams.GetValue<string>("filterStr", "%") != "" && PageParams.GetValue<string>("filterStr", "%") != "%")
            {
                // If the filter keeps no rows after FilterAssis, FilterStr is cleared. The tree is
                // then built unfiltered instead of coming out empty.
                if (!LoadAtype(atypeParam))
                    atypeParam["FilterStr"] = "";
            }

            atypeParam["BillMode"] = PageParams.GetValue<string>("BillMode", "unBill");


            // atypeParam carries no CheckAssis key; the flags go in separately as assistantFlag.
            // The finished tree and the parameters are handed to the page through Context.
            Context["treedatasource"] = GetAllTree(atypeParam, assistantFlag);
            Context["atypeParam"] = atypeParam;
        }

        /// <summary>
        /// 加载精确匹配结果
        /// </summary>
        /// <param name="hs"></param>
        /// <returns></returns>
        private bool LoadAtype(IHashObject hs)
        {
            // The helper is disposed at the end of the using block, so the connection lasts only
            // for this one check.
            using (var db = ServerCommonLibrary.Common.AppUtils.CreateDBHelper())
            {
                // 是否启用权限，默认打开
                bool enabledRights = hs.ContainsKey("EnabledRights") ? hs.GetValue<bool>("EnabledRights", true) : true;

                // These are positional arguments for P_CW_AtypeSelect. In order: mode, parent id
                // (empty), filter, user-code range, and operator id. An empty operator id is
                // passed when rights checking is off.
                object[] parms = {
                                     PageParams.GetValue<int>("Mode", 30),
                                     "",
                                     hs.GetValue<string>("FilterStr", "%"),
                                     PageParams.GetValue<string>("BeginUserCode", ""),
                                     PageParams.GetValue<string>("EndUserCode", ""),
                                     enabledRights ? ServerCommonLibrary.Common.CurrentUser.GetCurrentUserId() : string.Empty
                                 };
                DataTable atypeTable = db.ExecuteProcedure("P_CW_AtypeSelect", parms);
                HashObject param = new HashObject();
                // Mode defaults to 30 here, not to 0 as in Initialize. This value decides whether
                // FilterAssis may skip filtering.
                param["PMode"] = PageParams.GetValue<int>("Mode", 30);
                param["CheckAssis"] = PageParams.GetValue<string>("CheckAssis", "0000000000");
                // Returns true when at least one row survives the assistant-accounting filter.
                // FilterAssis removes rows from atypeTable itself.
                return (this.FilterAssis(atypeTable, param)).Rows.Count > 0;
            }
        }

        /// <summary>
        /// 系统参数查询 客户端使用
        /// </summary>
        /// <param name="conId">系统参数ID</param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public bool CheckSysCon(int conId)
        {
            // This passes straight through to the shared system-setting lookup and adds no logic
            // of its own.
            return ServerCommonLibrary.Common.CommonFunc.GetSysCon(conId);
        }

        /// <summary>
        /// Checks the current user's permission for a function id, passing straight through to the
        /// shared helper.
        /// </summary>
        [WebMethod, NeedSyncProxy]
        public bool GetLimit(int functionId)
        {
            return ServerCommonLibrary.Common.CommonFunc.GetLimit(functionId);
        }

        /// <summary>
        /// 匹配Atype
        /// </summary>
        /// <param name="operateMode"></param>
        /// <param name="filter"></param>
        /// <param name="assistantFlag"></param>
        /// <returns></returns>
        [WebMethod, NeedSyncProxy]
        public IHashObject MatchAType(int operateMode, string filter, string assistantFlag, bool includeClass, bool enabledRights)
        {
            using (var db = ServerCommonLibrary.Common.AppUtils.CreateDBHelper())
            {
                // These are the same six inputs LoadAtype passes positionally, here given as named
                // parameters.
                db.AddParameter("@prm_Mode", operateMode);
                db.AddParameter("@prm_Parid", "");
                db.AddParameter("@prm_FiltStr", filter);
                db.AddParameter("@BeginUserCode", "");
                db.AddParameter("@EndUserCode", "");
                db.AddParameter("@OperatorId", enabledRights ? ServerCommonLibrary.Common.CurrentUser.GetCurrentUserId() : string.Empty);

                DataTable atypeTable = db.ExecuteProcedure("P_CW_AtypeSelect");
                HashObject param = new HashObject();
                param["PMode"] = operateMode;
                param["CheckAssis"] = assistantFlag;
                DataTable todotable = this.FilterAssis(atypeTable, param);

                // A result is returned only when exactly one row survives filtering. Both zero and
                // several matches give null, so the client must let the user choose.
                if (todotable.Rows.Count == 1)
                {
                    // 有且只能有一个直接返回
                    DataRow toshow = todotable.Rows[0];
                    // Only this fixed set of columns is copied to the client. Any other column in
                    // the row is not sent.
                    IHashObject r = new HashObject();
                    r["typeid"] = toshow["typeid"];
                    r["usercode"] = toshow["usercode"];
                    r["fullname"] = toshow["fullname"];
                    r["direction"] = toshow["direction"];
                    r["sonnum"] = toshow["sonnum"];
                    r["namepy"] = toshow["namepy"];
                    r["comment"] = toshow["comment"];
                    r["checkbtype"] = toshow["checkbtype"];
                    r["checkclient"] = toshow["checkclient"];
                    r["checkdep"] = toshow["checkdep"];
                    r["checketype"] = toshow["checketype"];
                    r["checkwaibi"] = toshow["checkwaibi"];
                    r["checkwaibiid"] = toshow["checkwaibiid"];
                    r["checkmtype"] = toshow["checkmtype"];
                    r["checkmtypeid"] = toshow["checkmtypeid"];
                    r["checkqty"] = toshow["checkqty"];
                    r["qtyunit"] = toshow["qtyunit"];
                    r["checkjtype"] = toshow["checkjtype"];
                    r["checkcash"] = toshow["checkcash"];
                    r["pathname"] = toshow["pathname"];
                    return r;
                }
                else
                {
                    return null;
                }
            }
        }

        [WebMethod]
        public bool CheckParent(string typeid)
        {
            using (var db = ServerCommonLibrary.Common.AppUtils.CreateDBHelper())
            {
                db.AddParameter("@typeid", typeid);
                string sql = "select sonnum from atype where typeid = @typeid";
                int num = db.ExecuteIntSQL(sql);
                // Returns true when the item has no children (sonnum is 0), so only leaf items
                // pass.
                return  num == 0 ? true : false;
            }
        }

        /// <summary>
        /// This is the deepest level GetAtypeTree builds: levels 2 to 10 under each class node. It
        /// is also stored as sonnum on synthetic root nodes.
        /// </summary>
        private const Int32 AtypeMaxLeveal = 10;

        /// <summary>
        /// Set only in Initialize from the CheckAssis page parameter.
        /// </summary>
        private string assistantFlag;

        [WebMethod]
        public DbTreeDataSource GetTree(HashObject atypeParam)
        {
            DbTreeDataSource result = new DbTreeDataSource(null, "", "", "", "");
            DataTable dataTable = DoQuery(atypeParam);

            DbTreeDataSource tree;
            // In bill mode, rows hang under bsParid; otherwise they hang under Parid. Both use
            // "00000" as the root key. FilterAssis may already have copied bsParid into Parid.
            if (atypeParam["BillMode"].ToString().ToUpper().Equals("BILL"))
                tree = new DbTreeDataSource(dataTable, "bsFullName", "TypeID", "bsParid", "00000");
            else
                tree = new DbTreeDataSource(dataTable, "bsFullName", "TypeID", "Parid", "00000");

            // The root children are copied into an empty wrapper node, so the caller gets a tree
            // without a data row at its top.
            result.ChildNodes.AddRange(tree.ChildNodes.GetRange(0, tree.ChildNodes.Count));

            return result;
        }

        [WebMethod]
        public TreeNodeData GetAllTree(HashObject atypeParam, string assis)
        {
            TreeNodeData tree = new TreeNodeData();
            HashObject param = new HashObject();
            // "AAAAA" is the typeid of the invisible root node above all branches.
            param.Add("typeid", "AAAAA");
            tree.Data = param;

            // PMode is read as a string, so the int 0 stored by Initialize has to read back as "0"
            // for the "常用" branch to appear.
            if (atypeParam.GetValue<string>("PMode") == "0")
            {
                //获取常用
                tree.AddChild(GetStapleTree(atypeParam, assis));
            }

            string acPDBName = ServerCommonLibrary.Common.CurrentUser.GetCurrentPubDBName();
            // Account classes are cached per public database name and loaded only on first use.
            // The following TryGetValue relies on that load having filled the entry.
            if (!ServerCommonLibrary.Common.SysDef.AtypeClass.ContainsKey(acPDBName))
                ServerCommonLibrary.Common.CommonFunc.LoadAtypeClass(acPDBName);
            List<ServerCommonLibrary.Common.TAtypeClass> actList;
            ServerCommonLibrary.Common.SysDef.AtypeClass.TryGetValue(acPDBName, out actList);

            // The loop starts at index 1, so the first entry of the class list never becomes a
            // branch.
            for (int i = 1; i < actList.Count; i++)
            {
                ServerCommonLibrary.Common.TAtypeClass act = actList[i];
                // One class may cover several top-level type ids, for example "00001,00002". A
                // subtree is built for each id.
                string[] treeTypeID = act.acTypeID.Split(',');
                TreeNodeData[] childAct = new TreeNodeData[treeTypeID.Length];
                for (int j = 0; j < childAct.Length; j++)
                {
                    childAct[j] = GetAtypeTree(atypeParam, treeTypeID[j], act.acName, assis);
                }

                // The children of every later subtree are merged under the first one. The class
                // then shows as a single node, for example with both "00001" and "00002" items
                // under it.
                for (int k = 1; k < childAct.Length; k++)
                {
                    if (childAct[k] == null) continue;
                    childAct[0].ChildNodes.AddRange(childAct[k].ChildNodes.GetRange(0, childAct[k].ChildNodes.Count));
                }
                tree.AddChild(childAct[0]);
            }

            return tree;
        }

        [WebMethod]
        public void SetCommonAtype(string atypeid , int isDel)
        {
            object[] parms=new object[] 
                { 
                    atypeid ,
                    ServerCommonLibrary.Common.CurrentUser.GetCurrentUserId(),
                    isDel
                };

            // The item id, the current user and isDel are passed positionally to the stored
            // procedure, which adds or removes the item from the user's common list.
            ServerCommonLibrary.Proc.BaseInfoProc.P_CW_SetCommonAtype(parms);
        }

        [WebMethod]
        public TreeNodeData GetStapleTree(HashObject atypeParam, string assis)
        {
            HashObject para = new HashObject();
            // "CCCCC" is a synthetic typeid and user code for the "常用" node. No real account row
            // is expected to carry it.
            para["typeid"] = "CCCCC";
            para["sonnum"] = AtypeMaxLeveal;
            para["usercode"] = "CCCCC";
            para["direction"] = "0";
            para["fullname"] = "常用";
            TreeNodeData tData = new TreeNodeData("常用", para);

            HashObject atypeParam2 = new HashObject();
            // PMode "-1" together with the current user id as ParId asks the query for that user's
            // common items. The list is not restricted by any filter text ("%").
            atypeParam2["PMode"] = "-1";
            atypeParam2["ParId"] = ServerCommonLibrary.Common.CurrentUser.GetCurrentUserId();
            atypeParam2["FilterStr"] = "%";
            atypeParam2["CheckAssis"] = assis;
            atypeParam2["EnabledRights"] = atypeParam.GetValue<bool>("EnabledRights", true);

            DataTable dataTable2 = DoQuery(atypeParam2);
            // Common items are added as a flat list of direct children, with no level structure.
            foreach (DataRow row in dataTable2.Rows)
                tData.AddChild(row["bsFullName"].ToString(), row);

            return tData;
        }

        private TreeNodeData GetAtypeTree(HashObject atypeParam, string atypeid, string text, string assis)
        {
            // Entry n of this list holds the nodes built at level n+1. Entry 0 holds only the
            // class node.
            IList<TreeNodeData[]> currentTreeNodeList = new List<TreeNodeData[]>();
            TreeNodeData[] currentTreeNode = new TreeNodeData[1];
            HashObject para = new HashObject();
            para["typeid"] = atypeid;
            para["sonnum"] = AtypeMaxLeveal;
            para["usercode"] = "";
            para["direction"] = "0";
            para["fullname"] = text;
            TreeNodeData tData = new TreeNodeData(text, para);
            currentTreeNode[0] = tData;
            currentTreeNodeList.Add(currentTreeNode);

            string ParId = atypeParam.GetValue<String>("ParId") == null ? string.Empty : atypeParam.GetValue<String>("ParId");

            // This compares ParId and the class id over their shared prefix length. Example: ParId
            // "0000100003" against atypeid "00001" compares 5 chars and matches. ParId "00002"
            // does not, and the class node is returned with no children. An empty ParId gives
            // length 0, which always matches.
            int len = Math.Min(ParId.Length, atypeid.Length);
            if (ParId.Substring(0, len) != atypeid.Substring(0, len))
                return tData;

            HashObject atypeParam2 = new HashObject();
            atypeParam2["PMode"] = atypeParam.GetValue<String>("PMode");
            atypeParam2["ParId"] = atypeid;
            atypeParam2["FilterStr"] = atypeParam.GetValue<String>("FilterStr");
            atypeParam2["CheckAssis"] = assis;
            atypeParam2["EnabledRights"] = atypeParam.GetValue<bool>("EnabledRights", true);

            DataTable dataTable2 = DoQuery(atypeParam2);

            string filterStr = atypeParam.GetValue<String>("FilterStr");

            // 过滤条件为空，需要手工添加树形结构
            if ((String.IsNullOrEmpty(filterStr) || filterStr.Equals("%")) && assis.Equals("0000000000")) 
            {
                if (dataTable2.Rows.Count != 0)
                {
                    for (int i = 1; i < AtypeMaxLeveal; i++)
                    {
                        currentTreeNode = new TreeNodeData[0];
                        // The query is for rows at level i+1. Their parents were placed at level
                        // i, in currentTreeNodeList[i-1].
                        DataRow[] leveList = dataTable2.Select(String.Format("Leveal = {0}", i + 1));
                        int index = -1;
                        for (int k = 0; k < leveList.Length; k++)  //按层把树构建起来
                        {
                            IHashObject item = DbHelper.DataRowToObject(leveList[k]);
                            for (int j = 0; j < currentTreeNodeList[i - 1].Length; j++)
                            {
                                if (currentTreeNodeList[i - 1][j] == null) break;
                                // A row's parent typeid is its own typeid minus the last five
                                // characters. For example, "0000100002" hangs under "00001". A row
                                // whose parent was not placed at the previous level is dropped.
                                if ((currentTreeNodeList[i - 1][j].Data as HashObject).GetValue<string>("typeid", "") == item["typeid"].ToString().Substring(0, item["typeid"].ToString().Length - 5))
                                {
                                    index++;
                                    currentTreeNodeList[i - 1][j].AddChild(leveList[k]["bsFullName"].ToString(), item);
                                    // The level array grows by one slot for each placed row. index
                                    // tracks the last filled slot, so the next level can find the
                                    // new child node.
                                    TreeNodeData[] ret = new TreeNodeData[currentTreeNode.Length + 1];
                                    currentTreeNode.CopyTo(ret, 0);
                                    currentTreeNode = ret;
                                    currentTreeNode[index] = currentTreeNodeList[i - 1][j].ChildNodes[currentTreeNodeList[i - 1][j].ChildNodes.Count - 1] as TreeNodeData;
                                    break;
                                }
                            }
                        }
                        // An empty array is still added for a level with no rows. This keeps the
                        // list index in step with the level number up to AtypeMaxLeveal.
                        currentTreeNodeList.Add(currentTreeNode);
                    } //end for(int i=1;i<AtypeMaxLeveal;i++)
                }
                else
                {
                    //如果当前层没有任何数据,增加一个属性sonnum=1供图标符加号载入数据时使用
                    para["sonnum"] = 1;
                }
            }
            //filterStr != "" && filterStr != "%" 精确模糊查询与预览使用
            else
            {
                int rowsNum = dataTable2.Rows.Count;
                
                //首先判断是否是科目档案过滤，若是，并且查询出来的科目行数为1，则赋予节点父科目同几个科目的ParID相同，理由：显示的子科目不按照父科目查询出来显示。
                //建筑造价客户端在“其它代垫”里，，当用户输入科目过滤时，显示的树没有按照父科目显示出来，需求是按照父科目显示出来。
                
                //若是行数为1则赋值父科目id，给下面添加childnode准备条件
                if (rowsNum == 1)
                {
                    // With a single matching row, Parid is reset to the parent from bsParid. If
                    // that parent equals atypeid, the row attaches directly under the class node
                    // below.
                    dataTable2.Rows[0]["Parid"] = dataTable2.Rows[0]["bsParid"];
                }

                // DbTreeDataSource links rows by Parid starting from atypeid. Rows whose parent
                // chain never reaches atypeid will not appear.
                DbTreeDataSource tree = new DbTreeDataSource(dataTable2, "bsFullName", "TypeID", "Parid", atypeid);
                tData.ChildNodes.AddRange(tree.ChildNodes);
                
                
            }
            return tData;
        }

        private TreeNodeData FindParrentNode(string parId, TreeNodeData nodeData)
        {
            TreeNodeData currentTreeNodeData = null;
            // Returns the node itself when its typeid matches. Otherwise it looks at each child
            // carrying a HashObject and recurses into those whose own typeid does not match.
            if (parId == (nodeData.Data as HashObject).GetValue<string>("typeid", ""))
                return nodeData;
            else
            {
                foreach (TreeNodeData child in nodeData.ChildNodes)
                {
                    IHashObject obj = child.Data as HashObject;
                    if (obj != null)
                    {
                        if (parId == obj.GetValue<string>("typeid", ""))
                            currentTreeNodeData = child;
                        else
                            currentTreeNodeData = FindParrentNode(parId, child);
                    }
                }
                return currentTreeNodeData;
            }
        }

        private DataTable DoQuery(HashObject atypeParam)
        {
            DataTable dataTable;
            // Rights checking is on when the key is missing. When it is off, an empty operator id
            // is sent instead of the current user's id.
            bool enabledRights = atypeParam.GetValue<bool>("EnabledRights", true);
            object[] parms = new object[] {  atypeParam["PMode"],
                    atypeParam["ParId"], atypeParam["FilterStr"], this.PageParams.GetValue<String>("BeginUserCode", "")
                    , this.PageParams.GetValue<String>("EndUserCode", ""), enabledRights ? ServerCommonLibrary.Common.CurrentUser.GetCurrentUserId() : string.Empty};
            // Parameter order must match P_BS_CW_AtypeSelect: mode, parent, filter, begin code,
            // end code, operator. The user-code range always comes from the page, not from
            // atypeParam.
            dataTable = ServerCommonLibrary.Proc.BaseInfoProc.P_BS_CW_AtypeSelect(parms);
            
            // The same hash supplies PMode and CheckAssis to FilterAssis. Callers that omit
            // CheckAssis get no flag-based removal.
            return this.FilterAssis(dataTable, atypeParam);
        }

        /// <summary>
        /// 辅助核算处理
        /// </summary>
        /// <param name="atypeTable"></param>
        /// <param name="atypeParam"></param>
        /// <returns></returns>
        private DataTable FilterAssis(DataTable atypeTable, HashObject atypeParam)
        {
            string assis = atypeParam.GetValue<string>("CheckAssis", "");
            // Short flag strings are padded to at least 8 characters so CheckAssis can index
            // positions 0 to 7. For example, "" becomes "00000000" and "1" becomes "10000000". A
            // 10-character string is left as is.
            for(int i = assis.Length;i < 8;i++)
            {
                assis += "0";
            }

            string pMode = atypeParam.GetValue<string>("PMode","");

            //判断 如果assis值是"0000000000" 且不是辅助单据 则不需过滤辅助核算
            if (assis.IndexOf("1") == -1 && ServerCommonLibrary.Common.CommonFunc.CheckExists(pMode, "0"))
                return atypeTable;

            for (int i = 0; i < atypeTable.Rows.Count; i++)
            {
                DataRow row = atypeTable.Rows[i];
                // The table is changed in place. After a removal, i is stepped back so the row
                // that shifted into slot i is checked next.
                if (CheckAssis(assis.ToCharArray(0,assis.Length), row))
                {
                    atypeTable.Rows.Remove(row);
                    i--;
                }
                else
                {
                    // Kept rows have Parid replaced by bsParid, so later tree building uses the
                    // bsParid column.
                    atypeTable.Rows[i]["Parid"] = atypeTable.Rows[i]["bsParid"];
                }
            }
            return atypeTable;
        }

        private bool CheckAssis(char[] assis, DataRow item)
        {
            // Returns true (remove the row) when a required flag is '1' but the row lacks that
            // check. Positions 0 to 6 are Etype, Btype, Client, Dep, Mtype, Qty and WaiBi.
            // Position 7 keeps only leaf rows (sonnum "0"). For example, "1000000000" removes rows
            // whose CheckEtype reads "False". Characters at positions 8 and 9 are never read.
            return ((item["CheckEtype"].ToString() == "False") && assis[0] == '1') ||
                ((item["CheckBtype"].ToString() == "False") && assis[1] == '1') ||
                ((item["CheckClient"].ToString() == "False") && assis[2] == '1') ||
                ((item["CheckDep"].ToString() == "False") && assis[3] == '1') ||
                ((item["CheckMtype"].ToString() == "False") && assis[4] == '1') ||
                ((item["CheckQty"].ToString() == "False") && assis[5] == '1') ||
                ((item["CheckWaiBi"].ToString() == "False") && assis[6] == '1') ||
                (item["sonnum"].ToString() != "0" && assis[7] == '1');
        }

        [WebMethod]
        public System.Data.DataTable CheckIsAdd(string typeid)
        { 
            // Returns whatever table P_BS_AtypeIsUsed produces for the type id, without further
            // processing.
            return ServerCommonLibrary.Proc.BaseInfoProc.P_BS_AtypeIsUsed(typeid);
        }

        [WebMethod, NeedSyncProxy]
        public int GetLeveal(string atypeid)
        {
            using (var db = ServerCommonLibrary.Common.AppUtils.CreateDBHelper())
            {
                db.AddParameter("@atypeid", atypeid);
                DataTable result = db.ExecuteSQL(@"Select Leveal From AtypeCW Where typeid = @atypeid");
                if (result.Rows.Count > 0)
                    return Int32.Parse(result.Rows[0][0].ToString());
            }
            // -1 means no AtypeCW row has this typeid.
            return -1;
        }

        [WebMethod, NeedSyncProxy]
        public bool CheckAtypeIsStock(string ptypeid)
        {
            using (var db = ServerCommonLibrary.Common.AppUtils.CreateDBHelper())
            {
                db.AddParameter("@ptypeid", ptypeid);
                // Counts goods-property rows whose PATYPEID is the given id. Any count above zero
                // makes the item count as a stock account.
                int goodsPropNum = db.ExecuteIntSQL("SELECT COUNT(1) FROM T_GOODSPROP WHERE PATYPEID = @ptypeid");
                return goodsPropNum > 0;
            }
        }
    }
}
