/*
 * Backs the bill-format configuration page. Unless a vchtype page parameter is given, Initialize
 * builds a tree of configurable bill types: standard ones from GetVchtype and plug-in ones from
 * T_Inf_PlugIn_Vchtype. The web methods read a bill type's tabs and column layout. They write back
 * title and column visibility, required flags, names, totals, decimals and column types. Updates
 * choose between the plug-in T_Inf_PlugIn_* tables and the standard T_Jxc_* tables through
 * CheckIsPlugInVchtype, which runs on the caller's DbHelper.
 */
namespace IndustryTradeServer.SysMaintainManage.BusinessManage
{
    using Galbenia.Web;
    using Galbenia.Web.Ajax;
    using Galbenia.Web.Script;
    using Galbenia.XiWa;
    using ServerCommonLibrary.Common;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Web;

    public class VchGridConfigService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();

            // When vchtype is passed, the tree is not built and vchList is published as null.
            if (!PageParams.ContainsKey("vchtype"))
            {
                LoadTreeData();
            }
            else
            {
                Context["vchList"] = null;
            }
        }

        /// <summary>
        /// 加载树格式数据
        /// </summary>
        public void LoadTreeData()
        {
            // The tree is built in two passes over rows sorted by TypeId. treeNode holds one slot
            // per level: slot 0 is the root node, and slot k holds the level-k node most recently
            // found as parent. A row at level n looks up its ParId among the children of slot n-2,
            // stores the match in slot n-1 and adds itself under it, so a parent must already be
            // in the tree when its child arrives.
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                ServerCommonLibrary.Common.VchType vchType = new ServerCommonLibrary.Common.VchType();
                TreeNodeData treeNodeData = new TreeNodeData();
                TreeNodeData[] treeNode = null;

                HashObject rootData = new HashObject();
                rootData["id"] = "00000"; //根节点TypeId
                // Five slots cover Leveal values 1 to 5, since a row at level n uses slots n-1 and
                // n-2. For example, a level-3 row with ParId P is placed under the child of slot 1
                // whose id is P.
                treeNode = new TreeNodeData[5];
                treeNode[0] = treeNodeData.AddChild("单据格式配置", rootData);

                DataTable tbNode = GetDataFromDB(dbHelper);

                for (int i = 0; i < tbNode.Rows.Count; i++)
                {
                    HashObject obj = new HashObject();
                    obj["id"] = tbNode.Rows[i]["typeid"].ToString();
                    obj["vchtype"] = tbNode.Rows[i]["vchtype"].ToString();
                    string strText = tbNode.Rows[i]["name"].ToString();
                    string strParId = tbNode.Rows[i]["ParId"].ToString();
                    int nLeveal = AppUtils.ToInt32(tbNode.Rows[i]["leveal"]);
                    if (nLeveal == 1)
                    {
                        // Level-1 rows go straight under the root, whatever their ParId.
                        treeNode[0].AddChild(strText, obj);
                    }
                    else
                    {
                        treeNode[nLeveal - 1] = treeNode[nLeveal - 2] == null ? null : this.FindParrentNode(strParId, treeNode[nLeveal - 2]);
                        // When no parent is found the slot is set to null and the row is dropped,
                        // and so is any later row at the next level that relies on this slot.
                        if (treeNode[nLeveal - 1] != null)
                            treeNode[nLeveal - 1].AddChild(strText, obj);
                    }
                }

                // Only plug-in bill types of main version BS that are marked CanSet are listed, in
                // TypeId order.
                string sqlPlugIn = "Select ParId, TypeId, FullName, Leveal, Sonnum, Vchtype From T_Inf_PlugIn_Vchtype Where CanSet = 1 and MainVersion = @MainVersion Order By TypeId";
                dbHelper.AddParameter("@MainVersion", "BS");
                tbNode = (DataTable)dbHelper.ExecuteSQL(sqlPlugIn);
                // Plug-in rows join the same tree, and the slots left by the first pass stay in
                // effect. A plug-in row can therefore find its parent among the standard nodes
                // already added.
                for (int i = 0; i < tbNode.Rows.Count; i++)
                {
                    HashObject obj = new HashObject();
                    obj["id"] = tbNode.Rows[i]["typeid"].ToString();
                    obj["vchtype"] = tbNode.Rows[i]["vchtype"].ToString();
                    // Plug-in rows use FullName as the node text, while standard rows use Name.
                    string strText = tbNode.Rows[i]["fullname"].ToString();
                    string strParId = tbNode.Rows[i]["ParId"].ToString();
                    int nLeveal = AppUtils.ToInt32(tbNode.Rows[i]["leveal"]);
                    if (nLeveal == 1)
                    {
                        treeNode[0].AddChild(strText, obj);
                    }
                    else
                    {
                        treeNode[nLeveal - 1] = treeNode[nLeveal - 2] == null ? null : this.FindParrentNode(strParId, treeNode[nLeveal - 2]);
                        if (treeNode[nLeveal - 1] != null)
                            treeNode[nLeveal - 1].AddChild(strText, obj);
                    }
                }
                
                // The published object is the holder node; its single child is the root node added
                // above.
                Context["vchList"] = treeNodeData;

                treeNodeData = null;
                treeNode = null;
            }
        }

        private DataTable GetDataFromDB(Galbenia.Web.Script.DbHelper dbHelper)
        {
            // Lists standard bill types, excluding root TypeId 00000, that are not deleted, have
            // VchType below 1000 and inputn = 1, and are of version em, e or xj. When IsCMSQ
            // holds, a fixed set of VchType values is also excluded. strwhere begins with and, so
            // it is appended to the WHERE clause as it stands.
            string strwhere = "";
            if (CommonFunc.IsCMSQ())
                strwhere += " and VchType not in (-5009, -5010, -5011, 178, 206, 207,211, 212, 213, 214,178, 188) ";

            string sql = string.Format(@"Select ParId,typeid,FullName,leveal,sonnum,VchType,Name from dbo.GetVchtype() 
                                             where  typeid<>'00000' and Deleted = 0 AND VchType < 1000 AND 
                                             inputn = 1 and  version in('em','e','xj') {0}
                                             order by typeid", strwhere);
            return dbHelper.ExecuteSQL(sql) as DataTable;
        }

        [WebMethod, NeedSyncProxy]
        public bool CheckHashRelation(int vchtype)
        {
            // A vchtype of 0 is reported as related without running a query.
            if (vchtype == 0)
                return true;

            DbHelper dbHelper = AppUtils.CreateDBHelper();
            try
            {
                dbHelper.AddParameter("@vchtype", vchtype);
                // The result is true when RelationBasicType has at least one row for the vchtype.
                return dbHelper.ExecuteIntSQL(
                    "SELECT count(1) as c FROM RelationBasicType WHERE VchType = @vchtype") > 0;
            }
            finally
            {
                if (dbHelper != null)
                    dbHelper.Dispose();
            }
        }

        /// <summary> 递归查找Type节点 </summary>
        /// <param name="parId">父节点类型ID</param>
        /// <param name="nodeData">TreeNode</param>
        private TreeNodeData FindParrentNode(string parId, TreeNodeData nodeData)
        {
            TreeNodeData node = null;
            // Only the direct children of nodeData are scanned, not deeper levels. The first child
            // whose id equals parId is returned; if none matches, the result is null, which
            // LoadTreeData treats as a missing parent.
            for (int i = 0; i < nodeData.ChildNodes.Count; i++)
            {
                TreeNodeData item = (TreeNodeData)nodeData.ChildNodes[i];
                HashObject ht = (HashObject)item.Data;
                if (ht["id"].ToString() == parId)
                {
                    node = item;
                    break;
                }
            }

            return node;
        }

        [WebMethod, NeedSyncProxy]
        public DataTable GetBillTabConfig(int vchtype, bool FIsPlugInVchtype)
        {
            // The plug-in flag picks the tab table; both queries return the same columns ordered
            // by TabOrder.
            string sql = "select Vchtype, TabName, DataArea, TabType, DefaultShow from T_Jxc_BillTabConfig where vchtype = @vchtype order by TabOrder";
            if (FIsPlugInVchtype)
                sql = "select Vchtype, TabName, DataArea, TabType, DefaultShow from T_Inf_PlugIn_BillTabConfig where vchtype = @vchtype order by TabOrder";
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            { 
                dbHelper.AddParameter("@vchtype", vchtype);
                return dbHelper.ExecuteSQL(sql) as DataTable;
            }
        }

        [WebMethod, NeedSyncProxy]
        public bool IsPlugInVchtype(int AVchtype)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                return CheckIsPlugInVchtype(dbHelper, AVchtype);
            }
        }

        [WebMethod, NeedSyncProxy]
        public bool CanSetFormula(int AVchtype)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The result is true when the type is a standard bill type in T_Gbl_Vchtype, or a
                // plug-in type whose SetFormula is 1.
                string sql = @"if exists(Select 1 From T_Gbl_Vchtype Where Vchtype = @Vchtype)  or
                                  exists(Select 1 From T_Inf_PlugIn_Vchtype Where Vchtype = @Vchtype and SetFormula = 1)
                                    Select 1
                                Else
                                    Select 0";
                dbHelper.AddParameter("@Vchtype", AVchtype);
                return dbHelper.ExecuteIntSQL(sql) == 1;
            }
        }

        [WebMethod, NeedSyncProxy]
        public DataTable[] LoadVchConfig(int nVchtype, int nDataArea, int nTabType, bool IsPlugInVchtype)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@nTabType", nTabType);
                dbHelper.AddParameter("@nDataArea", nDataArea);
                dbHelper.AddParameter("@VchType", nVchtype);
                dbHelper.AddParameter("@IsPlugInVchtype", IsPlugInVchtype ? 1 : 0);
                // dts[1] stays null unless nTabType is 2, so callers get a second table only for
                // that tab type.
                DataTable[] dts = new DataTable[2];
                dts[0] = (DataTable)dbHelper.ExecuteProcedure("P_XIWA_LoadVchConfig");
                if (nTabType == 2) //自定义项
                {
                    // The second procedure takes the bill type as @nVchType instead of @VchType.
                    dbHelper.AddParameter("@nVchType", nVchtype);
                    dbHelper.AddParameter("@nDataArea", nDataArea);
                    dts[1] = (DataTable)dbHelper.ExecuteProcedure("P_Jxc_GetFreeDomConfig");
                }

                return dts;
            }
        }

        private bool CheckIsPlugInVchtype(DbHelper dbHelper, int AVchtype)
        {
            // Only plug-in rows of main version BS count, the same filter the tree uses for its
            // plug-in list. The DbHelper belongs to the caller, so the check and the update that
            // follows share one helper.
            string strSql = @"if exists(Select 1 From T_Inf_PlugIn_Vchtype Where Vchtype = @Vchtype AND MainVersion = 'BS') 
                                Select 1 
                            Else 
                                Select 0";
            dbHelper.AddParameter("@Vchtype", AVchtype);
            return dbHelper.ExecuteIntSQL(strSql) == 1;
        }

        [WebMethod]
        public void UpdateTitleVisible(string vchType, string dataType, int visible)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql;
                // vchType arrives as a string. It is converted to int only for the plug-in check
                // and is passed to the update as the original string.
                if (CheckIsPlugInVchtype(dbHelper, AppUtils.ToInt32(vchType)))
                    sql = "Update T_Inf_PlugIn_VchTitle Set Visible = @Visible where vchtype = @VchType and datatype = @DataType";
                else
                    sql = "Update T_Jxc_VchTitle Set Visible = @Visible where vchtype = @VchType and datatype = @DataType";

                dbHelper.AddParameter("@Visible", visible);
                dbHelper.AddParameter("@VchType", vchType);
                dbHelper.AddParameter("@DataType", dataType);
                dbHelper.ExecuteNonQuerySQL(sql);
            }
        }

        [WebMethod]
        public void UpdateTitleRequired(string vchType, string dataType, int required)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql;
                if (CheckIsPlugInVchtype(dbHelper, AppUtils.ToInt32(vchType)))
                    sql = "Update T_Inf_PlugIn_VchTitle Set required = @required where vchtype = @VchType and datatype = @DataType";
                else
                    sql = "Update T_Jxc_VchTitle Set required = @required where vchtype = @VchType and datatype = @DataType";

                dbHelper.AddParameter("@required", required);
                dbHelper.AddParameter("@VchType", vchType);
                dbHelper.AddParameter("@DataType", dataType);
                dbHelper.ExecuteNonQuerySQL(sql);
            }
        }

        [WebMethod]
        public void UpdateFildVisible(string vchType, string cmXwcolumnNo, int visible, int nDataArea)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql;
                // Column visibility also filters on DataArea, so the same column in another data
                // area keeps its setting.
                if (CheckIsPlugInVchtype(dbHelper, AppUtils.ToInt32(vchType)))
                    sql = "Update T_Inf_PlugIn_VchColumn Set Visible = @Visible where vchtype = @VchType and CMXwColumnNo = @CMXwColumnNo and DataArea = @DataArea";
                else
                    sql = @"Update T_Jxc_VchColumn Set Visible = @Visible where vchtype = @VchType and CMXwColumnNo = @CMXwColumnNo 
                                and DataArea = @DataArea";

                dbHelper.AddParameter("@Visible", visible);
                dbHelper.AddParameter("@VchType", vchType);
                dbHelper.AddParameter("@CMXwColumnNo", cmXwcolumnNo);
                dbHelper.AddParameter("@DataArea", nDataArea);
                dbHelper.ExecuteNonQuerySQL(sql);
            }
        }

        //修改表体和表尾公共字段显示/隐藏
        [WebMethod]
        public void UpdateSameFieldVisible(System.Collections.IList param, int nDataArea)
        {
            // Every item uses the shared nDataArea, and each update opens its own DbHelper through
            // UpdateFildVisible. A missing visible value defaults to 0.
            foreach (IHashObject ihashObject in param)
                UpdateFildVisible(ihashObject.GetValue<string>("vchtype"), ihashObject.GetValue<string>("cmxwcolumnno"), ihashObject.GetValue<int>("visible", 0), nDataArea);
        }

        [WebMethod]
        public void UpdateBillTotal(IHashObject param)
        {
            // The flag is stored as T or F. For example, columnname FreeDom3 with billtotal true
            // writes T to the system value UserDefine3_Total.
            string billTotalStr = "F";
            if (param.GetValue<bool>("billtotal"))
                billTotalStr = "T";

            string colName = param.GetValue<string>("columnname").Replace("FreeDom", "UserDefine") + "_Total";
            CommonFunc.SetSysValue(colName, billTotalStr);
        }

        /// <summary> 修改自定义项保留小数位 </summary>
        /// <param name="param"></param>
        [WebMethod]
        public void UpdateDec(IHashObject param)
        {
            // For example, columnname FreeDom3 becomes the key UserDefine3_Dec; digits defaults to
            // 2 when absent.
            string colName = param.GetValue<string>("columnname").Replace("FreeDom", "UserDefine") + "_Dec";
            CommonFunc.SetSysValue(colName, param.GetValue<string>("digits", "2"));
        }

        [WebMethod]
        public void UpdateTitleName(string vchType, string dataType, string name)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql;
                if (CheckIsPlugInVchtype(dbHelper, AppUtils.ToInt32(vchType)))
                    sql = "Update T_Inf_PlugIn_VchTitle Set FieldNameo = @FieldNameo where vchtype = @VchType and datatype = @DataType";
                else
                    sql = "Update T_Jxc_VchTitle Set FieldNameo = @FieldNameo where vchtype = @VchType and datatype = @DataType";

                dbHelper.AddParameter("@FieldNameo", name);
                dbHelper.AddParameter("@VchType", vchType);
                dbHelper.AddParameter("@DataType", dataType);
                dbHelper.ExecuteNonQuerySQL(sql);
            }
        }

        /// <summary> 修改插件單據表頭字段名稱 </summary>
        /// <param name="vchType">單據類型</param>
        /// <param name="CMXwColumnNo">修改的字段</param>
        /// <param name="name">字段名稱</param>
        [WebMethod]
        public void UpdatePlugInFieldName(string vchType, string CMXwColumnNo, string name)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // Only the plug-in column table changes, and only rows in data area 0 for that
                // bill type.
                string sql = "Update T_Inf_PlugIn_VchColumn Set fieldnameo = @FieldNameo where CMXwColumnNo = @CMXwColumnNo and VchType = @VchType and dataarea = 0";
                dbHelper.AddParameter("@FieldNameo", name);
                dbHelper.AddParameter("@CMXwColumnNo", CMXwColumnNo);
                dbHelper.AddParameter("@VchType", vchType);
                dbHelper.ExecuteNonQuerySQL(sql);
            }
        }

        [WebMethod]
        public void UpdateFildName(string vchType, string CMXwColumnNo, string name, int nDataArea, bool updateAll)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                string sql;
                // updateAll renames the column in every bill type and data area; vchType and
                // nDataArea are not used on this path.
                if (updateAll)
                {
                    sql = "Update T_Jxc_VchColumn Set fieldnameo = @FieldNameo where CMXwColumnNo = @CMXwColumnNo";
                    dbHelper.AddParameter("@FieldNameo", name);
                    dbHelper.AddParameter("@CMXwColumnNo", CMXwColumnNo);
                    dbHelper.ExecuteNonQuerySQL(sql);

                    // After the rename, CaptionStr is blanked in XW_GridFieldConfig for each
                    // module whose first four ModuleNo characters match the FunctionNo of a bill
                    // type that has any of the listed column numbers.
                    sql = @"Update XW_GridFieldConfig Set CaptionStr = '' Where Left(ModuleNo, 4) in (Select FunctionNo From T_Gbl_FunctionList
                            Where VchType in (Select Distinct(VchType) From T_Jxc_VchColumn Where CMXwColumnNo in (41, 42, 43, 44, 45, 80, 81, 82, 83, 84, 111, 112, 113, 114, 115, 116)))";
                    dbHelper.ExecuteNonQuerySQL(sql);
                }
                else
                {
                    sql = "Update T_Jxc_VchColumn Set fieldnameo = @FieldNameo where CMXwColumnNo = @CMXwColumnNo and VchType = @VchType and DataArea = @nDataArea";
                    dbHelper.AddParameter("@FieldNameo", name);
                    dbHelper.AddParameter("@CMXwColumnNo", CMXwColumnNo);
                    dbHelper.AddParameter("@VchType", vchType);
                    dbHelper.AddParameter("@nDataArea", nDataArea);
                    dbHelper.ExecuteNonQuerySQL(sql);

                    // On this path, only modules of the function whose Caption equals the bill
                    // name from GetBillName have CaptionStr blanked.
                    sql = @"Update XW_GridFieldConfig Set CaptionStr = '' 
                            Where Left(ModuleNo, 4) in (Select FunctionNo From T_Gbl_FunctionList Where Caption = @Caption)";
                    dbHelper.AddParameter("@Caption", GlobalStaticParams.GetBillName(AppUtils.ToInt32(vchType)));
                    dbHelper.ExecuteNonQuerySQL(sql);
                }
            }
        }

        [WebMethod]
        public bool CheckColumnBasicSelect(int vchtype, int columnno, int dataarea)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@vchtype", vchtype);
                dbHelper.AddParameter("@columnno", columnno);
                dbHelper.AddParameter("@dataarea", dataarea);
                // The result is true when a basic-select setting exists for this exact bill type,
                // column number and data area.
                return dbHelper.ExecuteIntSQL(@"IF EXISTS(SELECT 1 FROM T_GBL_FreeDomBasicSelect WHERE VchType = @vchtype
                                AND CMXwColumnNo = @columnno AND DataArea = @dataarea ) SELECT 1 ELSE SELECT 0 ") == 1;
            }
        }

        [WebMethod]
        public void DeleteBasicSelect(int columnno)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@columnno", columnno);
                // The basic-select rows for this column number are removed from every bill type
                // and data area.
                dbHelper.ExecuteNonQuerySQL("delete from T_GBL_FreeDomBasicSelect WHERE CMXwColumnNo = @columnno");
            }
        }

        [WebMethod]
        public void UpdateColumnType(int columnno, int columntype)
        {
            // Only columns 125 and 126 are handled, and any other number returns without a change.
            // Column 125 writes BillColumnType_Custom3 and column 126 writes
            // BillColumnType_Custom4.
            if (!ExtendFuc.In(columnno, new int[] { 125, 126 }))
                return;
            string colname = "BillColumnType_Custom3";
            if (columnno == 126)
                colname = "BillColumnType_Custom4";
            CommonFunc.SetSysValue(colname, columntype.ToString());
        }
    }
}
