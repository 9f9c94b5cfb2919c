/*
 * Backs a page that sets, for each bill type, which basic-data selection each free-item column
 * uses. Initialize builds a tree of bill types from the database into the context and loads the
 * grid for bill type 34 as the first view. The client then asks GetGridData for other types and
 * posts changes to SaveVchType, and both hand off to SystemInfoProc procedures. OtherFormulaExist
 * checks that a free-item column is displayed in the bill before returning its saved selection.
 */
using System;
using System.Linq;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using System.Data;
using ServerCommonLibrary.Common;
using ServerCommonLibrary.Proc;
using System.Data.OleDb;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage
{
    public class FreeDomBasicSelectSetService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["Title"] = "单据自由项选择设置";

            LoadTreeData();
            Context["dataSource"] = GetGridData(34);
        }

        /// <summary>
        /// Builds the bill-type tree in one pass over rows ordered by typeid. nodes holds the top
        /// node and, for deeper rows, the parent most recently resolved at each level. A level-2
        /// row looks for its parent among the top node's children, and a level-3 row looks among
        /// the children of nodes[1]. This depends on the typeid order putting each parent before
        /// its children. A row whose parent is not found is left out, and so are the rows below it.
        /// The five entries cover levels 1 to 5.
        /// </summary>
        public void LoadTreeData()
        {
            TreeNodeData top = new TreeNodeData();
            TreeNodeData[] nodes = null;
            nodes = new TreeNodeData[5];
            nodes[0] = top;

            DataTable dt = GetDataFromDB();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                HashObject item = new HashObject();
                item["id"] = dt.Rows[i]["typeid"].ToString();   //typeid
                item["vchtype"] = dt.Rows[i]["vchtype"].ToString(); //单据类型

                // The node label comes from the Name column, even though the variable is called
                // fullname.
                string fullname = dt.Rows[i]["name"].ToString();
                string ParId = dt.Rows[i]["ParId"].ToString();
                int Leveal = AppUtils.ToInt32(dt.Rows[i]["leveal"]);

                if (Leveal == 1)
                {
                    nodes[0].AddChild(fullname, item);
                }
                else
                {
                    nodes[Leveal - 1] = nodes[Leveal - 2] == null ? null : FindParrentNode(ParId, nodes[Leveal - 2]);
                    if (nodes[Leveal - 1] != null)
                        nodes[Leveal - 1].AddChild(fullname, item);
                }
            }
            Context["vchList"] = top;
            top = null;
            nodes = null;
        }

        /// <summary>
        /// Searches only the node's direct children for one whose id equals parId, and returns null
        /// when none matches.
        /// </summary>
        private TreeNodeData FindParrentNode(string parId, TreeNodeData nodeData)
        {
            TreeNodeData data = null;

            for (int j = 0; j < nodeData.ChildNodes.Count; j++)
            {
                TreeNodeData nd = (TreeNodeData)nodeData.ChildNodes[j];
                HashObject item = (HashObject)nd.Data;

                if (item["id"].ToString() == parId)
                {
                    data = nd;
                    break;
                }
            }

            return data;
        }

        /// <summary>
        /// The query leaves out the root typeid, deleted types, codes of 1000 and above and a fixed
        /// list of bill types. It keeps only input bill types of the listed versions, and sCMSQ
        /// adds a further exclusion list when IsCMSQ holds.
        /// </summary>
        private DataTable GetDataFromDB()
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sCMSQ = "";

                // CMSQ暂时做禁用
                if (CommonFunc.IsCMSQ())
                    sCMSQ += " and VchType not in (-5009, -5010, -5011, 206, 207,211, 212, 213, 214, 178) ";

                string sql = string.Format(@"Select ParId,typeid,FullName,leveal,sonnum,VchType,Name from dbo.GetVchtype() 
                                             where  typeid<>'00000' and Deleted = 0 AND VchType < 1000 
                                            AND VchType not in (37, 38, 82, 81, 19, -5006, 4, 36, 66, 77, 83, 93, 170, 175, 191, 180, 185, 186, 144, 187) 
                                            AND inputn = 1 and  version in('em','e','xj') {0}
                                             order by typeid", sCMSQ);

                return dbHelper.ExecuteSQL(sql);
            }
        }

        /// <summary>
        /// 获取表格数据
        /// </summary>
        [WebMethod]
        public DataTable GetGridData(int vchtype)
        {
            return SystemInfoProc.P_XIWA_FreeDomBasicSelectSet(vchtype);
        }


        /// <summary>
        /// 保存单据数据
        /// </summary> 
        [WebMethod]
        public void SaveVchType(IHashObject param)
        {
            SystemInfoProc.P_XIWA_UpdateFreeDomBasicSelect(param);            
        }

        /// <summary>
        /// 用于验证往来列自由项是 单别列、单位列、职员列等是否已存在公式
        /// </summary>
        [WebMethod]
        public IHashObject OtherFormulaExist(string vchtype, int freeitem, string freeName)
        {
            // The data area checked is 1 for the bill types listed in the CASE and 0 for all
            // others, and the column must be displayed. When no row matches, CheckError gets a
            // message naming the bill and the free item. The second query returns the first saved
            // selection setting for that free item, or an empty hash.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string Sql = @"Select CMXwColumnNo from t_jxc_vchcolumn where vchtype = @VchType 
                                    and dataarea = CASE WHEN Vchtype in(171, 172, 174, 181, 182, 184) THEN 1 ELSE 0 END and display = 1 and CMXwColumnNo = @CMXwColumnNo";

                dbHelper.AddParameter("@VchType", vchtype);
                dbHelper.AddParameter("@CMXwColumnNo", freeitem);


                DataRow row = CommonFunc.ExecuteFirstRowSQL(dbHelper, Sql);

                CommonFunc.CheckError(row == null, "【{0}】没有【{1}】，不能对其设置。", GlobalStaticParams.GetBillName(int.Parse(vchtype)), freeName);

                // Only settings with an empty version or version 'BS', the one the saves write, are read.
                Sql = @"Select BasicType, ReturnTypeName From T_GBL_FreeDomBasicSelect Where (ISNULL(Version, '') = '' OR Version = 'BS') and Vchtype = @VchType and CMXwColumnNo = @FreeDom";
                dbHelper.AddParameter("@VchType", vchtype);
                dbHelper.AddParameter("@FreeDom", freeitem);

                return GetTableFirstRowToHashObject(dbHelper.ExecuteSQL(Sql));
            }
        }

        /// <summary>
        /// Turns a missing first row into an empty HashObject, so callers never handle null.
        /// </summary>
        private IHashObject GetTableFirstRowToHashObject(DataTable table)
        {
            IHashObject result = DbHelper.DataTableFirstRowToObject(table);

            return result == null ? new HashObject() : result;
        }
    }
}
