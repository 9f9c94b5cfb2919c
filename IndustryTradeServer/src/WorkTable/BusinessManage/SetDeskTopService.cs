/*
 * Backs the page where a user arranges their desktop. Initialize publishes the currently selected
 * modules from P_OA_GetDeskTop and a module tree built from two rights tables. GetFunctionList
 * returns available functions for a limit class. SaveDeskModule rewrites the user's saved layout,
 * putting functions in T_OA_MyDesk and other tools in T_OA_MySoftWare, both keyed by the current
 * user id.
 */
using System;
using Galbenia.Web.Ajax;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using Galbenia.Web;
using Galbenia.Web.Script;
using Galbenia.XiWa;
using Galbenia.XiWa.Script;
using CommonServer.Report;
using ServerCommonLibrary;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;

namespace IndustryTradeServer.WorkTable.BusinessManage
{
    /// <summary>
    /// 我的桌面设置
    /// </summary>
    public class SetDeskTopService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();

            Context["useSelectModule"] = OASystemProc.P_OA_GetDeskTop(1, "0");
            Context["delSingle"] = "<";
            Context["delDouble"] = "<<";
            DisplayRightTree();
        }
        [WebMethod]
        public void SaveDeskModule(HashObjectList param)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string etypeId = CurrentUser.GetCurrentUserId();
                // Both of the user's tables are emptied before inserting, so the saved layout is
                // exactly the submitted list, and an empty list leaves nothing saved.
                string sqlRight = "Delete from T_OA_MyDesk where Etypeid = @EtypeId";
                dbHelper.AddParameter("@EtypeId", etypeId);
                dbHelper.ExecuteNonQuerySQL(sqlRight);

                sqlRight = "Delete from T_OA_MySoftWare where Etypeid = @EtypeId";
                dbHelper.AddParameter("@EtypeId", etypeId);
                dbHelper.ExecuteNonQuerySQL(sqlRight);

                // OrderNo is shared across both tables and grows by one per submitted item, so
                // list order survives the split. For example, functions 12 and 30 around one tool
                // are stored as MyDesk orders 1 and 3 and MySoftWare order 2.
                int OrderNo = 1;
                foreach (Galbenia.Web.Script.HashObject ht in param)
                {
                    // An item whose functionno is not positive is saved as a tool, with its
                    // caption, softpath and imagename each defaulting to an empty string.
                    if (ht.GetValue<int>("functionno") > 0)
                    {
                        sqlRight = @"insert into dbo.T_OA_MyDesk (Etypeid, FunctionNO, OrderNo) VALUES (@EtypeId, @FunctionNO, @OrderNo)";
                        dbHelper.AddParameter("@EtypeId", etypeId);
                        dbHelper.AddParameter("@FunctionNO", ht.GetValue<int>("functionno", 0));
                        dbHelper.AddParameter("@OrderNo", OrderNo);
                        dbHelper.ExecuteNonQuerySQL(sqlRight);
                    }
                    else
                    {
                        sqlRight = @"insert into dbo.T_OA_MySoftWare (Etypeid, SoftName, SoftPath, OrderNo, ImageName) 
                                VALUES (@EtypeId, @SoftName, @SoftPath, @OrderNo, @ImageName)";
                        dbHelper.AddParameter("@EtypeId", etypeId);
                        dbHelper.AddParameter("@SoftName", ht.GetValue<string>("caption", ""));
                        dbHelper.AddParameter("@SoftPath", ht.GetValue<string>("softpath", ""));
                        dbHelper.AddParameter("@OrderNo", OrderNo);
                        dbHelper.AddParameter("@ImageName", ht.GetValue<string>("imagename", ""));
                        dbHelper.ExecuteNonQuerySQL(sqlRight);
                    }
                    OrderNo++;
                }
            }
        }

        [WebMethod]
        public DataTable GetFunctionList(string szLimitClass)
        {
            return OASystemProc.P_OA_GetDeskTop(0, szLimitClass);
        }

        /// <summary>
        /// 右侧模块列表
        /// </summary>
        private void DisplayRightTree()
        {
            Galbenia.Web.Script.TreeNodeData NodeData = new Galbenia.Web.Script.TreeNodeData();
            string sqlRight = "";
            // IsCMSQ chooses between two fixed queries. Each unions rows of t_gbl_rightkind, minus
            // the listed ids and parents, with rows of T_OA_GBL_rightKind, ordered by orderno then
            // typeid. In the second query AND binds tighter than OR, so typeid '0000300018' is
            // kept regardless of the other filters.
            if (CommonFunc.IsCMSQ())

                sqlRight = @"Select  TypeID,Convert(int, TypeID) as ID, ParID,FullName,orderno
                        from    t_gbl_rightkind
                        where   typeid not in ('00000', '0000300017', '0000200006', '0000200007', '0000300005',
                                                '0000300006',
                                                '00001','00004','00005','00006','00008','00009','00011', '00007')
                                and parid not in( '00006')
                        union all 

                        Select  TypeID,Convert(int, TypeID) as ID, ParID,FullName,orderno  
						from T_OA_GBL_rightKind  where typeid not in('0001200001')
                                                order by orderno, typeid";
            else
                sqlRight = @"Select  TypeID,Convert(int, TypeID) as ID,
                                ParID,
		                        FullName,orderno
                        from    t_gbl_rightkind
                        where   typeid not in ( '00000','0000300017',
                                                '00001','00004','00005','00006','00008','00009','00011','00007', 
                                                '00013', '00002')
                                and parid not in( '00006', '00002' , '00003')
                                or typeid in('0000300018')
                        union all 

                        Select  TypeID,Convert(int, TypeID) as ID, ParID,FullName,orderno  
	                    from T_OA_GBL_rightKind  where typeid not in('0001200001')
                        order by orderno, typeid";
            using (DbHelper dbHelper = new DbHelper(AppUtils.ConnectionString))
            {
                DataTable dt = dbHelper.ExecuteSQL(sqlRight);
                DataRow[] drs;
                #region 添加模块列表
                // Select with no filter returns every row in table order, so rows are visited in
                // the query's orderno, typeid order.
                drs = dt.Select();
                foreach (DataRow dr in drs)
                {
                    Galbenia.Web.Script.HashObject ht = new Galbenia.Web.Script.HashObject();
                    ht["id"] = dr["typeid"].ToString();
                    string text = dr["FullName"].ToString();
                    string parId = dr["ParId"].ToString();
                    // FindParrentNode searches only the root's direct children. A row becomes a
                    // child only when its parent appeared earlier as a top-level node; any other
                    // row, including one whose parent is itself a child, is added at the root.
                    TreeNodeData find = FindParrentNode(parId, NodeData);
                    if (find == null)
                    {
                        NodeData.AddChild(text, ht);
                    }
                    else
                    {
                        find.AddChild(text, ht);
                    }
                }
                //添加常用工具模块
                HashObject ht1 = new HashObject();
                ht1["id"] = "-1";
                // The common tools node, with id "-1", is added after the loop, so no rights row
                // is attached under it.
                TreeNodeData tn = NodeData.AddChild("常用工具", ht1);
                #endregion

                Context["moduleList"] = NodeData;
            }           
        }

        /// <summary>
        /// 折叠菜单构建
        /// </summary>
        private TreeNodeData FindParrentNode(string parId, TreeNodeData nodeData)
        {
            TreeNodeData nd = null;

            // Linear scan that compares each child's id with parId as strings and returns the
            // first match, or null when none matches.
            for (int i = 0; i < nodeData.ChildNodes.Count; i++)
            {
                TreeNodeData node = (TreeNodeData)(nodeData.ChildNodes[i]);
                HashObject ht = (HashObject)node.Data;
                if (ht["id"].ToString() == parId)
                {
                    nd = node;
                    break;
                }
            }

            return nd;
        }
    }
}
