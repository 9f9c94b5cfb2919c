/*
 * Backs the bill audit settings page. GetLeftTree builds a tree of bill types: five fixed group
 * nodes, each filled with its bill types from P_Audit_GetVchtype, then plug-in bill types from
 * T_Inf_PlugIn_Vchtype hung under their parents by ParId. The other web methods read and change
 * audit settings for one vchtype at a time: switching auditing on or off, loading the grid
 * configuration, counting audit levels, copying settings between bill types, and replacing the
 * special-audit operators and departments stored in [AuditNdx-E]. InsertTsEtypes runs CheckData on
 * the submitted list before it deletes and re-inserts those rows.
 */
using ServerCommonLibrary.Proc;
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;
using Galbenia.XiWa.Script;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using ServerCommonLibrary.Common;

namespace IndustryTradeServer.SysMaintainManage.BusinessManage
{
    /// <summary>
    /// 单据审核设置
    /// </summary>
    public class BillAuditConfigService : PageService
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["Title"] = "单据审核设置";
            Context["tvListData"] = GetLeftTree();
            // The grid starts with the configuration for vchtype 34.
            Context["dataSource"] = GetGridData(34);
        }
        
        [WebMethod]
        public TreeNodeData GetLeftTree()
        {
            TreeNodeData tnData = new TreeNodeData();
            // AddNodeData returns the new group node, which LoadTreeData then fills with child
            // bill-type nodes read for that group's vchtype.
            LoadTreeData(AddNodeData(tnData, "采购类", 1, true, false));
            LoadTreeData(AddNodeData(tnData, "销售类", 2, true, false));
            LoadTreeData(AddNodeData(tnData, "库存类", 3, true, false));
            LoadTreeData(AddNodeData(tnData, "钱流类", 4, true, false));
            LoadTreeData(AddNodeData(tnData, "实物仓库", 7, true, false));
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                // The LEFT JOIN keeps plug-in bill types that have no AuditNdx row and reports
                // them with IsAudit 0. Only rows with AuditSet = 1 for the main version given
                // below are read, in TypeId order.
                string selectCommandText = @"Select a.ParId, a.TypeId, a.FullName, a.Leveal, a.Sonnum, a.Vchtype,
                                ISNULL(b.IsAudit, 0) AS IsAudit 
                                From T_Inf_PlugIn_Vchtype a Left Join AuditNdx b On a.Vchtype = b.Vchtype
                                Where a.AuditSet = 1 and a.MainVersion = @MainVersion Order By a.TypeId";

                dbHelper.AddParameter("@MainVersion", "BS");
                DataTable dtTemp = dbHelper.ExecuteSQL(selectCommandText);//加入插件单据

                // tnParent holds, at index Leveal - 1, the parent node found for the latest row at
                // that level.
                TreeNodeData[] tnParent = new TreeNodeData[5];

                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    HashObject hObjectParent = new HashObject();
                    hObjectParent["text"] = dtTemp.Rows[i]["fullname"].ToString();
                    hObjectParent["typeid"] = dtTemp.Rows[i]["typeid"].ToString();
                    hObjectParent["vchtype"] = dtTemp.Rows[i]["vchtype"].ToString();
                    // A plug-in row is a group when it has children (Sonnum > 0), and it counts as
                    // audited only when IsAudit equals 1.
                    hObjectParent["isGroup"] = (AppUtils.ToInt32(dtTemp.Rows[i]["sonnum"]) > 0);
                    hObjectParent["isAudit"] = (AppUtils.ToInt32(dtTemp.Rows[i]["isaudit"]) == 1);
                    string text = dtTemp.Rows[i]["fullname"].ToString();
                    string Parid = dtTemp.Rows[i]["ParId"].ToString();
                    int leveal = AppUtils.ToInt32(dtTemp.Rows[i]["Leveal"]);

                    // Level-1 rows become top-level nodes beside the five fixed groups. Deeper
                    // rows go under the node whose typeid equals their ParId, so the parent row
                    // must already have been added; a row whose parent is not found is left out of
                    // the tree.
                    if (leveal == 1)
                        tnParent[0] = tnData.AddChild(text, hObjectParent);
                    else
                    {
                        // The parent is searched among the root's direct children first and then
                        // at deeper levels, so nested plug-in rows attach at any level.
                        tnParent[leveal - 1] = FindParrentNode(Parid, tnData);
                        if (tnParent[leveal - 1] != null)
                            tnParent[leveal - 1].AddChild(text, hObjectParent);
                    }
                }
            }
            return tnData;
        }

        /// <summary>
        /// 遍历子节点找到父节点。
        /// </summary>
        /// <param name="parId"></param>
        /// <param name="nodeData"></param>
        /// <returns></returns>
        private TreeNodeData FindParrentNode(string parId, TreeNodeData nodeData)
        {
            TreeNodeData tnData = null;
            // The direct children of nodeData are searched first, then deeper levels; the first
            // match wins and null means no parent was found.
            for (int k = 0; k < nodeData.ChildNodes.Count; k++)
            {
                TreeNodeData nodeDTemp = (TreeNodeData)nodeData.ChildNodes[k];
                HashObject hObjectTemp = (HashObject)nodeDTemp.Data;
                // Matching uses the typeid stored in each node's data, which for plug-in rows
                // comes from the TypeId column.
                if (hObjectTemp["typeid"].ToString() == parId)
                {
                    tnData = nodeDTemp;
                    break;
                }
            }
            // The loop condition ends the recursive search as soon as one subtree returns a match.
            for (int k = 0; tnData == null && k < nodeData.ChildNodes.Count; k++)
                tnData = FindParrentNode(parId, (TreeNodeData)nodeData.ChildNodes[k]);
            return tnData;
        }

        /// <summary>
        /// 添加父节点数据
        /// </summary>
        /// <param name="pNode"></param>
        /// <param name="text"></param>
        /// <param name="vchtype"></param>
        /// <param name="isGroup"></param>
        /// <param name="isAudit"></param>
        /// <returns></returns>
        private TreeNodeData AddNodeData(TreeNodeData pNode, string text, int vchtype,
            bool isGroup, bool isAudit)
        {
            HashObject hObject = new HashObject();
            hObject["text"] = text;
            // Fixed groups and bill types from P_Audit_GetVchtype are identified by vchtype rather
            // than typeid.
            hObject["typeid"] = "";
            hObject["vchtype"] = vchtype;
            hObject["isGroup"] = isGroup;
            hObject["isAudit"] = isAudit;

            return pNode.AddChild(text, hObject);
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="pNode"></param>
        private void LoadTreeData(TreeNodeData pNode)
        {
            IHashObject iHashObject = pNode.Data as IHashObject;
            // The group's vchtype selects which bill types are listed under it.
            DataTable dtTemp = SystemInfoProc.P_Audit_GetVchtype(iHashObject.GetValue<int>("vchtype"));
            foreach (DataRow dr in dtTemp.Rows)
            {
                // Each listed bill type becomes a leaf (isGroup false), marked audited when its
                // IsAduit column is 1; int.Parse throws if vchtype or IsAduit is not an integer.
                AddNodeData(pNode, dr["VchName"].ToString(), int.Parse(dr["vchtype"].ToString()), false,
                    int.Parse(dr["IsAduit"].ToString()) == 1);
            }
        }

        /// <summary>
        /// 加载Gird数据
        /// </summary>
        /// <param name="vchType"></param>
        /// <returns></returns>
        [WebMethod]
        public DataTable GetGridData(int vchtype)
        {
            return SystemInfoProc.P_Audit_LoadVchtypeConfig(vchtype);
        }

        /// <summary>
        /// 设置单据是否审核
        /// </summary>
        /// <param name="vchtype"></param>
        /// <param name="isAudit"></param>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public int SetBillIsAudit(int vchtype, int isAudit)
        {
            // The plug-in audit flag is updated only when the regular update returns a
            // non-negative code. The caller receives that first code if it is negative, or else
            // the plug-in call's code.
            int retCode =SystemInfoProc.P_Audit_SetBillIsAudit(vchtype, isAudit);
            if (retCode >= 0)
                retCode = SystemInfoProc.P_Audit_SetPlugInBillIsAudit(vchtype, isAudit);
            return retCode;
        }

        /// <summary>
        /// 获取特审人和特审部门
        /// </summary>
        /// <param name="vchtype"></param>
        /// <returns></returns>
        [WebMethod]
        public DataTable GetTsEtypes(int vchtype)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@vchtype", vchtype);
                // Each row is one special auditor or department set for the bill type; CheckData
                // treats operatortype 0 as an auditor and 1 as a department.
                return dbHelper.ExecuteSQL("select etypeid,operatortype from dbo.[AuditNdx-E] where Vchtype = @vchtype");
            }
        }

        /// <summary>
        /// 检查该单据是否有未审核单据
        /// </summary>
        /// <param name="vchtype"></param>
        /// <returns></returns>
        [NeedSyncProxy]
        [WebMethod]
        public bool CheckBillAudited(int vchtype)
        {
            // Returns true when the procedure reports a count above zero; zero or a negative value
            // gives false.
            return SystemInfoProc.P_Audit_GetBillAuidtingCount(vchtype) > 0;
        }

        /// <summary>
        /// 检查插件单据是否有未审核单据
        /// </summary>
        /// <param name="vchtype"></param>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public bool CheckPlugInBillAudited(int vchtype)
        {
            return SystemInfoProc.P_Inf_PlugIn_Audit_GetBillAuidtingCount(vchtype) > 0;
        }

        /// <summary>
        /// 获取插件单据的名字
        /// </summary>
        /// <param name="vchtype"></param>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public string GetPlugInBillName(int vchtype)
        {
            return SystemInfoProc.GetPlugInBillName(vchtype);
        }

        /// <summary>
        /// 删除指定级次的审核单元
        /// </summary>
        /// <param name="vchtype"></param>
        /// <param name="leveal"></param>
        /// <returns></returns>
        [WebMethod]
        public int DeleteVchtypeLeveal(int vchtype, int leveal)
        {
            return SystemInfoProc.P_Audit_DelVchtypeLeveal(vchtype, leveal);
        }

        /// <summary>
        /// 查询单据审核状态
        /// </summary>
        /// <param name="vchtype"></param>
        /// <returns></returns>
        [WebMethod]
        [NeedSyncProxy]
        public int GetVchtypeIsAudit(int vchtype)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@vchtype", vchtype);
                DataTable dt =  dbHelper.ExecuteSQL("select isAudit from AuditNdx where vchtype = @vchtype");
                // A bill type without an AuditNdx row counts as not audited (0).
                if (dt.Rows.Count == 0)
                    return 0;
                else
                    return int.Parse(dt.Rows[0][0].ToString());
            }
        }

        /// <summary>
        /// 获取单据特审审核级别总数
        /// </summary>
        /// <param name="vchtype"></param>
        /// <returns></returns>
        [NeedSyncProxy]
        [WebMethod]
        public int GetVchtypeAuditDetailCount(int vchtype)
        {
            // UNION ALL keeps duplicates, so every AuditDetail row and every [AuditNdx-E] row
            // counts: 2 detail rows and 3 special-audit rows give 5. The integer vchtype is
            // formatted into the SQL text rather than passed as a parameter.
            return CommonFunc.GetIntValueFromSQL(
                  string.Format(@"SELECT COUNT(1) FROM (SELECT Vchtype FROM AuditDetail WHERE Vchtype ={0}
                                                                UNION ALL  
                                                                SELECT Vchtype FROM [AuditNdx-E] WHERE Vchtype = {0})a    "
                , vchtype));
        }

        /// <summary>
        /// 复制审核设置
        /// </summary>
        /// <param name="sVchtype"></param>
        /// <param name="dVchtype"></param>
        /// <param name="CopyTeShen"></param>
        /// <returns></returns>
        [WebMethod]
        public IHashObject CopyAudit(int sVchtype, int dVchtype, int CopyTeShen)
        {
            IHashObject iData = new HashObject();
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                int procRetCode;
                dbHelper.AddParameter("@sVchType", sVchtype);
                dbHelper.AddParameter("@dVchType", dVchtype);
                dbHelper.AddParameter("@CopyTeShen", CopyTeShen);
                // MsgTable holds what the copy procedure returns and MsgCode holds its return
                // value, so the client gets both in one object.
                iData["MsgTable"] = dbHelper.ExecuteProcedureAndReturnValue("P_Audit_CopyAuditDetail", out procRetCode);
                iData["MsgCode"] = procRetCode;
            }
            return iData;
        }

        /// <summary>
        /// 检查
        /// </summary>
        /// <param name="etypes"></param>
        private void CheckData(IList etypes)
        {
            DataTable dtTs = SystemInfoProc.GetAuditOperation();
            DataTable dtPartment = SystemInfoProc.GetDepartmentEtype();
            string lookup;
            DataRow[] drs;
            // Each entry is looked up by typeid in the table that matches its operatortype: 0 in
            // the audit operators, 1 in the departments. Entries with any other type are not
            // checked. A failed lookup is passed to CommonFunc.CheckError along with the entry's
            // fullname.
            foreach (HashObject obj in etypes)
            {
                lookup = string.Format("typeid = '{0}'", obj.GetValue<string>("typeid"));
                drs = null;
                if (obj.GetValue<int>("operatortype") == 0)
                {
                    drs = dtTs.Select(lookup);
                    CommonFunc.CheckError(drs == null || drs.Length == 0, "特审人“{0}”已经被删除，请重新选择。", obj.GetValue<string>("fullname"));
                }
                else if (obj.GetValue<int>("operatortype") == 1)
                {
                    drs = dtPartment.Select(lookup);
                    CommonFunc.CheckError(drs == null || drs.Length == 0, "“{0}”已经被删除或停用，请重新选择。", obj.GetValue<string>("fullname"));
                }
            }
        }


        /// <summary>
        /// 获取子级次数
        /// </summary>
        /// <param name="vchtype"></param>
        /// <returns></returns>
        [NeedSyncProxy]
        [WebMethod]
        public int GetVchtypeSonleveal(int vchtype)
        {
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@vchtype", vchtype);
                // Unlike GetVchtypeAuditDetailCount, [AuditNdx-E] adds at most one level however
                // many rows it holds: 2 detail rows and 3 special-audit rows give 3.
                return dbHelper.ExecuteIntSQL(@"declare @count int 
                                                set @count = 0
                                                select @count = count(1) from AuditDetail where Vchtype = @vchtype
                                                if exists(select 1 from [AuditNdx-E] where Vchtype = @vchtype)
                                                    select @count = @count + 1 
                                                select @count as count ");
            }
        }

        /// <summary>
        /// 插入新纪录, 先删除该Vchtype键全部的特审人和部门数据，在添加这些数据。
        /// </summary>
        /// <param name="vchType"></param>
        /// <param name="etypes"></param>
        [WebMethod]
        public void InsertTsEtypes(int vchtype, IList etypes)
        {
            // The submitted list is checked against current auditors and departments before
            // anything is deleted.
            CheckData(etypes);
            using (DbHelper dbHelper = AppUtils.CreateDBHelper())
            {
                dbHelper.AddParameter("@vchtype", vchtype);
                // All special-audit rows of the bill type are removed first, so the inserts
                // replace the previous set instead of adding to it; an empty list simply clears
                // the set.
                dbHelper.ExecuteNonQuerySQL("delete from [AuditNdx-E] where Vchtype = @vchtype");
                foreach (IHashObject obj in etypes)
                {
                    // All three parameters are supplied for each insert, giving one row per
                    // submitted entry.
                    dbHelper.AddParameter("@vchtype", vchtype);
                    dbHelper.AddParameter("@etypeid", obj.GetValue<string>("typeid"));
                    dbHelper.AddParameter("@OperatorType", obj.GetValue<int>("operatortype"));
                    dbHelper.ExecuteNonQuerySQL(
                        @"insert into [dbo].[AuditNdx-E] (Vchtype,EtypeID,OperatorType)
                                               VALUES (@vchtype, @etypeid, @OperatorType)");
                }
                // After the rows are written, the bill type's audit index procedure runs, and then
                // AuditNdx.IsAudit is set to 1, which switches auditing on for this bill type.
                SystemInfoProc.P_Audit_CreateVchtypeNdx(vchtype);

                dbHelper.AddParameter("@vchtype", vchtype);
                dbHelper.ExecuteNonQuerySQL("UPDATE AuditNdx SET IsAudit = 1 WHERE Vchtype = @vchtype");
            }
        }
    }
}
